/*
 * Moves an object vertically onto one of the lanes held by LaneManager and raises OnArrival when
 * it lands there. A move starts when currentLane differs from the last lane reached, or when
 * forceMovement is set. The first move after enabling snaps straight into place; later moves run
 * at a speed fixed at the start of the move. While moving, any AdjustZPositionBasedOnYPosition on
 * the object is switched off, and bosses wait until their jump animation is playing before they
 * move. Disabling the component drops all OnArrival subscribers, so listeners must subscribe again
 * after each enable.
 */
using UnityEngine;

public class MoveToLaneBehavior : MonoBehaviour
{
	public delegate void EventHandler(GameObject e);

	public int currentLane;

	public float timeToArriveAtDestinationLane;

	public bool isPlayer;

	public bool isObstacle;

	public bool isBoss;

	public bool isCurrentlyMoving;

	public bool forceMovement;

	public bool overrideInitialPlacement;

	public float offset;

	public bool overrideJump;

	public bool overrideZ;

	public bool overrideAdjustZ;

	private bool isInitialPlacement;

	private Transform myTransform;

	private int lastLane;

	private GameObject[] lanes;

	private float speed;

	private float laneDistance;

	private AdjustZPositionBasedOnYPosition adjustZ;

	private float currentTime;

	private BossAnimationController bossAnimation;

	public event EventHandler OnArrival;

	private void Awake()
	{
		myTransform = base.transform;
		lastLane = -1;
		adjustZ = GetComponent<AdjustZPositionBasedOnYPosition>();
	}

	private void OnEnable()
	{
		// With lastLane at -1 and isInitialPlacement true, the first soft update after enabling
		// sees a lane change and snaps to currentLane instead of animating there.
		lastLane = -1;
		isInitialPlacement = true;
		isCurrentlyMoving = false;
		if (isBoss)
		{
			bossAnimation = GetComponent<BossAnimationController>();
		}
		else
		{
			bossAnimation = null;
		}
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		lastLane = -1;
		isCurrentlyMoving = false;
		ClearEventListener();
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (lanes == null)
		{
			// The lanes are fetched on the first update. laneDistance is the y gap from lane 1
			// down to lane 2 and serves as the per-lane step below.
			lanes = LaneManager.instance.lanes;
			laneDistance = lanes[1].transform.position.y - lanes[2].transform.position.y;
		}
		if (currentLane == lastLane && !forceMovement)
		{
			return;
		}
		if (isInitialPlacement && !overrideInitialPlacement)
		{
			// The snap adds offset and takes the lane's z, unless overrideZ keeps the current z.
			myTransform.position = new Vector3(myTransform.position.x, lanes[currentLane].transform.position.y + offset, overrideZ ? myTransform.position.z : lanes[currentLane].transform.position.z);
			lastLane = currentLane;
			isInitialPlacement = false;
			forceMovement = false;
			if (this.OnArrival != null)
			{
				this.OnArrival(base.gameObject);
			}
			return;
		}
		if (adjustZ != null && !overrideAdjustZ)
		{
			adjustZ.enabled = false;
		}
		// This runs on every frame before the move starts, so the jump animation is requested
		// until the boss starts moving.
		if (isBoss && !isCurrentlyMoving && bossAnimation != null && !overrideJump)
		{
			bossAnimation.PlayJumpingAnimation();
		}
		// A boss stays put until bossAnimation reports that it is jumping. overrideJump skips both
		// the animation and this wait.
		if (!isCurrentlyMoving && isBoss && (!bossAnimation.isJumping && !overrideJump))
		{
			return;
		}
		if (!isCurrentlyMoving)
		{
			float moveDistance = 0f;
			// If the object sits exactly at the y of lastLane (1 or more), the distance is lanes
			// crossed times laneDistance; for example, lane 1 to lane 3 with laneDistance 0.5
			// gives 1.0. Otherwise it is the raw y gap to the target lane, which leaves out
			// offset. A nonzero offset therefore always lands in the second branch.
			if (lastLane >= 1 && myTransform.position.y == lanes[lastLane].transform.position.y)
			{
				moveDistance = Mathf.Abs(currentLane - lastLane) * laneDistance;
			}
			else
			{
				moveDistance = Mathf.Abs(lanes[currentLane].transform.position.y - myTransform.position.y);
			}
			// Speed is distance over the wanted time: 1.0 over 0.25 s gives 4 units per second. A
			// time of zero or less uses a flat 100 per second.
			speed = ((!(timeToArriveAtDestinationLane > 0f)) ? 100f : (moveDistance / timeToArriveAtDestinationLane));
			currentTime = 0f;
		}
		isCurrentlyMoving = true;
		myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myTransform.position.x, lanes[currentLane].transform.position.y + offset, myTransform.position.z), speed * Time.deltaTime);
		currentTime += Time.deltaTime;
		// Once the allotted time has passed, the object is snapped onto the lane, so a small
		// remainder of distance cannot stall arrival.
		if (currentTime >= timeToArriveAtDestinationLane)
		{
			myTransform.position = new Vector3(myTransform.position.x, lanes[currentLane].transform.position.y + offset, myTransform.position.z);
		}
		// Arrival needs an exact y match. adjustZ is turned back on here even when overrideAdjustZ
		// kept it from being turned off.
		if (!(myTransform.position.y != lanes[currentLane].transform.position.y + offset))
		{
			lastLane = currentLane;
			isCurrentlyMoving = false;
			forceMovement = false;
			if (adjustZ != null)
			{
				adjustZ.enabled = true;
			}
			if (this.OnArrival != null)
			{
				this.OnArrival(base.gameObject);
			}
		}
	}

	public void ClearEventListener()
	{
		this.OnArrival = null;
	}
}
