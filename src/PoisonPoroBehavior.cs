/*
 * Switches a child poison cloud on and off on a repeating timer. Setting isOn restarts the
 * countdown with the on or off duration and passes the state to the cloud. SoftUpdate counts down
 * and flips the state at zero. OnEnable applies startsOn.
 */
using UnityEngine;

public class PoisonPoroBehavior : MonoBehaviour {
    public float timeToStayOn;
    public float timeToStayOff;

    private bool _isOn;

    public bool startsOn;

    private Transform myTransform;
    public PoisonPoroCloudBehavior poisonCloud;

    private float currentTime;

    public bool isOn {
        get {
            return _isOn;
        }

        // Setting the property always restarts the timer, even when the value does not change.
        set {
            _isOn = value;
            if (value) {
                currentTime = timeToStayOn;
                poisonCloud.isOn = true;
            } else {
                currentTime = timeToStayOff;
                poisonCloud.isOn = false;
            }
        }
    }

    void Awake() {
        myTransform = transform;
        poisonCloud = myTransform.Find("poison cloud").GetComponent<PoisonPoroCloudBehavior>();
    }

    void OnEnable() {
        isOn = startsOn;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher) {
		currentTime -= Time.deltaTime;
		// Flipping isOn reloads currentTime, so the cycle continues indefinitely.
		if (currentTime <= 0) {
			isOn = !isOn;
		}
	}

    public void ImmediateOff() {
        poisonCloud.ImmediateOff();
    }
}
