/*
 * Holds a poro's identity and reward data: a numeric ID taken from a static counter on each
 * enable, a barrier flag, its type, and its score and gold values. SetScoreAndGoldValues maps the
 * type to a base gold amount from Constants and passes it through UpgradeManager to get the final
 * value. FindPoroWithID scans the active tagged poro objects for a given ID, which is the form
 * MagePoroBehavior stores to refer back to a poro.
 */
using UnityEngine;

public class IAmPoroBehavior : MonoBehaviour
{
    public int myOwnSpecialID;
    public bool hasBeenBarriered;

    /// <summary>
    /// The counter is shared by all instances and not reset here, so IDs keep rising across every
    /// enable, including each reuse of a pooled poro.
    /// </summary>
    private static int idCount = 0;

    private int _scoreValue;
    private int _goldValue;
    private Enums.SpecialPoroType _poroType;

    private Transform myTransform;

    //
    // Accessors
    //
    public int scoreValue
    {
        get { return _scoreValue; }
        set { _scoreValue = value; }
    }

    public int goldValue
    {
        get { return _goldValue; }
        set { _goldValue = value; }
    }

    public Enums.SpecialPoroType poroType
    {
        get { return _poroType; }
        set { _poroType = value; }
    }

    void OnEnable()
    {
        // A fresh ID is taken on every enable, so a respawned pooled poro no longer matches any ID
        // stored for its previous life.
        myOwnSpecialID = idCount;
        idCount += 1;

        // The flag is cleared so that a respawned poro can again be chosen by a mage's
        // DeterminePoros.
        hasBeenBarriered = false;

        myTransform = transform;
    }

    public void SetScoreAndGoldValues(bool wasGrabbed = false)
    {
        var calcPoroType = poroType;

        string poroTypeString = calcPoroType.ToString();

        // Minion types other than the InAPoroSuit variants that currently have no "minion(Clone)"
        // child are priced as another type. The enum value is shifted down by 9 positions, which
        // relies on the declaration order of SpecialPoroType.
        if (poroTypeString.Contains("Minion") && 
            !poroTypeString.Contains("InAPoroSuit") && 
            myTransform.Find("minion(Clone)") == null)
        {
            calcPoroType = calcPoroType - 9;
        }

        PiratePoroBehavior pBehavior;

        // A type with no case leaves _goldValue at whatever it already held before the upgrade
        // step runs.
        switch (calcPoroType)
        {
            case Enums.SpecialPoroType.White:
                _goldValue = Constants.instance.FAST_GOLD;
                break;
            case Enums.SpecialPoroType.Tan:
                _goldValue = Constants.instance.MEDIUM_GOLD;
                break;
            case Enums.SpecialPoroType.Brown:
                _goldValue = Constants.instance.SLOW_GOLD;
                break;
            case Enums.SpecialPoroType.Static:
                _goldValue = Constants.instance.STATIC_GOLD;
                break;
            case Enums.SpecialPoroType.WhiteGraffiti:
                _goldValue = Constants.instance.FAST_GRAFFITI_GOLD;
                break;
            case Enums.SpecialPoroType.TanGraffiti:
                _goldValue = Constants.instance.MEDIUM_GRAFFITI_GOLD;
                break;
            case Enums.SpecialPoroType.BrownGraffiti:
                _goldValue = Constants.instance.SLOW_GRAFFITI_GOLD;
                break;
            case Enums.SpecialPoroType.Armor:
                _goldValue = Constants.instance.ARMORED_GOLD;
                break;
            case Enums.SpecialPoroType.Fire:
                _goldValue = Constants.instance.FIRE_GOLD;
                break;
            case Enums.SpecialPoroType.Mage:
                _goldValue = Constants.instance.MAGE_GOLD;
                break;
            case Enums.SpecialPoroType.WhiteMinion:
                _goldValue = Constants.instance.FAST_MINION_GOLD;
                break;
            case Enums.SpecialPoroType.TanMinion:
                _goldValue = Constants.instance.MEDIUM_MINION_GOLD;
                break;
            case Enums.SpecialPoroType.BrownMinion:
                _goldValue = Constants.instance.SLOW_MINION_GOLD;
                break;
            case Enums.SpecialPoroType.Ghost:
                _goldValue = Constants.instance.GHOST_GOLD;
                break;
            case Enums.SpecialPoroType.Pirate:
                pBehavior = GetComponent<PiratePoroBehavior>();
                // Pirate gold grows with the coins not yet dropped. For example, totalCoins 5 and
                // totalCoinsSpawned 2 give PIRATE_GOLD + 3 × PIRATE_COIN_GOLD.
                _goldValue = Constants.instance.PIRATE_GOLD + ((pBehavior.totalCoins - pBehavior.totalCoinsSpawned) * Constants.instance.PIRATE_COIN_GOLD);
                break;
            case Enums.SpecialPoroType.WarMage:
                _goldValue = Constants.instance.WAR_MAGE_GOLD;
                break;
            case Enums.SpecialPoroType.Trap:
                _goldValue = Constants.instance.TRAP_GOLD;
                break;
            case Enums.SpecialPoroType.Fat:
                _goldValue = Constants.instance.FAT_GOLD;
                break;
            case Enums.SpecialPoroType.Poison:
                _goldValue = Constants.instance.POISON_GOLD;
                break;
            case Enums.SpecialPoroType.Angel:
                _goldValue = Constants.instance.ANGEL_GOLD;
                break;
        }

        // The wasGrabbed flag matters only here, where UpgradeManager turns the base amount into
        // the final gold.
        _goldValue = UpgradeManager.instance.DetermineFinalGold(_goldValue, wasGrabbed);
    }

    public static GameObject FindPoroWithID(int ID)
    {
        // Only active objects tagged "poro" are found. The first one whose ID matches is returned,
        // or null if none matches, for example once that poro has been disabled.
        GameObject[] poroArray = GameObject.FindGameObjectsWithTag("poro");

        // loop through all poros in area
        for (int i = 0; i < poroArray.Length; ++i)
        {
            IAmPoroBehavior pBehavior = poroArray[i].GetComponent<IAmPoroBehavior>();
            if (pBehavior != null)
            {
                if (pBehavior.myOwnSpecialID == ID)
                {
                    return poroArray[i];
                }
            }
        }

        return null;
    }
}
