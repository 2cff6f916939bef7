/*
 * Bobs the object up and down each soft update. In global mode it copies a shared offset from
 * GlobalOscillatingMovementBehavior on top of the current lane's y. In the other modes it plays
 * movementCurve over timeToExecuteCurve, scales the result by yAmountToOscillate, and adds it to
 * the lane's y or, with useLocal, to a local base height. Global mode and lane-based mode read
 * currentLane from a MoveToLaneBehavior on the same object.
 */
using UnityEngine;

public class OscillatingMovementBehavior : MonoBehaviour
{
	public bool ignoreTimeScale;

	public bool useGlobal;

	public bool useLocal;

	public AnimationCurve movementCurve;

	public float timeToExecuteCurve;

	public float yAmountToOscillate;

	public bool moveDuringSoftPause;

	private Transform myTransform;

	private MoveToLaneBehavior move;

	private float currentTime;

	private float lastLocalOffset;

	private void Awake()
	{
		myTransform = base.transform;
		move = GetComponent<MoveToLaneBehavior>();
	}

	private void OnEnable()
	{
		currentTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
		if (moveDuringSoftPause)
		{
			SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
		}
	}

	private void SoftUpdate(GameObject dispatcher)
	{
		if (useGlobal)
		{
			float y = LaneManager.instance.lanes[move.currentLane].transform.position.y;
			myTransform.position = new Vector3(myTransform.position.x, y + GlobalOscillatingMovementBehavior.instance.positionToMoveTo, myTransform.position.z);
		}
		else
		{
			// While the lane mover is travelling, the bob is held off and the curve restarts from
			// 0 afterwards.
			if (!(move == null) && move.isCurrentlyMoving)
			{
				currentTime = 0f;
				return;
			}
			// ignoreTimeScale divides by timeScale so the curve runs in real time. The 0.0001
			// floor avoids dividing by zero at timeScale 0. For example, deltaTime 0.01 at
			// timeScale 0.5 adds 0.02.
			currentTime += Time.deltaTime / ((!ignoreTimeScale) ? 1f : Mathf.Max(Time.timeScale, 0.0001f));
			// Local mode removes the offset it applied last frame, so it bobs around a fixed base.
			float value = (!useLocal) ? LaneManager.instance.lanes[move.currentLane].transform.position.y : (myTransform.localPosition.y - lastLocalOffset);
			// For example, currentTime 0.5 with timeToExecuteCurve 2 gives f = 0.25. A curve value
			// of 0.4 with yAmountToOscillate 0.2 then puts newY 0.08 above the base.
			float f = currentTime / timeToExecuteCurve;
			float curveValue = movementCurve.Evaluate(f);
			float newY = value + curveValue * yAmountToOscillate;
			if (!useLocal)
			{
				myTransform.position = new Vector3(myTransform.position.x, newY, myTransform.position.z);
			}
			else
			{
				myTransform.localPosition = new Vector3(myTransform.localPosition.x, newY, myTransform.localPosition.z);
				// The applied offset is stored so the next frame can subtract it and recover the
				// base.
				lastLocalOffset = curveValue * yAmountToOscillate;
			}
			if (currentTime >= timeToExecuteCurve)
			{
				// The curve loops; any time past the end of the curve is dropped rather than
				// carried over.
				currentTime = 0f;
			}
		}
	}
}
