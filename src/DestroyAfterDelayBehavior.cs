/*
 * Counts `delay` down on each soft-pause update, then disables itself and hands the object back to
 * its prefab pool, or destroys it when no pool matches. Disabling restores the starting delay, so
 * a pooled object counts down again from scratch when it is re-enabled.
 */
using UnityEngine;

public class DestroyAfterDelayBehavior : MonoBehaviour {
    public float delay;
    private float oldDelay;
	private bool canUpdate;

	void OnEnable() {
        oldDelay = delay;
        canUpdate = true;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        delay = oldDelay;
	}

	void SoftUpdate(GameObject dispatcher) {
		// Cleared once the object is released, so later updates arriving before the handler is
		// removed cannot unspawn it twice.
		if (canUpdate) {
            if (delay > 0) {
                delay -= Time.deltaTime;
            } else {
				canUpdate = false;
                enabled = false;
                // The pool is looked up by the instance name with "(Clone)" removed, so
                // "spark(Clone)" looks up "spark".
                GameObjectPool gop = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
                if (gop != null) {
                    gop.Unspawn(this.gameObject);
                } else {
                    Destroy(gameObject);
                }
            }
        }
	}
}
