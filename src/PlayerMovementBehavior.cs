/*
 * Turns MoveUp and MoveDown calls into a per-frame displacement, which SoftUpdate hands to
 * BoundedMovement.amountToMove. On normal ground each call adds speed for one frame only, because
 * currentSpeed is zeroed after every soft update. On frozen ground speed builds up by
 * frozenAcceleration, is capped at plus or minus baseSpeed, and decays by frozenDeceleration in
 * frames without input, so the player slides. speedFactor, reset to 1 on enable, scales the
 * result.
 */
using UnityEngine;

[RequireComponent(typeof(BoundedMovement))]
public class PlayerMovementBehavior : MonoBehaviour
{
	private bool _groundIsFrozen;

	private bool _isOnFire;

	private float _grabSpeedFactor;

	public float frozenAcceleration;

	public float frozenDeceleration;

	public bool lastDirectionWasUp;

	private BoundedMovement bounds;

	private float baseSpeed;

	private float currentSpeed;

	public bool movedThisFrame;

	public float speedFactor;

	public bool groundIsFrozen
	{
		get
		{
			return _groundIsFrozen;
		}
		set
		{
			_groundIsFrozen = value;
			// Setting the flag also switches the ice visuals in BackgroundManager.
			BackgroundManager.instance.SetIceEnabled(value);
		}
	}

	public bool isOnFire
	{
		get
		{
			return _isOnFire;
		}
		set
		{
			_isOnFire = value;
		}
	}

	public float grabSpeedFactor
	{
		get
		{
			return _grabSpeedFactor;
		}
		private set
		{
			_grabSpeedFactor = value;
		}
	}

	private void Awake()
	{
		bounds = GetComponent<BoundedMovement>();
		grabSpeedFactor = 1f;
	}

	private void OnEnable()
	{
		bounds.enabled = true;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		speedFactor = 1f;
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (bounds != null)
		{
			bounds.enabled = false;
		}
	}

	private void SoftUpdate(GameObject e)
	{
		// Sliding decays toward zero and is clamped so it never crosses zero; for example, speed 2
		// with deceleration 10 and deltaTime 0.1 drops to 1, then to 0.
		if (groundIsFrozen && !movedThisFrame)
		{
			if (currentSpeed > 0f)
			{
				currentSpeed -= frozenDeceleration * Time.deltaTime;
				currentSpeed = Mathf.Max(currentSpeed, 0f);
			}
			else if (currentSpeed < 0f)
			{
				currentSpeed += frozenDeceleration * Time.deltaTime;
				currentSpeed = Mathf.Min(currentSpeed, 0f);
			}
		}
		// For example, currentSpeed 3, speedFactor 1 and deltaTime 0.02 give a displacement of
		// 0.06 for this frame.
		bounds.amountToMove = currentSpeed * speedFactor * Time.deltaTime;
		if (!groundIsFrozen)
		{
			currentSpeed = 0f;
		}
		movedThisFrame = false;
	}

	public void MoveUp(float multiplier = 1f)
	{
		// baseSpeed is read from UpgradeManager on first use; while it is still 0, it is read
		// again on every call.
		if (baseSpeed == 0f)
		{
			baseSpeed = UpgradeManager.instance.movementSpeed;
		}
		if (!groundIsFrozen)
		{
			// On normal ground an up call and a down call in the same frame cancel out.
			currentSpeed += baseSpeed * multiplier;
		}
		else
		{
			currentSpeed += frozenAcceleration * Time.deltaTime;
			currentSpeed = Mathf.Min(currentSpeed, baseSpeed);
		}
		movedThisFrame = true;
		lastDirectionWasUp = true;
	}

	public void MoveDown(float multiplier = 1f)
	{
		if (baseSpeed == 0f)
		{
			baseSpeed = UpgradeManager.instance.movementSpeed;
		}
		if (!groundIsFrozen)
		{
			currentSpeed -= baseSpeed * multiplier;
		}
		else
		{
			currentSpeed -= frozenAcceleration * Time.deltaTime;
			currentSpeed = Mathf.Max(currentSpeed, 0f - baseSpeed);
		}
		movedThisFrame = true;
		lastDirectionWasUp = false;
	}

	public void ResetCurrentSpeed()
	{
		// Also stops any ice slide at once.
		currentSpeed = 0f;
		movedThisFrame = false;
	}
}
