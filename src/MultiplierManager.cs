/*
 * Tracks a score multiplier and a countdown, and shows the multiplied bonus through two child
 * display behaviors looked up in Awake. This needs children named "multiplier" and "bonus points"
 * carrying those components. Enabling resets the state and joins the soft update, which counts
 * currentTime down toward zero.
 */
using UnityEngine;

public class MultiplierManager : MonoBehaviour
{
    private static MultiplierManager mInstance;
    public static MultiplierManager instance { get { return mInstance; } }

    public int currentMultiplier;
    public float timeToResetMultiplier;
    public int accumulatedScore;

    private float currentTime;
    private MultiplierScaleAndFadeBehavior multiplierScale;
    private MultiplierBonusPointsScaleAndFadeBehavior bonusScale;

    private void Awake()
    {
		mInstance = this;

        multiplierScale = this.transform.FindChild("multiplier").GetComponent<MultiplierScaleAndFadeBehavior>();
        bonusScale = this.transform.FindChild("bonus points").GetComponent<MultiplierBonusPointsScaleAndFadeBehavior>();
    }

    private void OnEnable()
    {
        ResetMultiplier(false);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }


    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // count down the combo timer
        if (currentTime > 0f)
        {
            currentTime -= Time.deltaTime; 
        }
    }

    public void IncreaseMultiplier(int score)
    {
    }

    public void ResetMultiplier(bool hit)
    {
        if (currentMultiplier >= 2)
        {
            // Turning a disabled behavior off and back on makes Unity call its OnEnable again,
            // which restarts its display.
            if (!multiplierScale.enabled)
            {
                multiplierScale.enabled = false;
                multiplierScale.enabled = true;
            }

            multiplierScale.isReadyToFade = true;
            if (hit)
            {
                multiplierScale.SetTextRed();
            }
        }

        // For example, accumulatedScore 50 at multiplier 3 shows a bonus of 150; multipliers of 0
        // or 1 show nothing.
        int combinedScore = accumulatedScore * currentMultiplier;

        if (combinedScore > 0 && currentMultiplier > 1)
        {
            bonusScale.setText(combinedScore);
            bonusScale.enabled = false;
            bonusScale.enabled = true;
        }

        // Reset afterwards so that the bonus shown uses the values from before the reset, and the
        // countdown restarts at timeToResetMultiplier.
        currentMultiplier = 0;
        currentTime = timeToResetMultiplier;
        accumulatedScore = 0;
    }
}
