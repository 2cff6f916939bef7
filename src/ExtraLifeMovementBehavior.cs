/*
 * Moves a spawned life icon through three timed phases and then returns it to its pool and updates
 * the lives display. The icon first eases its x toward initialMovementX, then holds, then follows
 * uiMovementCurve toward a marker taken from LivesUIManager; isLostLife switches tag, marker
 * choice and the final +1 or -1. SoftUpdate is registered for both SoftUpdate and SoftPause, so
 * the motion keeps playing during a soft pause.
 */
using UnityEngine;

public class ExtraLifeMovementBehavior : MonoBehaviour
{
    public float initialMovementX;
    public float timeToReachInitialX;
    public AnimationCurve initialXCurve;
    public float timeToWaitBeforeMagnetting;
    public float timeToReachUI;
    public AnimationCurve uiMovementCurve;
    public bool isLostLife;
    public bool shouldMoveOnSoftPause;

    private Transform myTransform;
    private float currentTime;
    private Vector3 initialPosition;
    private Vector3 magnetPosition;

    private void Awake()
    {
        this.myTransform = this.transform;
    }

    private void OnEnable()
    {
        currentTime = 0f;
        // Counts the other icons with the same tag, taking one off for this object itself; 3
        // tagged objects gives 2.
        var count = GameObject.FindGameObjectsWithTag(isLostLife ? "lostLife" : "extraLife").Length - 1;
        // Icons already in flight shift the target marker down so each one lands on its own slot;
        // a manager index of 4 with 2 others gives marker 2, and the result is clamped to 0..4.
        var index = Mathf.Clamp((isLostLife ? LivesUIManager.instance.IndexToLoseLife() : LivesUIManager.instance.IndexToRestoreLife(true)) - count, 0, 4);
        initialPosition = myTransform.position;
        magnetPosition = LivesUIManager.instance.markers[index].transform.position;
        SoftPauseScript.instance.AddToHandler(
            Enums.UpdateType.SoftUpdate,
            SoftUpdate
        );
        SoftPauseScript.instance.AddToHandler(
            Enums.UpdateType.SoftPause,
            SoftUpdate
        );
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(
            Enums.UpdateType.SoftUpdate,
            SoftUpdate
        );
        SoftPauseScript.instance.RemoveFromHandler(
            Enums.UpdateType.SoftPause,
            SoftUpdate
        );
        shouldMoveOnSoftPause = false;
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;

        if (currentTime < timeToReachInitialX)
        {
            // p runs from 0 to 1 over the first phase; only x moves, y and z keep their current
            // values.
            var p = currentTime / timeToReachInitialX;
            var p1 = initialXCurve.Evaluate(p);
            var p0 = initialPosition.x;
            var p3 = initialMovementX;
            var value = ((p3 - p0) * p1) + p0;
            myTransform.position = new Vector3(value, myTransform.position.y, myTransform.position.z);
        }
        else if (currentTime < timeToReachInitialX + timeToWaitBeforeMagnetting)
        {
            // During the hold, the start point is captured each frame so the final phase begins
            // exactly where the first phase stopped.
            initialPosition = myTransform.position;
        }
        else if (currentTime < timeToReachInitialX + timeToWaitBeforeMagnetting + timeToReachUI)
        {
            var endValue = magnetPosition;
            // With 0.5 s to reach x, a 0.2 s hold and 1 s to the UI, currentTime 1.2 gives p =
            // (1.2 - 0.7) / 1 = 0.5.
            var p = (currentTime - (timeToReachInitialX + timeToWaitBeforeMagnetting)) / timeToReachUI;
            var p1 = uiMovementCurve.Evaluate(p);
            // x and y are interpolated, but z jumps straight to the marker's z.
            myTransform.position = new Vector3((endValue.x - initialPosition.x) * p1 + initialPosition.x, (endValue.y - initialPosition.y) * p1 + initialPosition.y, endValue.z);
        }
        else
        {
            myTransform.position = magnetPosition;
            // Disabling first unregisters both handlers, so no further updates reach an icon that
            // is being returned to the pool.
            this.enabled = false;
            // The pool is looked up by the object's name with "(Clone)" removed, so the instance
            // name must match its pool's key.
            PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty)).Unspawn(gameObject);
            LivesUIManager.instance.UpdateUI(isLostLife ? -1 : 1, true, false);
        }
    }
}
