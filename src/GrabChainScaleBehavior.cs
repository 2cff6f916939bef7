/*
 * Stretches and rotates the chain sprite each FinalSoftUpdate so it spans from the right arm's
 * grab position to the grab head, or to the anchor point for nautilus players. GrabExpandBehavior
 * enables it when a shot starts, and GrabRetractBehavior disables it when the head is back. For
 * blitz players it also swaps the chain piece sprite between expanded and retracted looks. Its
 * width is reset to the prefab's original on both enable and disable.
 */
using UnityEngine;

public class GrabChainScaleBehavior : MonoBehaviour {
	private MeshRenderer mesh;
	private tk2dTiledSprite sprite;
	private Transform arm;
	private Transform grab;
	private Transform grabSprite;
	private Transform player;
	private Transform anchor;
	private GrabExpandBehavior shoot;
    private float timeToSetRetractSpriteStraight;
    private float timeLeftToChangeRetractSprite;
	private float originalXScale;
    private Transform armPosition;

    void Awake() {
		mesh = GetComponent<MeshRenderer>();
		sprite = GetComponent<tk2dTiledSprite>();
		arm = transform;
        // Assumes the chain sits two levels below the player object, which also holds the "grab"
        // head as a direct child.
        grab = transform.parent.parent.FindChild("grab");
        grabSprite = grab.Find("sprite");
        player = transform.parent.parent;
        if (player.name.Contains("nautilus")) {
            anchor = grabSprite.Find("anchor point");
        } else {
            anchor = null;
        }
        shoot = grab.GetComponent<GrabExpandBehavior>();
        timeToSetRetractSpriteStraight = 0.05f;
		originalXScale = sprite.dimensions.x;
        // The chain's start is snapped to this point on every update.
        armPosition = arm.parent.FindChild("right arm").FindChild("grab position");
    }

	void OnEnable() {
		mesh.enabled = true;
		sprite.dimensions = new Vector2(originalXScale, sprite.dimensions.y);
		grabSprite.transform.rotation = Quaternion.Euler(0, 0, 0);
        // The retract sprite timer restarts only here, so it covers the first 0.05 s of each
        // retract.
        timeLeftToChangeRetractSprite = timeToSetRetractSpriteStraight;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
        if (mesh != null) {
			mesh.enabled = false;
        }
		if (sprite != null) {
			sprite.dimensions = new Vector2(originalXScale, sprite.dimensions.y);
		}
	}

	void SoftUpdate(GameObject dispatcher) {
        arm.position = new Vector3(armPosition.position.x, armPosition.position.y, arm.position.z);

        Vector3 targetLoc = anchor != null ? anchor.position : grab.position;
        // The absolute x-gap keeps the angle between -90 and 90 degrees whichever way the player
        // faces; a target 1 unit up and 1 unit across gives 45.
        float angle = Mathf.Atan2(targetLoc.y - arm.position.y, Mathf.Abs(targetLoc.x - arm.position.x)) * Mathf.Rad2Deg;
		arm.transform.rotation = Quaternion.Euler(0, 0, angle);

		if (player.name.Contains("blitz")) {
			grabSprite.transform.rotation = Quaternion.Euler(0, 0, angle);
		}

		if (player.name.Contains("blitz")) {
            string side = string.Empty;
            if (player.name.Contains("piltover")) {
                side = "PB-";
            } else if (player.name.Contains("definitelynot")) {
                side = "definitelynotblitz-";
            }
            // The name checks stop the same sprite from being set again on every frame.
            if (shoot.enabled && !sprite.name.Contains("expanded")) {
				sprite.SetSprite(string.Format("{0}arm-punch-expanded-piece", side));
				sprite.dimensions = new Vector2(sprite.dimensions.x, 8);
			} else if (!shoot.enabled && !sprite.name.Contains("2") && timeLeftToChangeRetractSprite > 0) {
                if (!sprite.name.Contains("retracted")) {
                    sprite.SetSprite(string.Format("{0}arm-punch-retracted-piece", side));
                    sprite.dimensions = new Vector2(sprite.dimensions.x, 7);
                }
                timeLeftToChangeRetractSprite -= Time.deltaTime;
                if (timeLeftToChangeRetractSprite <= 0) {
                    sprite.SetSprite(string.Format("{0}arm-punch-retracted-piece-2", side));
                    sprite.dimensions = new Vector2(sprite.dimensions.x, 3);
                }
			}
		}

		// Adds a 0.025 nudge in the facing direction and multiplies by the facing sign, so the
		// value is positive when the target is ahead: facing right at scale 1 with the target 0.5
		// ahead gives 0.525.
		float xDist = ((targetLoc.x - arm.position.x) + (0.025f * player.localScale.x)) * Mathf.Sign(player.localScale.x);
		// A gap that is not positive collapses the width to 0.0001 instead of going negative;
		// arcade players subtract 20 pixels from the width.
		float newX = xDist > 0 ? PixelPerfect.ToPixels(Mathf.Abs(xDist), CameraManager.instance.main) - (player.name.Contains("arcade") ? 20 : 0) :
			0.0001f;
		// The pixel length is halved before it is assigned as the tiled width.
		sprite.dimensions = new Vector2(newX / 2, sprite.dimensions.y);
	}
}
