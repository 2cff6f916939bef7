/*
 * Tracks the gold of the current run and two persisted running totals, exposing the one live
 * instance through a static property set in Awake. Raising currentGold pushes the gain into
 * totalGold and lifetimeGold, whose setters clamp and write through SaveDataManager, and queues a
 * GoldCollectedEvent. Initialize runs on enable and on each level load. It zeroes the run values
 * and clears hasInitializedTotals, so the next early soft update reloads both totals from saved
 * data, with the in-memory values as defaults.
 */
using UnityEngine;

public class CurrencyManager : MonoBehaviour 
{
    private static CurrencyManager mInstance;
    public static CurrencyManager instance { get { return mInstance; } }

    /* *********************************************************************** **
    ** Public globals
    ** *********************************************************************** */
    #region Public globals

    private int _currentGold;

    // combos
    public int streakBonuses;
    public int breakthroughBonuses;
    #endregion

    /* *********************************************************************** **
    ** GameObject variables
    ** *********************************************************************** */
    #region GameObject Variables

    // total gold for the game
    private int _totalGold;

    private int _lifetimeGold;

    #endregion 


    /// <summary>
    /// Cleared by Initialize; while it is false, SoftUpdate reloads the saved totals on its next
    /// call and then sets it, so the load happens once per reset.
    /// </summary>
    private bool hasInitializedTotals;

    private void Awake()
    {
        mInstance = this;
    }

    private void OnEnable()
    {
        Initialize();
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
    {
        // Waits until SaveDataManager exists, so the load is retried on each early soft update
        // instead of being skipped when that manager appears later.
        if (!hasInitializedTotals && SaveDataManager.instance != null)
        {
            hasInitializedTotals = true;
            this._totalGold = SaveDataManager.instance.GetInt(Constants.instance.TOTAL_GOLD_KEY, this._totalGold);
            this._lifetimeGold = SaveDataManager.instance.GetInt(Constants.instance.LIFETIME_GOLD_KEY, this._lifetimeGold);
        }
    }

    public int currentGold 
    { 
        get { return _currentGold; } 
        // Only increases count toward the totals: setting 10 to 25 adds 15 to both lifetimeGold
        // and totalGold, while spending from 25 to 5 changes neither. The run value itself is
        // clamped to 0..MAX_NUMBER.
        set 
        {          
            // add to total amount of gold collected
            if (value > _currentGold)
            {
                lifetimeGold += Mathf.Max(0, value - _currentGold);
                totalGold += Mathf.Max(0, value - _currentGold);
                EventManager.instance.QueueEvent(new GoldCollectedEvent());
            }

            _currentGold = Mathf.Clamp(value, 0, NumberFormatTool.MAX_NUMBER); 
        }
    }

    public int totalGold
    {
        get { return  _totalGold;}
        set
        {
            _totalGold = Mathf.Clamp(value, 0, NumberFormatTool.MAX_NUMBER);
            SaveDataManager.instance.SetInt(Constants.instance.TOTAL_GOLD_KEY, this._totalGold, false);
        }
    }

    public int lifetimeGold
    {
        get { return _lifetimeGold; }
        private set
        {
            _lifetimeGold = Mathf.Clamp(value, 0, NumberFormatTool.MAX_NUMBER);
            SaveDataManager.instance.SetInt(Constants.instance.LIFETIME_GOLD_KEY, this._lifetimeGold, false);
        }
    }

    // Set the lifetime gold manually
    public void SetLifetimeGold(int value)
    {
        lifetimeGold = value;
    }

    private void OnLevelWasLoaded(int level)
    {
        Initialize();
    }

    /*
     * called at start of game
     * */
    private void Initialize()
    {
        _currentGold = 0;
        streakBonuses = 0;
        breakthroughBonuses = 0;
        hasInitializedTotals = false;
    }
}
