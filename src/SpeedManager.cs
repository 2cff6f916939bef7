/*
 * Computes a speed on each early soft update by dividing rows cleared by an area's row target,
 * running that ratio through the area's AnimationCurve and blending between the area's base and
 * end speed. InitSpeed picks the tuning from infinite mode or the current background, and starts
 * at end speed when a boss is set. FreezeSpeed and ResetSpeed pause and restore the speed through
 * storedSpeed, which the currentSpeed setter also overwrites on every assignment. Awake sets the
 * static instance.
 */
using UnityEngine;

public class SpeedManager : MonoBehaviour 
{

	/// <summary>
	/// Each curve's output is used as a blend weight, where 0 gives the base speed and 1 gives the
	/// end speed.
	/// </summary>
	public AnimationCurve summonersRiftSpeedCurve;
	public AnimationCurve piltoverSpeedCurve;
	public AnimationCurve gladeSpeedCurve;
	public AnimationCurve freljordSpeedCurve;
	public AnimationCurve bandleCitySpeedCurve;
	public AnimationCurve bilgewaterSpeedCurve;
	public AnimationCurve zaunSpeedCurve;
	public AnimationCurve voidSpeedCurve;
	public AnimationCurve twistedTreelineSpeedCurve;
	public AnimationCurve noxusSpeedCurve;
	public AnimationCurve shurimaSpeedCurve;
	public AnimationCurve infiniteModeSpeedCurve;

	public float fireMultipler;

	/// <summary>
	/// Base speed applies when the curve outputs 0, and end speed when it outputs 1; end speed is
	/// also the upper clamp.
	/// </summary>
	public float summonersRiftBaseSpeed;
	public float summonersRiftEndSpeed;

	public float piltoverBaseSpeed;
	public float piltoverEndSpeed;

	public float gladeBaseSpeed;
	public float gladeEndSpeed;

	public float freljordBaseSpeed;
	public float freljordEndSpeed;

	public float bandleCityBaseSpeed;
	public float bandleCityEndSpeed;

	public float bilgewaterBaseSpeed;
	public float bilgewaterEndSpeed;

	public float zaunBaseSpeed;
	public float zaunEndSpeed;

	public float voidBaseSpeed;
	public float voidEndSpeed;

	public float twistedTreelineBaseSpeed;
	public float twistedTreelineEndSpeed;

	public float noxusBaseSpeed;
	public float noxusEndSpeed;

	public float shurimaBaseSpeed;
	public float shurimaEndSpeed;

	public float infiniteModeBaseSpeed;
	public float infiniteModeEndSpeed;

	/// <summary>
	/// Divisor for rows cleared; a value of 0 makes the ratio infinite, or NaN with zero rows
	/// cleared, and that ratio goes straight to Evaluate.
	/// </summary>
	public int summonersRiftRowsToReachMaxSpeed;
	public int piltoverRowsToReachMaxSpeed;
	public int gladeRowsToReachMaxSpeed;
	public int freljordRowsToReachMaxSpeed;
	public int bandleCityRowsToReachMaxSpeed;
	public int bilgewaterRowsToReachMaxSpeed;
	public int zaunRowsToReachMaxSpeed;
	public int voidRowsToReachMaxSpeed;
	public int twistedTreelineRowsToReachMaxSpeed;
	public int noxusRowsToReachMaxSpeed;
	public int shurimaRowsToReachMaxSpeed;
	public int infiniteRowsToReachMaxSpeed;

	private float _baseSpeed;
	public float baseSpeed
	{
		get
		{
			return _baseSpeed;
		}
		set
		{
			_baseSpeed = value;
		}
	}

	private float _maxSpeed;
	public float maxSpeed
	{
		get
		{
			return _maxSpeed;
		}
		set
		{
			_maxSpeed = value;
		}
	}

	/// <summary>
	/// Holds the clamped curve result, which stays set while freezeSpeed or FreezeSpeed zero
	/// currentSpeed.
	/// </summary>
	private float _currentUnalteredSpeed;
	public float currentUnalteredSpeed
	{
		get
		{
			return _currentUnalteredSpeed;
		}
		set
		{
			_currentUnalteredSpeed = value;
		}
	}

	private float _currentSpeed;
	public float currentSpeed
	{
		get
		{
			return _currentSpeed;
		}
		// Every assignment, including 0, also overwrites storedSpeed, so FreezeSpeed must reassign
		// storedSpeed afterwards.
		set
		{
			_currentSpeed = value;
			storedSpeed = value;
		}
	}

	/// <summary>
	/// Zeroes currentSpeed after each update but lets the curve keep computing, unlike FreezeSpeed,
	/// which stops computing.
	/// </summary>
	public bool freezeSpeed;

	private bool _shouldUpdate;
	public bool shouldUpdate
	{
		get
		{
			return _shouldUpdate;
		}
		set
		{
			_shouldUpdate = value;
		}
	}

	private float storedSpeed;
	private AnimationCurve speedCurve;

	private int maxRows;

	/// <summary>
	/// When true outside infinite mode, the curve is evaluated at 1 no matter how many rows are
	/// cleared.
	/// </summary>
	private bool hasFacedBoss;

	private static SpeedManager mInstance;

	public static SpeedManager instance
	{
		get
		{
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	/// <summary>
	/// Reads GameManager, BackgroundManager and BossManager instances; in infinite mode the
	/// background is ignored.
	/// </summary>
	public void InitSpeed()
	{
		hasFacedBoss = false;

		freezeSpeed = false;

		if (GameManager.instance.isInfiniteMode)
		{
			baseSpeed = infiniteModeBaseSpeed;
			maxSpeed = infiniteModeEndSpeed;
			speedCurve = infiniteModeSpeedCurve;
			maxRows = infiniteRowsToReachMaxSpeed;
		}
		else
		{
			switch(BackgroundManager.instance.currentBackground)
			{
			case Enums.BackgroundAreas.SummonersRift:
				baseSpeed = summonersRiftBaseSpeed;
				maxSpeed = summonersRiftEndSpeed;
				speedCurve = summonersRiftSpeedCurve;
				maxRows = summonersRiftRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Freljord:
				baseSpeed = freljordBaseSpeed;
				maxSpeed = freljordEndSpeed;
				speedCurve = freljordSpeedCurve;
				maxRows = freljordRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Piltover:
				baseSpeed = piltoverBaseSpeed;
				maxSpeed = piltoverEndSpeed;
				speedCurve = piltoverSpeedCurve;
				maxRows = piltoverRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Glade:
				baseSpeed = gladeBaseSpeed;
				maxSpeed = gladeEndSpeed;
				speedCurve = gladeSpeedCurve;
				maxRows = gladeRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Zaun:
				baseSpeed = zaunBaseSpeed;
				maxSpeed = zaunEndSpeed;
				speedCurve = zaunSpeedCurve;
				maxRows = zaunRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.BandleCity:
				baseSpeed = bandleCityBaseSpeed;
				maxSpeed = bandleCityEndSpeed;
				speedCurve = bandleCitySpeedCurve;
				maxRows = bandleCityRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Bilgewater:
				baseSpeed = bilgewaterBaseSpeed;
				maxSpeed = bilgewaterEndSpeed;
				speedCurve = bilgewaterSpeedCurve;
				maxRows = bilgewaterRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.TwistedTreeline:
				baseSpeed = twistedTreelineBaseSpeed;
				maxSpeed = twistedTreelineEndSpeed;
				speedCurve = twistedTreelineSpeedCurve;
				maxRows = twistedTreelineRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Void:
				baseSpeed = voidBaseSpeed;
				maxSpeed = voidEndSpeed;
				speedCurve = voidSpeedCurve;
				maxRows = voidRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Shurima:
				baseSpeed = shurimaBaseSpeed;
				maxSpeed = shurimaEndSpeed;
				speedCurve = shurimaSpeedCurve;
				maxRows = shurimaRowsToReachMaxSpeed;
				break;
			case Enums.BackgroundAreas.Noxus:
				baseSpeed = noxusBaseSpeed;
				maxSpeed = noxusEndSpeed;
				speedCurve = noxusSpeedCurve;
				maxRows = noxusRowsToReachMaxSpeed;
				break;
			// Any background without its own case uses the Summoner's Rift tuning.
			default:
				baseSpeed = summonersRiftBaseSpeed;
				maxSpeed = summonersRiftEndSpeed;
				speedCurve = summonersRiftSpeedCurve;
				maxRows = summonersRiftRowsToReachMaxSpeed;
				break;
			}
		}

		// Any boss other than None counts as faced, so the run starts at end speed.
		hasFacedBoss = (BossManager.instance.currentBoss == Enums.BossType.None) ? false : true;

		currentSpeed = (!hasFacedBoss) ? baseSpeed : maxSpeed;
	}

	/// <summary>
	/// Loads Summoner's Rift tuning so SoftUpdate has a curve and divisor before InitSpeed runs.
	/// </summary>
	void OnEnable()
	{
		baseSpeed = summonersRiftBaseSpeed;
		maxSpeed = summonersRiftEndSpeed;
		speedCurve = summonersRiftSpeedCurve;
		maxRows = summonersRiftRowsToReachMaxSpeed;

		shouldUpdate = true;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}

	/// <summary>
	/// Example with base 5, end 10, maxRows 20 and 10 rows cleared: the ratio is 0.5, and if the
	/// curve gives 0.4 the speed is (10 - 5) * 0.4 + 5 = 7.
	/// </summary>
	private void SoftUpdate(GameObject dispatcher)
	{
		if (shouldUpdate)
		{
			float lerpedNumRows = 0;

			if (GameManager.instance.isInfiniteMode)
			{
				lerpedNumRows = (float)LaneManager.instance.numRowsCleared / (float)maxRows;
			}
			else
			{
				if (hasFacedBoss)
				{
					lerpedNumRows = 1;
				}
				else
				{
					lerpedNumRows = (float)LaneManager.instance.numRowsCleared / (float)maxRows;
				}
			}

			float speedMultiplier = speedCurve.Evaluate(lerpedNumRows);

			currentUnalteredSpeed = ((maxSpeed - baseSpeed) * speedMultiplier) + baseSpeed;

			// Only the upper bound is clamped; a negative curve output can drop the speed below
			// base.
			if (currentUnalteredSpeed > maxSpeed)
				currentUnalteredSpeed = maxSpeed;

			currentSpeed = currentUnalteredSpeed;
		}

		if (freezeSpeed)
		{
			currentSpeed = 0;
		}
	}

	/// <summary>
	/// Captures the speed before the setter zeroes storedSpeed, then restores it so ResetSpeed can
	/// bring it back.
	/// </summary>
	public void FreezeSpeed()
	{
		float storer = currentSpeed;
		currentSpeed = 0;

		storedSpeed = storer;

		shouldUpdate = false;
	}

	/// <summary>
	/// If freezeSpeed is still set, the next update zeroes the restored speed again.
	/// </summary>
	public void ResetSpeed()
	{
		currentSpeed = storedSpeed;
		shouldUpdate = true;
	}
}
