/*
 * Exposes the player's two equipped upgrade slots and combines them with the current base champion
 * from ChampionManager to produce gameplay values such as stun time, movement speed and grab
 * reach. Slot setters write straight to SaveDataManager. Every computed property rereads the slots
 * and Constants on each access, so its result follows slot changes at once. The single instance is
 * published in Awake through a static accessor.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so instance is null until an UpgradeManager wakes; a later one replaces the
    /// earlier one.
    /// </summary>
    private static UpgradeManager mInstance;
    
    /// <summary>
    /// CheapestUpgradePrice scans this array starting at index 1.
    /// </summary>
    public int[] upgradePrices;

	public bool[] hasPurchasedUpgrade;

    public static UpgradeManager instance {
        get {
            return mInstance;
        }
    }

	private bool _hasShownResultsScreenCallout;
	private Enums.UpgradeNames _upgradeOne;
	private Enums.UpgradeNames _upgradeTwo;

    void Awake() {
        mInstance = this;
    }

	#region Save Data Variables

	public bool hasShownResultsScreenCallout {
		get {
			return _hasShownResultsScreenCallout;
		}
		// Each slot setter stores the value and immediately writes it to SaveDataManager, passing
		// true as the third argument.
		set {
			_hasShownResultsScreenCallout = value;
			SaveDataManager.instance.SetBool(Constants.instance.HAS_SHOWN_RESULTS_SCREEN_CALLOUT_KEY, _hasShownResultsScreenCallout, true, false);
		}
	}

	public Enums.UpgradeNames upgradeOne {
		get {
			return _upgradeOne;
		}
		set {
			_upgradeOne = value;
			SaveDataManager.instance.SetEnumType<Enums.UpgradeNames>(Constants.instance.UPGRADE_ONE_KEY, _upgradeOne, true, false);
		}
	}

	public Enums.UpgradeNames upgradeTwo {
		get {
			return _upgradeTwo;
		}
		set {
			_upgradeTwo = value;
			SaveDataManager.instance.SetEnumType<Enums.UpgradeNames>(Constants.instance.UPGRADE_TWO_KEY, _upgradeTwo, true, false);
		}
	}

	#endregion

	#region Computed Properties

	#region General

	public bool canGrabFire {
		get {
			return false;
		}
	}

	public bool canGrabMagic {
		get {
			if (UpgradesContain(Enums.UpgradeNames.VoidStaff)) {
				return true;
			}

			return false;
		}
	}

	#endregion

	#region Player Stats

	public Vector3 poroHitboxCenter {
		get {
			return new Vector3(-0.05f, -0.025f, 0f);
		}
	}

	public Vector3 poroHitboxSize {
		get {
			return new Vector3(0.35f, 0.05f, 7f);
		}
	}

	public float stunTime {
		get {
			if (UpgradesContain(Enums.UpgradeNames.RuneOfTenacity)) {
				// Dividing by 100f treats the bonus as a percentage. For example, STUN_TIME 2 with
				// a bonus of 25 gives 2 × 0.75 = 1.5.
				return Constants.instance.STUN_TIME * (1f - Constants.instance.RUNE_OF_TENACITY_BONUS / 100f);
			}
			return Constants.instance.STUN_TIME;
		}
	}

	public float movementSpeed {
		get {
			float speed = Constants.instance.BASE_MOVEMENT_SPEED;
			// The champion multiplier applies first, then the boots bonus; champions other than
			// the three listed keep the base speed. For example, base 5 as Blitz gives 5.5, and a
			// 20 percent boots bonus raises it to 6.6.
			switch (ChampionManager.instance.currentBaseChampion) {
			case Enums.BasePlayableChampions.Blitz:
				speed = speed * 1.1f;
				break;
			case Enums.BasePlayableChampions.Thresh:
				speed = speed * 1.035f;
				break;
			case Enums.BasePlayableChampions.Nautilus:
				speed = speed * 0.9f;
				break;
			}

			if (UpgradesContain(Enums.UpgradeNames.BootsOfMobility)) {
				speed = speed * (1f + Constants.instance.BOOTS_OF_MOBILITY_BONUS / 100f);
			}

			return speed;
		}
	}

	#endregion

	#region Grab Stats

	public float grabLength {
		get {

            float grabLengthModifier = 1f;
			if (UpgradesContain(Enums.UpgradeNames.NeedlesslyLongReach)) {
				grabLengthModifier = 1f + Constants.instance.NEEDLESSLY_LONG_REACH_BONUS / 100f;
			}

			return Constants.instance.BASE_GRAB_LENGTH * grabLengthModifier;
		}
	}

	public float grabSpeedFactor {
		get {
			if (ChampionManager.instance.currentBaseChampion == Enums.BasePlayableChampions.Nautilus) {
				return 0.5f;
			}
			return 1f;
		}
	}

	public int grabStrength {
		get {
			if (UpgradesContain(Enums.UpgradeNames.VoidStaff)) {
				return Constants.instance.NUM_GRABS_FOR_VOID_STAFF;
			}

			return 1; // Default grab strength
		}
	}

	#endregion

	#endregion

    public int DetermineFinalGold(int baseGold, bool wasGrabbed) {
        int finalGold = baseGold;

        return finalGold;
    }

    public void SaveHasPurchasedVariables() {
        for (int i = 0; i < hasPurchasedUpgrade.Length; i++) {
            // Each array slot gets its own key, built from HAS_PURCHASED_UPGRADE_KEY and its
            // index. The per-call false flags are followed by a single Save call after the loop.
            SaveDataManager.instance.SetBool(Constants.instance.HAS_PURCHASED_UPGRADE_KEY + i, hasPurchasedUpgrade[i], false, false);
        }
        SaveDataManager.instance.Save();
    }

	public bool UpgradesContain(Enums.UpgradeNames upgrade) {
		// An upgrade held in both slots still yields a single true, so duplicate slots do not
		// stack.
		return upgradeOne == upgrade || upgradeTwo == upgrade;
	}

	public int CheapestUpgradePrice() {
		// -1 marks that no price has been seen yet. Because the scan starts at index 1, an array
		// with fewer than two entries returns -1.
		int lowestPrice = -1;
		for (int i = 1; i < upgradePrices.Length; i++) {
			if (lowestPrice == -1 || upgradePrices[i] < lowestPrice) {
				lowestPrice = upgradePrices[i];
			}
		}
		return lowestPrice;
	}
}
