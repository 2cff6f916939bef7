using UnityEngine;

/// <summary>
/// Once enabled, waits delay seconds, then shakes the local position back and forth on the chosen
/// axes, amountToMove* either side at speed units a second, for timeToShake seconds; then puts the
/// shake's offset back, raises OnFinished and disables itself. The offset is added to whatever
/// else moves the object. Settings are read when enabled.
/// </summary>
public class ShakeForTimeBehavior : MonoBehaviour
{
	public delegate void EventHandler(Transform t);
	public event EventHandler OnFinished;

	public float delay;
	public bool moveX;
	public bool moveY;
	public bool moveZ;
	public float amountToMoveX;
	public float amountToMoveY;
	public float amountToMoveZ;
	public float timeToShake;
	public float speed;
	/// <summary>
	/// Set for a UI object, whose amounts and speed the caller gives in pixels.
	/// </summary>
	public bool isUI;
	public bool ignoreTimeScale;
	public bool ignoreSoftPause;

	private Transform myTransform;
	private float currentTime;
	private Vector3 currentOffset;

	private void Awake()
	{
		myTransform = transform;
	}

	private void OnEnable()
	{
		currentTime = 0f;
		currentOffset = Vector3.zero;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		if (ignoreSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
		myTransform.localPosition -= currentOffset;
		currentOffset = Vector3.zero;
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += (ignoreTimeScale) ? Time.unscaledDeltaTime : Time.deltaTime;
		float shakeTime = currentTime - delay;
		if (shakeTime < 0f)
		{
			return;
		}
		if (shakeTime >= timeToShake)
		{
			enabled = false;
			if (OnFinished != null)
			{
				OnFinished(myTransform);
			}
			return;
		}

		Vector3 offset = new Vector3(
			(moveX) ? Swing(amountToMoveX, shakeTime) : 0f,
			(moveY) ? Swing(amountToMoveY, shakeTime) : 0f,
			(moveZ) ? Swing(amountToMoveZ, shakeTime) : 0f);
		myTransform.localPosition += offset - currentOffset;
		currentOffset = offset;
	}

	/// <summary>
	/// Starts at 0, goes out to +amount, back through 0 to -amount, and so on.
	/// </summary>
	private float Swing(float amount, float time)
	{
		if (amount == 0f)
		{
			return 0f;
		}
		return Mathf.PingPong(time * speed + amount, 2f * amount) - amount;
	}
}
