using UnityEngine;

/*
 * manages the streak of good moves made. This is a score multiplier that ticks up
 * as you continue to catch poros.
 * */
public class PowerupComboManager : MonoBehaviour
{
    private static PowerupComboManager mInstance;
    public static PowerupComboManager instance { get { return mInstance; } }

    public int currentCombo;
    public float timeToEndCombo;
    public int accumulatedScore;
    public int accumulatedGold;

    private PowerupComboScaleAndFadeBehavior comboScale;
    private PowerupComboPointsScaleAndFadeBehavior scoreScale;

    /*
     * call Awake to initialize this script
     * */
    private void Awake()
    {
        mInstance = this;

        comboScale = this.transform.FindChild("multiplier").GetComponent<PowerupComboScaleAndFadeBehavior>();
        scoreScale = this.transform.FindChild("bonus points").GetComponent<PowerupComboPointsScaleAndFadeBehavior>();
    }

    /*
     * enable this script
     * */
    private void OnEnable()
    {
        ResetCombo(false);
    }

    /*
     * increases the powerup combo by the specified player input gold
     * */
    public void IncreaseCombo(int gold, bool showMultiplier = true)
    {
        currentCombo++;
        accumulatedGold+= gold;

        // This check always passes right after the increment, so the display restarts whenever
        // showMultiplier is true.
        if (currentCombo > 0)
        {
            // show the multiplier fade-in/fadeout if requested
            if (showMultiplier)
            {
                comboScale.enabled = false;
                comboScale.enabled = true;
            }
        }
    }

    public void ResetCombo(bool hit, bool showForSingle = false)
    {
        // With showForSingle set, the combo counter animation is skipped, but the points popup is
        // still shown for a single catch.
        if (currentCombo >= 1 && !showForSingle)
        {
            if (!comboScale.enabled)
            {
                comboScale.enabled = false;
                comboScale.enabled = true;
            }

            comboScale.isReadyToFade = true;
            if (hit)
            {
                comboScale.SetTextRed();
            }
        }

        int combinedScore = accumulatedScore;
        int combinedGold = accumulatedGold;
        // Gold is cleared even when no popup is shown, so it is lost for display unless score was
        // also collected.
        accumulatedGold = 0;

        if (combinedScore > 0)
        {
            if (currentCombo > 1 || showForSingle)
            {
                scoreScale.setText(combinedScore, combinedGold);
                scoreScale.enabled = false;
                scoreScale.enabled = true;
            }
        }

        currentCombo = 0;
        accumulatedScore = 0;
    }
}
