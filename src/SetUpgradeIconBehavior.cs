/*
 * Shows the small icon for one of two chosen upgrades, selected by isUpgradeTwo, on awake, on
 * level load and on demand. The upgrade is mapped to a sprite base name, or "blank" when no case
 * matches. "_small" is then appended, and "_used" is added as well for GuardianAngel when
 * shouldMarkUsed is set.
 */
using UnityEngine;

public class SetUpgradeIconBehavior : MonoBehaviour
{
  public bool isUpgradeTwo;

  private UISprite icon;

  private Enums.UpgradeNames upgrade
  {
    get
    {
      return isUpgradeTwo ? UpgradeManager.instance.upgradeTwo : UpgradeManager.instance.upgradeOne;
    }
  }

  void Awake()
  {
    UpdateIcon();
  }

  void OnLevelWasLoaded(int level)
  {
    UpdateIcon();
  }

  public void UpdateIcon(bool shouldMarkUsed = false)
  {
    // The sprite is found once and cached, so later calls skip the recursive search.
    if (icon == null)
    {
      icon = transform.FindChildRecursive("item").GetComponent<UISprite>();
    }

    string spriteName = "blank";
    switch (upgrade)
    {
      case Enums.UpgradeNames.BootsOfMobility:
      {
        spriteName = "boots_of_mobility";
        break;
      }

      case Enums.UpgradeNames.VoidStaff:
      {
        spriteName = "void_staff";
        break;
      }

      case Enums.UpgradeNames.RuneOfTenacity:
      {
        spriteName = "rune_of_tenacity";
        break;
      }

      case Enums.UpgradeNames.GuardianAngel:
      {
        spriteName = "guardian_angel";
        break;
      }

      case Enums.UpgradeNames.NeedlesslyLongReach:
      {
        spriteName = "needlessly_long_reach";
        break;
      }
    }

    // For example, VoidStaff gives "void_staff_small", and GuardianAngel with shouldMarkUsed gives
    // "guardian_angel_small_used".
    icon.spriteName = spriteName + "_small" + (upgrade == Enums.UpgradeNames.GuardianAngel && shouldMarkUsed ? "_used" : string.Empty);
  }
}
