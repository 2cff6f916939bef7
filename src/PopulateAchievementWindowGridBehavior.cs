/*
 * Fills a scrolling grid with one entry per achievement in the sorted list each time the object is
 * enabled. Children named by position are reused, and any that are missing are created from the
 * prefab. Each entry's title, description, colours, icon and alert marker are set from its
 * achievement. The grid widget is then resized to hold every row, and the scroll bar value is set
 * to 0. UnpopulateGrid destroys every child, so the next enable builds all entries again from the
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;
public class PopulateAchievementWindowGridBehavior : MonoBehaviour
{
  public GameObject achievementWindowPrefab;
  public Color completeColor;

  private UIGrid grid;
  private Transform gridTransform;
  private UIWidget gridWidget;

  void OnEnable()
  {
    // These references are cached before PopulateGrid runs, because it reads gridTransform, grid
    // and gridWidget.
    grid = GetComponent<UIGrid>();
    gridTransform = transform;
    gridWidget = GetComponent<UIWidget>();
    PopulateGrid();

    gridTransform.parent.GetComponent<UIScrollView>().verticalScrollBar.value = 0.0f;
  }

  void OnDisable()
  {
  }

  private void PopulateGrid()
  {
    List<BPRAchievement> sortedAchievements = AchievementsManager.sortedAchievements;

    for (int i = 0 ; i < sortedAchievements.Count ; i++)
    {
      // Names are 1-based, so index 0 becomes "achievement 1". This name is how an existing child
      // is found and reused on a later enable.
      string achievementName = string.Format("achievement {0}", (i + 1).ToString());

      GameObject achievementGameObject = null;
      Transform achievementTransform = gridTransform.Find(achievementName);
      if (achievementTransform == null)
      {
        achievementGameObject = Instantiate(achievementWindowPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        achievementTransform = achievementGameObject.transform;
        achievementGameObject.name = achievementName;
        achievementTransform.parent = gridTransform;
        achievementTransform.localScale = Vector3.one;
      }
      else
      {
        achievementGameObject = achievementTransform.gameObject;
      }

      BPRAchievement achievement = sortedAchievements[i];

      UILabel titleLabel = achievementTransform.FindChild("title").GetComponent<UILabel>();
      titleLabel.text = achievement.title;
      titleLabel.color = achievement.completed ? completeColor : Color.white;

      string progressString = achievement.getProgressString();
      UILabel descriptionLabel = achievementTransform.FindChild("description").GetComponent<UILabel>();
      // The progress line is added after a newline only when getProgressString returns something
      // non-empty.
      descriptionLabel.text = string.Format("{0}{1}", achievement.text, progressString == string.Empty ? string.Empty : string.Format("\n{0}", progressString));
      descriptionLabel.color = achievement.completed ? completeColor : Color.white;

      // A title height of 36 or less counts as one line.
      if (titleLabel.height <= 36) // one line
      {
        titleLabel.topAnchor.absolute = -5;
      }
      else
      {
        // numLinesForRebuilt is fixed at 3, so this branch always sets the anchor to 5.
        int numLinesForRebuilt = 3;
        int topAnchor = 20;
        switch (numLinesForRebuilt)
        {
          case 1:
            topAnchor = -15;
            break;

          case 2:
            topAnchor = -5;
            break;

          case 3:
            topAnchor = 5;
            break;

          case 4:
            topAnchor = 20;
            break;
        }
        titleLabel.topAnchor.absolute = topAnchor;
      }

      UISprite icon = achievementTransform.FindChild("icon").GetComponent<UISprite>();
      icon.spriteName = achievement.iconName(achievement.completed);

      achievementTransform.Find("shop alert").gameObject.SetActive(achievement.newlyComplete);

      UIWidget achievementWidget = achievementGameObject.GetComponent<UIWidget>();
      // Anchoring both sides to the grid stretches each entry across the grid's width.
      achievementWidget.leftAnchor.target = achievementWidget.rightAnchor.target = gridTransform;
    }

    // Height covers every row. For example, cellHeight 100 with 12 achievements gives 1200.
    gridWidget.height = Mathf.CeilToInt(grid.cellHeight*sortedAchievements.Count);
  }

  public void UnpopulateGrid()
  {
    // Walks from the last child to the first and destroys each one, including children not created
    // by PopulateGrid.
    for (int i = gridTransform.childCount - 1 ; i >= 0 ; i--)
    {
      Destroy(gridTransform.GetChild(i).gameObject);
    }
  }
}
