/*
 * Tracks a stack count from 0 to 6 that drives a slow on this object and a pooled visual that
 * follows it. Setting num does all the work: a positive count sets the slow strength, restarts the
 * tick timer, spawns the effect if none is live and refreshes its indicator, while zero ends the
 * slow and hands the effect back to its unspawn component. While enabled, SoftUpdate runs during
 * EarlySoftUpdate and lowers the count by one each time timeToTickDown seconds pass, because every
 * set of a positive count restarts the timer.
 */
using UnityEngine;

public class DeadlyVenomBehavior : MonoBehaviour
{
    private int _num;
    public int num
    {
        get
        {
            return _num;
        }
        set
        {
            // Out-of-range input is clamped, not rejected: setting 9 stores 6 and setting -1
            // stores 0.
            _num = Mathf.Clamp(value, 0, 6);

            if (_num > 0)
            {
                // The count maps linearly onto the slow range: 1 stack gives minSlowFactor, 6
                // gives maxSlowFactor, and 3 stacks gives t = 2/5 = 0.4 of the way between them.
                slow.slowFactor = Mathf.Lerp(minSlowFactor, maxSlowFactor, (float)(_num - 1) / 5);
                slow.timeToSlowFor = -1f;
                slow.enabled = true;
                // Enabling here runs OnEnable on an active object, which fetches the pool before
                // the Spawn call below needs it.
                this.enabled = true;
                // Each new stack restarts the countdown, so the count drops one step per
                // timeToTickDown seconds measured from the last change.
                currentTime = 0f;
                // A new effect is spawned only when none exists yet or the previous one has been
                // deactivated; otherwise the live effect is reused and only its indicator changes.
                if (deadlyVenomEffect == null || !deadlyVenomEffect.activeSelf)
                {
                    deadlyVenomEffect = deadlyVenomEffectPool.Spawn(Vector3.zero, Quaternion.identity, default(Vector3), null);
                    var effectTransform = deadlyVenomEffect.transform;
                    effectTransform.position = new Vector3(myTransform.position.x, myTransform.position.y + 0.2f, -3f);
                    var follow = effectTransform.GetComponent<FollowTargetScript>();
                    // The follower is switched off and back on around the target change so its
                    // OnEnable runs again with this transform as target.
                    follow.enabled = false;
                    follow.target = myTransform;
                    follow.enabled = true;
                    // Kept off while stacks remain; the zero branch turns it back on.
                    effectTransform.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = false;
                    effectTransform.GetComponent<tk2dSpriteAnimator>().Play("deadly_venom_stink_start");
                }
                SetEffectIndicator();
            }
            else
            {
                slow.timeToSlowFor = 0f;
                // Disabling also unregisters SoftUpdate through OnDisable, so the countdown stops
                // at zero.
                this.enabled = false;
                // The effect is still null when no positive count has ever been set, as with the
                // num = 0 in Awake.
                if (deadlyVenomEffect != null)
                {
                    deadlyVenomEffect.GetComponent<UnspawnAfterAnimationCompleteBehavior>().enabled = true;
                    SetEffectIndicator();
                }
            }
        }
    }
    public float timeToTickDown;
    public float minSlowFactor;
    public float maxSlowFactor;
    private Transform myTransform;
    private SlowPlayerBehavior slow;
    private float currentTime;
    private GameObject deadlyVenomEffect;
    private GameObjectPool deadlyVenomEffectPool;

    private void Awake()
    {
        myTransform = transform;
        slow = GetComponent<SlowPlayerBehavior>();
        // Runs the zero branch of the setter, which leaves the component disabled until a positive
        // count is set.
        num = 0;
    }

    private void OnEnable()
    {
        if (deadlyVenomEffectPool == null)
        {
            deadlyVenomEffectPool = PrefabManager.instance.ObjectPool("deadlyVenomEffect");
        }
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
    {
        currentTime += Time.deltaTime;

        if (currentTime >= timeToTickDown)
        {
            // Going through the setter means a result above zero restarts currentTime, and a
            // result of zero disables this component.
            num -= 1;
        }
    }

    /// <summary>
    /// Expects deadlyVenomEffect to be non-null; both callers only reach it after spawning or
    /// checking for null.
    /// </summary>
    private void SetEffectIndicator()
    {
        var effectTransform = deadlyVenomEffect.transform;
        var indicator = effectTransform.Find("indicator");
        indicator.gameObject.SetActive(true);
        // At zero the indicator object stays active but its sprite and text renderers are hidden.
        indicator.GetComponent<MeshRenderer>().enabled = num > 0;
        indicator.Find("text").GetComponent<MeshRenderer>().enabled = num > 0;
        if (num > 0)
        {
            // The sprite name is built from the count, so 3 stacks selects the name ending in 03.
            indicator.GetComponent<tk2dSprite>().SetSprite(string.Format("twitch-venom-stacks-0{0}", num.ToString()));
            var text = indicator.Find("text").GetComponent<tk2dTextMesh>();
            text.text = num.ToString();
            // Text grows with the count from 0.75 at 1 stack to 1.25 at 6; 3 stacks gives 0.75 +
            // 0.5 × 0.4 = 0.95.
            var textScale = Mathf.Lerp(0.75f, 1.25f, (float)(_num - 1) / 5f);
            text.scale = new Vector3(textScale, textScale, 1f);
        }
    }
}
