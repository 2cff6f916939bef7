/*
 * Keeps a mage hat sprite in step with its parent poro's animation, each LateSoftUpdate. It
 * chooses the hat frame from the parent's clip name, animator frame, or the two-digit tail of the
 * parent's sprite name.
 */
using UnityEngine;

public class PoroMageCapBehavior : MonoBehaviour {
    private MeshRenderer mesh;
    private tk2dSprite sprite;

    private tk2dSpriteAnimator poroAnimator;
    private tk2dSprite poroSprite;

    void Awake () {
        mesh = GetComponent<MeshRenderer>();
        sprite = GetComponent<tk2dSprite>();

        poroAnimator = transform.parent.GetComponent<tk2dSpriteAnimator>();
        poroSprite = transform.parent.GetComponent<tk2dSprite>();
    }

    void OnEnable() {
        mesh.enabled = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);

        // A destroyed renderer compares equal to null in Unity, so teardown skips it.
        if (mesh != null) {
            mesh.enabled = false;
        }
    }

    void SoftUpdate(GameObject dispatcher) {
        if (poroAnimator != null && poroAnimator.CurrentClip != null) {
            string currentClip = poroAnimator.CurrentClip.name;

            if (currentClip.Contains("run") && !currentClip.Contains("bump")) {
                // Walk names are one-based and unpadded, so frame 0 gives "warmage-hat-walk-1".
                sprite.SetSprite(string.Format("warmage-hat-walk-{0}", (poroAnimator.CurrentFrame + 1).ToString()));
            } else if(currentClip.Contains("bump_jump")) {
                string spritename = poroSprite.CurrentSprite.name;
                // The last two characters of the poro's sprite name must parse as an integer. They
                // are re-padded, so 3 gives "-03".
                int thisFrame = int.Parse(spritename.Substring(spritename.Length - 2));
                sprite.SetSprite(
                        string.Format("warmage-hat-bump-jump-noshock-{0}",
                         thisFrame.ToString("00")));
            } else if(currentClip.Contains("bump_run")) {
                sprite.SetSprite(string.Format("warmage-hat-bump-run-0{0}", (poroAnimator.CurrentFrame + 1).ToString()));
            } else if (poroSprite.CurrentSprite.name.Contains("grab")) {
                string spritename = poroSprite.CurrentSprite.name;
                // Mathf.Abs handles tails like "-3".
                int thisFrame = Mathf.Abs(int.Parse(spritename.Substring(spritename.Length - 2)));

                if (poroSprite.CurrentSprite.name.Contains("thresh")) {
                    sprite.SetSprite(string.Format("warmage-hat-grab-thresh-{0}", thisFrame.ToString("00")));
                } else if(poroSprite.CurrentSprite.name.Contains("nautilus")) {
                    sprite.SetSprite(string.Format("warmage-hat-grab-nautilus-{0}", thisFrame.ToString("00")));
                } else {
                    // Unlike the thresh and nautilus branches, this name is unpadded, so 3 gives
                    // "warmage-hat-grab-3".
                    sprite.SetSprite(string.Format("warmage-hat-grab-{0}", thisFrame.ToString()));
                }
            }
        }
    }
}
