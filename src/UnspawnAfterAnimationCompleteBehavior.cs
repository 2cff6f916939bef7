/*
 * Plays a clip from frame 0 on enable. When the clip completes, it raises OnUnspawn, returns this
 * object or its topmost parent to the pool named after it, and disables itself.
 */
using UnityEngine;

public class UnspawnAfterAnimationCompleteBehavior : MonoBehaviour {
	public delegate void EventHandler(GameObject e);

	public string clip;
	public bool findUppermostParent;

	private tk2dSpriteAnimator myAnimator;
	private GameObject myObject;

	public event EventHandler OnUnspawn;

	void Awake () {
		myAnimator = GetComponent<tk2dSpriteAnimator>();
	}

	void OnEnable() {
		myObject = findUppermostParent ? transform.FindUppermostParent().gameObject : gameObject;
		myAnimator.AnimationCompleted += OnAnimationComplete;
		myAnimator.PlayFromFrame(clip, 0);
	}

	void OnDisable() {
		myAnimator.AnimationCompleted -= OnAnimationComplete;
	}

	void OnAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
		myAnimator.AnimationCompleted -= OnAnimationComplete;
		if (OnUnspawn != null) {
			OnUnspawn(myObject);
		}
		// The pool key drops the clone suffix, so "Coin(Clone)" becomes "Coin".
		PrefabManager.instance.ObjectPool(myObject.name.Replace("(Clone)", string.Empty)).Unspawn(myObject);
		this.enabled = false;
	}
}
