/*
 * Keeps a cape sprite in step with its parent poro's animation. Awake caches the cape's own
 * renderer and sprite and the parent's animator and sprite. Each LateSoftUpdate picks the cape
 * sprite from the parent's clip name, frame, or sprite name.
 */
using UnityEngine;

public class PoroCapeBehavior : MonoBehaviour {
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

        // The renderer may already be destroyed at teardown, and Unity reports destroyed objects
        // as null.
        if (mesh != null) {
            mesh.enabled = false;
        }
    }

    void SoftUpdate(GameObject dispatcher) {
        if (poroAnimator != null && poroAnimator.CurrentClip != null) {
            string currentClip = poroAnimator.CurrentClip.name;

            // Bump clips are excluded so that "bump_run" reaches its own branch. Frame 0 gives
            // "warmage-cape-run-01".
            if (currentClip.Contains("run") && !currentClip.Contains("bump")) {
                sprite.SetSprite(string.Format("warmage-cape-run-0{0}", (poroAnimator.CurrentFrame + 1).ToString()));
            } else if(currentClip.Contains("bump_jump")) {
                string spritename = poroSprite.CurrentSprite.name;
                // The last two characters of the poro's sprite name must parse as an integer.
                // Frames 1 and 11 use jump sprite 01, and all others use 02.
                int thisFrame = int.Parse(spritename.Substring(spritename.Length - 2));
                if (thisFrame == 1 || thisFrame == 11) {
                    sprite.SetSprite("warmage-cape-bump-jump-01");
                } else {
                    sprite.SetSprite("warmage-cape-bump-jump-02");
                }
            } else if(currentClip.Contains("bump_run")) {
                sprite.SetSprite(string.Format("warmage-cape-bump-run-0{0}", (poroAnimator.CurrentFrame + 1).ToString()));
            } else if (poroSprite.CurrentSprite.name.Contains("grab")) {
                string spritename = poroSprite.CurrentSprite.name;
                int thisFrame = Mathf.Abs(int.Parse(spritename.Substring(spritename.Length - 2)));

                if (poroSprite.CurrentSprite.name.Contains("thresh")) {
                    string frame = thisFrame.ToString("00");
                    sprite.SetSprite(string.Format("warmage-cape-grab-thresh-{0}", frame));
                } else if(poroSprite.CurrentSprite.name.Contains("nautilus")) {
                    string frame = thisFrame.ToString("00");
                    // Nautilus frames up to 3 show a matching cape. From frame 4 the cape is
                    // hidden until the next OnEnable.
                    if (thisFrame <= 3) {
                        sprite.SetSprite(string.Format("warmage-cape-nautilus-grab-{0}", frame));
                    } else {
                        mesh.enabled = false;
                    }
                } else {
                    // Frames up to 4 reuse cape 01, and later frames keep their number. For
                    // example, 6 gives "warmage-cape-grab-06".
                    string frame = ((thisFrame <= 4) ? 1 : thisFrame).ToString("00");
                    sprite.SetSprite(string.Format("warmage-cape-grab-{0}", frame));
                }
            }
        }
    }
}
