/*
 * Animates a vomit sprite. It plays a start clip, then on completion detaches, follows the camera
 * and moves along x and y curves while dropping random drip pieces into its lane. Once it passes 2
 * units right of the camera, drips and glitter stop. It waits one glitter particle lifetime and
 * then disables itself, and OnDisable returns it to its pool.
 */
using UnityEngine;

public class PoroVomitAnimationBehavior : MonoBehaviour
{
	public float timeToGoOffScreen;
	public AnimationCurve xPositionCurve;
	public AnimationCurve yPositionCurve;
	public int currentLane;
	public float minTimeBetweenDrips;
	public float maxTimeBetweenDrips;
	Transform myTransform;
	tk2dSprite sprite;
	tk2dSpriteAnimator animator;
	GameObjectPool vomitPool;
	FollowTargetScript follow;
	bool shouldMove = false;
	float currentTime = 0f;
	float originalXRelativeToCamera;
	float originalYRelativeToCamera;
	Transform cameraTransform;
	Transform dripPoint;
	float nextDripTime = 0f;
	bool shouldMakeDrips = false;
	GameObjectPool dripPool;
	ParticleSystem glitter;
	/// <summary>
	/// 0 means the end time has not been computed yet; it is set once, when the sprite first passes
	/// the disable line.
	/// </summary>
	float endTime = 0f;

	void Awake()
	{
		myTransform = transform;
		sprite = myTransform.GetComponent<tk2dSprite>();
		animator = myTransform.GetComponent<tk2dSpriteAnimator>();
		vomitPool = PrefabManager.instance.ObjectPool("poroVomit");
		follow = GetComponent<FollowTargetScript>();
		follow.target = CameraManager.instance.cameraTarget;
		cameraTransform = Camera.main.transform;
		dripPoint = myTransform.FindChild("drip point");
		dripPool = PrefabManager.instance.ObjectPool("poroVomitDrip");
		glitter = myTransform.FindChild("glitter").GetComponent<ParticleSystem>();
	}

	void OnEnable()
	{
		shouldMove = false;
		currentTime = 0f;
		sprite.scale = new Vector3(1f, 1f, 1f);
		animator.Play("vomit_start");
		animator.AnimationCompleted += OnAnimationComplete;
		follow.enabled = false;
		nextDripTime = 0f;
		shouldMakeDrips = false;
		glitter.enableEmission = true;
		endTime = 0f;
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
	}

	void OnAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		animator.Play("vomit_loop");
		animator.AnimationCompleted -= OnAnimationComplete;
		myTransform.parent = null;
		follow.enabled = true;
		shouldMove = true;
		currentTime = 0f;
		// x is stored relative to the camera so the path moves with it; y is kept as an absolute
		// world value.
		originalXRelativeToCamera = myTransform.position.x - cameraTransform.position.x;
		originalYRelativeToCamera = myTransform.position.y;
		nextDripTime = UnityEngine.Random.Range(minTimeBetweenDrips, maxTimeBetweenDrips);
		shouldMakeDrips = true;
	}

	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
		vomitPool.Unspawn(gameObject);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		if (shouldMove)
		{
			currentTime += Time.deltaTime;
			//drips
			if (shouldMakeDrips && currentTime >= nextDripTime)
			{
				// Adding to the previous drip time keeps each gap random between
				// minTimeBetweenDrips and maxTimeBetweenDrips.
				nextDripTime += UnityEngine.Random.Range(minTimeBetweenDrips, maxTimeBetweenDrips);
				GameObject drip = dripPool.Spawn(dripPoint.position);
				MoveToLaneBehavior lane = drip.GetComponent<MoveToLaneBehavior>();
				lane.currentLane = currentLane;
				lane.enabled = true;
				// The integer Random.Range excludes its upper bound, so sprites 1 through 7 are
				// picked.
				drip.GetComponent<tk2dSprite>().SetSprite("poro-vomit-bit-" + UnityEngine.Random.Range(1, 8));
			}
			//position
			float currentPercent = currentTime / timeToGoOffScreen;
			float xStart = originalXRelativeToCamera + cameraTransform.position.x + 0.15f;
			float xEnd = xStart + 3f;
			float xPercent = xPositionCurve.Evaluate(currentPercent);
			// For example, an x curve value of 0.5 puts the sprite 1.5 units past xStart. The y
			// curve value is an offset added to the start height.
			float xLerp = (xEnd - xStart) * xPercent + xStart;
			float yStart = originalYRelativeToCamera;
			float yPercent = yPositionCurve.Evaluate(currentPercent);
			float yLerp = yStart + yPercent;
			myTransform.position = new Vector3(xLerp, yLerp, myTransform.position.z);
			//check to disable
			if (xLerp > cameraTransform.position.x + 2f)
			{
				shouldMakeDrips = false;
				if (endTime == 0f)
				{
					// Emission stops now, and the object stays alive until the last emitted
					// particles can expire.
					endTime = currentTime + glitter.startLifetime;
					glitter.enableEmission = false;
				}
				if (currentTime >= endTime)
				{
					enabled = false;
				}
			}
		}
	}
}
