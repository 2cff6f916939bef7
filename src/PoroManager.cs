/*
 * Counts poros caught this run in sixteen per-kind counters, plus rows bumped and a saved high
 * score. Each counter's setter adds its change to nextLifePoros, so that field totals catches of
 * every kind since it was last cleared, while numPorosCaught sums the counters. Initialize, called
 * on enable and on every level load, zeroes all counters and then nextLifePoros. The high score is
 * written through SaveDataManager on each set.
 */
using UnityEngine;

public class PoroManager : MonoBehaviour
{
    private static PoroManager mInstance;
    public static PoroManager instance { get { return mInstance; } }

    /// <summary>
    /// Changed by every counter setter as well as directly. Setting whitePorosCaught from 3 to 5
    /// adds 2, and lowering a counter subtracts the difference.
    /// </summary>
    public int nextLifePoros;
    private int _whitePorosCaught;
    private int _tanPorosCaught;
    private int _brownPorosCaught;
    private int _armoredPorosCaught;
    private int _magePorosCaught;
    private int _firePorosCaught;
    private int _whiteGraffitiPorosCaught;
    private int _tanGraffitiPorosCaught;
    private int _brownGraffitiPorosCaught;
    private int _ghostPorosCaught;
    private int _piratePorosCaught;
    private int _warMagePorosCaught;
    private int _trapPorosCaught;
    private int _fatPorosCaught;
    private int _poisonPorosCaught;
    private int _angelPorosCaught;
    public int numRowsBumped;
    /// <summary>
    /// Not reset by Initialize, so it carries across runs.
    /// </summary>
    private int _highScore;

    private void Awake()
    {
        mInstance = this;
    }

    private void OnEnable()
    {
        Initialize();
    }

    /// <summary>
    /// Runs on level load as well as on enable, so a new game screen starts from zero even when
    /// this object stays enabled across the load.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        Initialize();
    }

    // called at start of game
    private void Initialize()
    {
        // nextLifePoros is cleared after the setters below, which take each old count off it.
        whitePorosCaught = 0;
        tanPorosCaught = 0;
        brownPorosCaught = 0;
        armoredPorosCaught = 0;
        magePorosCaught = 0;
        firePorosCaught = 0;
        whiteGraffitiPorosCaught = 0;
        tanGraffitiPorosCaught = 0;
        brownGraffitiPorosCaught = 0;
        ghostPorosCaught = 0;
        piratePorosCaught = 0;
        warMagePorosCaught = 0;
        trapPorosCaught = 0;
        fatPorosCaught = 0;
        this.poisonPorosCaught = 0;
        this.angelPorosCaught = 0;
        // Example: with 4 white and 2 tan caught and nextLifePoros cleared to 0 elsewhere, the
        // setters above leave it at -6, and this line sets it back to 0.
        nextLifePoros = 0;
        numRowsBumped = 0;
    }

    public int whitePorosCaught
    {
        get { return _whitePorosCaught; }
        // The difference is taken before the field is written; reversing these steps would add
        // zero. Every counter below follows this pattern, so a new poro kind needs its own field,
        // a setter like this, a reset in Initialize and a term in numPorosCaught.
        set { int localDiff = value - _whitePorosCaught; this.nextLifePoros += localDiff; _whitePorosCaught = value; }
    }

    public int tanPorosCaught
    {
        get { return _tanPorosCaught; }
        set { int localDiff = value - _tanPorosCaught; this.nextLifePoros += localDiff; _tanPorosCaught = value; }
    }

    public int brownPorosCaught
    {
        get { return _brownPorosCaught; }
        set { int localDiff = value - _brownPorosCaught; this.nextLifePoros += localDiff; _brownPorosCaught = value; }
    }

    public int armoredPorosCaught
    {
        get { return _armoredPorosCaught; }
        set { int localDiff = value - _armoredPorosCaught; this.nextLifePoros += localDiff; _armoredPorosCaught = value; }
    }

    public int magePorosCaught
    {
        get { return _magePorosCaught; }
        set { int localDiff = value - _magePorosCaught; this.nextLifePoros += localDiff; _magePorosCaught = value; }
    }

    public int firePorosCaught
    {
        get { return _firePorosCaught; }
        set { int localDiff = value - _firePorosCaught; this.nextLifePoros += localDiff; _firePorosCaught = value; }
    }

    public int whiteGraffitiPorosCaught
    {
        get { return _whiteGraffitiPorosCaught; }
        set { int localDiff = value - _whiteGraffitiPorosCaught; this.nextLifePoros += localDiff; _whiteGraffitiPorosCaught = value; }
    }

    public int tanGraffitiPorosCaught
    {
        get { return _tanGraffitiPorosCaught; }
        set { int localDiff = value - _tanGraffitiPorosCaught; this.nextLifePoros += localDiff; _tanGraffitiPorosCaught = value; }
    }

    public int brownGraffitiPorosCaught
    {
        get { return _brownGraffitiPorosCaught; }
        set { int localDiff = value - _brownGraffitiPorosCaught; this.nextLifePoros += localDiff; _brownGraffitiPorosCaught = value; }
    }

    public int ghostPorosCaught
    {
        get { return _ghostPorosCaught; }
        set { int localDiff = value - _ghostPorosCaught; this.nextLifePoros += localDiff; _ghostPorosCaught = value; }
    }

    public int piratePorosCaught
    {
        get { return _piratePorosCaught; }
        set { int localDiff = value - _piratePorosCaught; this.nextLifePoros += localDiff; _piratePorosCaught = value; }
    }

	public int warMagePorosCaught
	{
		get { return _warMagePorosCaught; }
        set { int localDiff = value - _warMagePorosCaught; this.nextLifePoros += localDiff; _warMagePorosCaught = value; }
	}

    public int trapPorosCaught
    {
        get { return _trapPorosCaught; }
        set { int localDiff = value - _trapPorosCaught; this.nextLifePoros += localDiff; _trapPorosCaught = value; }
    }

    public int fatPorosCaught
    {
        get { return _fatPorosCaught; }
        set { int localDiff = value - _fatPorosCaught; this.nextLifePoros += localDiff; _fatPorosCaught = value; }
    }

    public int poisonPorosCaught
    {
        get { return this._poisonPorosCaught; }
        set { int localDiff = value - this._poisonPorosCaught; this.nextLifePoros += localDiff; this._poisonPorosCaught = value; }
    }

    public int angelPorosCaught
    {
        get { return this._angelPorosCaught; }
        set { int localDiff = value - this._angelPorosCaught; this.nextLifePoros += localDiff; this._angelPorosCaught = value; }
    }

    // returns the total number of poros you've caught this run
    public int numPorosCaught
    {
        get
        {
            // Recomputed from the sixteen counters on each read, so it always matches them, unlike
            // nextLifePoros, which other code can change directly.
            return whitePorosCaught + tanPorosCaught + brownPorosCaught + armoredPorosCaught + magePorosCaught + firePorosCaught +
                   whiteGraffitiPorosCaught + tanGraffitiPorosCaught + brownGraffitiPorosCaught + ghostPorosCaught + piratePorosCaught +
                   warMagePorosCaught + trapPorosCaught + fatPorosCaught + poisonPorosCaught + angelPorosCaught;
        }
    }

    // high score for the game
    public int highScore 
    { 
        get { return _highScore; } 
        set
        {
            _highScore = value;
            // Writes on every set, so assigning the same value still saves; what the two trailing
            // flags do is decided by SaveDataManager.
            SaveDataManager.instance.SetInt(Constants.instance.HIGH_SCORE_KEY, _highScore, false, true);
        }
    }

}
