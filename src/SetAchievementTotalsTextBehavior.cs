/*
 * On each enable, counts the completed achievements and shows "completed/total" in the label.
 * completeColor is used only when every achievement is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetAchievementTotalsTextBehavior : MonoBehaviour
{
  public Color incompleteColor;
  public Color completeColor;

  private UILabel label;

  void Awake()
  {
    label = GetComponent<UILabel>();
  }

  void OnEnable()
  {
    List<BPRAchievement> achievements = AchievementsManager.achievements;

    int totalComplete = 0;
    for (int i = 0 ; i < achievements.Count ; i++)
    {
      if (achievements[i].completed)
      {
        ++totalComplete;
      }
    }

    label.text = string.Format("{0}/{1}", NumberFormatTool.FormattedNumber(totalComplete), NumberFormatTool.FormattedNumber(achievements.Count));
    // An empty list shows 0/0, which counts as complete.
    label.color = totalComplete != achievements.Count ? incompleteColor : completeColor;
  }
}
