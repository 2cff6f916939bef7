/*
 * Shows a light column on the player, one instance at a time reachable through `instance`, which
 * the most recent Awake sets. Enabling it shows the mesh, plays the appear clip and then the loop
 * clip from the completion callback, moves the player one unit along negative z and pauses z
 * adjustment. Disabling it plays the disappear clip, whose callback hides the mesh and turns z
 * adjustment back on.
 */
using UnityEngine;

public class PowerupLightColumnAnimationBehavior : MonoBehaviour {

    private static PowerupLightColumnAnimationBehavior mInstance;

	public MeshRenderer mesh;

    private tk2dSpriteAnimator animator;
    private Transform player;
	private AdjustZPositionBasedOnYPosition adjustZ;

    public static PowerupLightColumnAnimationBehavior instance {
        get {
            return mInstance;
        }
    }

	void Awake() {
        mInstance = this;

		mesh = GetComponent<MeshRenderer>();
		animator = GetComponent<tk2dSpriteAnimator>();
        player = transform.parent;
		adjustZ = player.GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	void OnEnable() {
		mesh.enabled = true;
		// Drops a pending disappear callback so that re-enabling during the disappear clip does
		// not hide the mesh or restore z adjustment partway through the appear clip.
		animator.AnimationCompleted -= OnDisappearingAnimationComplete;
		animator.AnimationCompleted += OnAppearingAnimationComplete;
		animator.Play("light_column_appear");
        player.Translate(0, 0, -1);
		adjustZ.enabled = false;
	}

	private void OnAppearingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		// Unsubscribes first so the looping clip does not restart the loop on each completion.
		animator.AnimationCompleted -= OnAppearingAnimationComplete;
		animator.Play("light_column_loop");
	}

	void OnDisable() {
		animator.AnimationCompleted += OnDisappearingAnimationComplete;
		animator.Play("light_column_disappear");
	}

	private void OnDisappearingAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		animator.AnimationCompleted -= OnDisappearingAnimationComplete;
		mesh.enabled = false;
		adjustZ.enabled = true;
	}
}
