/*
 * Sets the "character" sprite to a tiny portrait named from the current champion in lower case.
 * This happens on awake, on each level load and whenever UpdateIcon is called.
 */
using UnityEngine;

public class SetChampionIconBehavior : MonoBehaviour
{
  private UISprite icon;

  void Awake()
  {
    UpdateIcon();
  }

  void OnLevelWasLoaded(int level)
  {
    UpdateIcon();
  }

  public void UpdateIcon()
  {
    if (icon == null)
    {
      icon = transform.FindChildRecursive("character").GetComponent<UISprite>();
    }

    icon.spriteName = string.Format("tinyportrait-{0}", ChampionManager.instance.currentChampion.ToString().ToLower());
  }
}
