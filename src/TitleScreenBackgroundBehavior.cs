/*
 * Scrolls two looping title-screen layers, grass and clouds, each made of three strips that move
 * one slot left per cycle. Awake records each strip's starting x, adds a fourth slot to the left,
 * and points each strip's TweenPosition one slot left of where it stands. SetGrass and SetClouds
 * each advance all three strips of one layer by one slot and replay their tweens. The strip that
 * has left the screen on the left is sent back to the rightmost slot. Both methods are public, so
 * another caller drives cycles after the first.
 */
using UnityEngine;


public class TitleScreenBackgroundBehavior : MonoBehaviour {
	/// <summary>
	/// The three grass strips, found by child name in Awake.
	/// </summary>
	private Transform grass1;
	private Transform grass2;
	private Transform grass3;
	
	/// <summary>
	/// Tweens whose from/to x values always hold one of the four grass slot positions below.
	/// SetGrass relies on that to tell which slot a strip reached.
	/// </summary>
	private TweenPosition grass1Tween;
	private TweenPosition grass2Tween;
	private TweenPosition grass3Tween;
	
	/// <summary>
	/// Slot x positions: 1–3 are the strips' starting x, and 0 is the off-screen slot derived in
	/// Awake.
	/// </summary>
	private float grass0Position;
	private float grass1Position;
	private float grass2Position;
	private float grass3Position;

	/// <summary>
	/// Cloud strips, tweens and slots mirror the grass fields exactly.
	/// </summary>
	private Transform clouds1;
	private Transform clouds2;
	private Transform clouds3;
	
	private TweenPosition clouds1Tween;
	private TweenPosition clouds2Tween;
	private TweenPosition clouds3Tween;
	
	private float clouds0Position;
	private float clouds1Position;
	private float clouds2Position;
	private float clouds3Position;

	/// <summary>
	/// Must run before any SetGrass or SetClouds call, because those read the slot positions and
	/// tweens resolved here.
	/// </summary>
	void Awake () {
		Transform myTransform = transform;

		grass1 = myTransform.Find("grass 1");
		grass2 = myTransform.Find("grass 2");
		grass3 = myTransform.Find("grass 3");

		grass1Tween = grass1.GetComponent<TweenPosition>();
		grass2Tween = grass2.GetComponent<TweenPosition>();
		grass3Tween = grass3.GetComponent<TweenPosition>();

		// Slot 0 sits one strip spacing left of slot 1. For example, with strips at x = -800, 800
		// and 2400, the four slots are -2400, -800, 800 and 2400. The tweens move pieces 1→0, 2→1
		// and 3→2.
		grass0Position = 2f * grass1.localPosition.x - grass2.localPosition.x;
		grass1Position = grass1.localPosition.x;
		grass2Position = grass2.localPosition.x;
		grass3Position = grass3.localPosition.x;

		// Initial tweens move each strip one slot left: 1→0, 2→1, 3→2. y and z are kept from the
		// strip's current position.
		grass1Tween.from = new Vector3(grass1Position, grass1.localPosition.y, grass1.localPosition.z);
		grass1Tween.to = new Vector3(grass0Position, grass1.localPosition.y, grass1.localPosition.z);
		grass2Tween.from = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
		grass2Tween.to = new Vector3(grass1Position, grass2.localPosition.y, grass2.localPosition.z);
		grass3Tween.from = new Vector3(grass3Position, grass3.localPosition.y, grass3.localPosition.z);
		grass3Tween.to = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
		
		clouds1 = myTransform.Find("clouds 1");
		clouds2 = myTransform.Find("clouds 2");
		clouds3 = myTransform.Find("clouds 3");

		clouds1Tween = clouds1.GetComponent<TweenPosition>();
		clouds2Tween = clouds2.GetComponent<TweenPosition>();
		clouds3Tween = clouds3.GetComponent<TweenPosition>();

		// Same derivation as grass: slot 0 is one cloud spacing left of slot 1.
		clouds0Position = 2f * clouds1.localPosition.x - clouds2.localPosition.x;
		clouds1Position = clouds1.localPosition.x;
		clouds2Position = clouds2.localPosition.x;
		clouds3Position = clouds3.localPosition.x;

		clouds1Tween.from = new Vector3(clouds1Position, clouds1.localPosition.y, clouds1.localPosition.z);
		clouds1Tween.to = new Vector3(clouds0Position, clouds1.localPosition.y, clouds1.localPosition.z);
		clouds2Tween.from = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
		clouds2Tween.to = new Vector3(clouds1Position, clouds2.localPosition.y, clouds2.localPosition.z);
		clouds3Tween.from = new Vector3(clouds3Position, clouds3.localPosition.y, clouds3.localPosition.z);
		clouds3Tween.to = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);

		// Calling these at once advances every strip past the initial setup. The first cycle
		// played is grass 1 moving 3→2, grass 2 moving 1→0 and grass 3 moving 2→1, and the same
		// for clouds.
		SetGrass();
		SetClouds();
	}

	/// <summary>
	/// For each strip, the tween's current to x shows where it ended. Ended at slot 0 (off the
	/// left): restart at slot 3 and move to 2. Ended at 1: move 1→0. Ended at 2: move 2→1. Anything
	/// else falls back to 3→2. Over three calls a strip runs 3→2, 2→1, 1→0 and then wraps. Exact
	/// float equality works because to.x is only ever assigned from the stored slot fields.
	/// </summary>
	public void SetGrass () {
		if (grass1Tween.to.x == grass0Position) {
			grass1Tween.from = new Vector3(grass3Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass2Position, grass1.localPosition.y, grass1.localPosition.z);
		} else if (grass1Tween.to.x == grass1Position) {
			grass1Tween.from = new Vector3(grass1Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass0Position, grass1.localPosition.y, grass1.localPosition.z);
		} else if (grass1Tween.to.x == grass2Position) {
			grass1Tween.from = new Vector3(grass2Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass1Position, grass1.localPosition.y, grass1.localPosition.z);
		} else {
			grass1Tween.from = new Vector3(grass3Position, grass1.localPosition.y, grass1.localPosition.z);
			grass1Tween.to = new Vector3(grass2Position, grass1.localPosition.y, grass1.localPosition.z);
		}
		// Restarts from the new from value, so a wrapped strip jumps to slot 3 before moving. The
		// tween has to be replayed after its from/to change.
		grass1Tween.ResetToBeginning();
		grass1Tween.PlayForward();

		// Same slot rotation as grass 1, applied to grass 2.
		if (grass2Tween.to.x == grass0Position) {
			grass2Tween.from = new Vector3(grass3Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
		} else if (grass2Tween.to.x == grass1Position) {
			grass2Tween.from = new Vector3(grass1Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass0Position, grass2.localPosition.y, grass2.localPosition.z);
		} else if (grass2Tween.to.x == grass2Position) {
			grass2Tween.from = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass1Position, grass2.localPosition.y, grass2.localPosition.z);
		} else {
			grass2Tween.from = new Vector3(grass3Position, grass2.localPosition.y, grass2.localPosition.z);
			grass2Tween.to = new Vector3(grass2Position, grass2.localPosition.y, grass2.localPosition.z);
		}
		grass2Tween.ResetToBeginning();
		grass2Tween.PlayForward();

		// Same slot rotation, applied to grass 3.
		if (grass3Tween.to.x == grass0Position) {
			grass3Tween.from = new Vector3(grass3Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
		} else if (grass3Tween.to.x == grass1Position) {
			grass3Tween.from = new Vector3(grass1Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass0Position, grass3.localPosition.y, grass3.localPosition.z);
		} else if (grass3Tween.to.x == grass2Position) {
			grass3Tween.from = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass1Position, grass3.localPosition.y, grass3.localPosition.z);
		} else {
			grass3Tween.from = new Vector3(grass3Position, grass3.localPosition.y, grass3.localPosition.z);
			grass3Tween.to = new Vector3(grass2Position, grass3.localPosition.y, grass3.localPosition.z);
		}
		grass3Tween.ResetToBeginning();
		grass3Tween.PlayForward();
	}
	
	/// <summary>
	/// Cloud counterpart of SetGrass, with identical slot rotation and wrap-around per cloud strip.
	/// </summary>
	public void SetClouds () {
		if (clouds1Tween.to.x == clouds0Position) {
			clouds1Tween.from = new Vector3(clouds3Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds2Position, clouds1.localPosition.y, clouds1.localPosition.z);
		} else if (clouds1Tween.to.x == clouds1Position) {
			clouds1Tween.from = new Vector3(clouds1Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds0Position, clouds1.localPosition.y, clouds1.localPosition.z);
		} else if (clouds1Tween.to.x == clouds2Position) {
			clouds1Tween.from = new Vector3(clouds2Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds1Position, clouds1.localPosition.y, clouds1.localPosition.z);
		} else {
			clouds1Tween.from = new Vector3(clouds3Position, clouds1.localPosition.y, clouds1.localPosition.z);
			clouds1Tween.to = new Vector3(clouds2Position, clouds1.localPosition.y, clouds1.localPosition.z);
		}
		clouds1Tween.ResetToBeginning();
		clouds1Tween.PlayForward();
		
		if (clouds2Tween.to.x == clouds0Position) {
			clouds2Tween.from = new Vector3(clouds3Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
		} else if (clouds2Tween.to.x == clouds1Position) {
			clouds2Tween.from = new Vector3(clouds1Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds0Position, clouds2.localPosition.y, clouds2.localPosition.z);
		} else if (clouds2Tween.to.x == clouds2Position) {
			clouds2Tween.from = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds1Position, clouds2.localPosition.y, clouds2.localPosition.z);
		} else {
			clouds2Tween.from = new Vector3(clouds3Position, clouds2.localPosition.y, clouds2.localPosition.z);
			clouds2Tween.to = new Vector3(clouds2Position, clouds2.localPosition.y, clouds2.localPosition.z);
		}
		clouds2Tween.ResetToBeginning();
		clouds2Tween.PlayForward();
		
		if (clouds3Tween.to.x == clouds0Position) {
			clouds3Tween.from = new Vector3(clouds3Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);
		} else if (clouds3Tween.to.x == clouds1Position) {
			clouds3Tween.from = new Vector3(clouds1Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds0Position, clouds3.localPosition.y, clouds3.localPosition.z);
		} else if (clouds3Tween.to.x == clouds2Position) {
			clouds3Tween.from = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds1Position, clouds3.localPosition.y, clouds3.localPosition.z);
		} else {
			clouds3Tween.from = new Vector3(clouds3Position, clouds3.localPosition.y, clouds3.localPosition.z);
			clouds3Tween.to = new Vector3(clouds2Position, clouds3.localPosition.y, clouds3.localPosition.z);
		}
		clouds3Tween.ResetToBeginning();
		clouds3Tween.PlayForward();
	}
}
