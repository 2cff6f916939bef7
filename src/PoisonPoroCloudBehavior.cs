/*
 * Shows or hides the poison cloud through animations. Turning it on shows the mesh and plays the
 * on clip. Turning it off plays the off clip, and a one-shot completion handler hides the mesh
 * afterwards.
 */
using UnityEngine;

public class PoisonPoroCloudBehavior : MonoBehaviour {
    private bool _isOn;

    private tk2dSpriteAnimator animator;
    private MeshRenderer mesh;

    public bool isOn {
        get {
            return _isOn;
        }
        set {
            _isOn = value;
            if (value) {
                mesh.enabled = true;
                animator.PlayFrom("poison_cloud_on", 0.0f);
            } else {
                // The handler removes itself once it runs. It hides the mesh only if the finished
                // clip is the off clip.
                animator.AnimationCompleted += OnEndAnimationFinished;
				animator.PlayFrom("poison_cloud_off", 0.0f);
			}
		}
	}

    void Awake() {
        animator = GetComponent<tk2dSpriteAnimator>();
        mesh = GetComponent<MeshRenderer>();
    }

    private void OnEndAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
        animator.AnimationCompleted -= OnEndAnimationFinished;
        if (clip.name == "poison_cloud_off") {
            mesh.enabled = false;
        }
    }

    /// <summary>
    /// Hides the mesh without playing the off animation and leaves _isOn unchanged.
    /// </summary>
    public void ImmediateOff() {
        mesh.enabled = false;
    }
}
