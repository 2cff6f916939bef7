/*
 * Each FinalSoftUpdate, copies the current frame of the grandparent's animation onto this sprite,
 * choosing among three riding sprite sets by clip name. The "bump_jump" and "bump_run" checks must
 * come before "run", because "bump_run" also contains "run".
 */
using UnityEngine;

public class MinionSpriteAnimationBehavior : MonoBehaviour
{
    private tk2dSprite mySprite;
    private tk2dSprite poroSprite;
    private tk2dSpriteAnimator poroAnimator;

    private void Awake()
    {
        mySprite = GetComponent<tk2dSprite>();
    }

    private void OnEnable()
    {
        // transform.parent must exist or this line throws; a missing grandparent leaves the
        // animator unset and the update does nothing.
        var rideable = transform.parent.parent;
        if (rideable != null)
        {
            poroSprite = rideable.GetComponent<tk2dSprite>();
            poroAnimator = rideable.GetComponent<tk2dSpriteAnimator>();
        }
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (poroAnimator != null)
        {
            var animationName = poroAnimator.CurrentClip.name;
            if (animationName.Contains("bump_jump"))
            {
                var spriteName = poroSprite.CurrentSprite.name;
                // The last two characters of the sprite name are parsed as the frame, so a name
                // ending in 07 selects minion-riding-bump-jump-07; non-digit endings make
                // int.Parse throw.
                var frame = int.Parse(spriteName.Substring(spriteName.Length - 2));
                mySprite.SetSprite(string.Format("minion-riding-bump-jump-{0}", frame.ToString("00")));
            }
            else if (animationName.Contains("bump_run"))
            {
                var spriteName = poroSprite.CurrentSprite.name;
                // Only the last character is parsed here, so an ending of 3 becomes frame 03.
                var frame = int.Parse(spriteName.Substring(spriteName.Length - 1));
                mySprite.SetSprite(string.Format("minion-riding-bump-run-{0}", frame.ToString("00")));
            }
            else if (animationName.Contains("run"))
            {
                // CurrentFrame counts from zero, so frame 0 selects minion-riding-01.
                var frame = poroAnimator.CurrentFrame + 1;
                mySprite.SetSprite(string.Format("minion-riding-{0}", frame.ToString("00")));
            }
        }
    }
}
