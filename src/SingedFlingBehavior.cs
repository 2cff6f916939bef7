using UnityEngine;

/// <summary>
/// The fling action: Singed picks up a poro, a reticle marks where it will land, and the poro is
/// flung over the player (SingedChargeFlingBehavior, SingedFireFlingBehavior). Each flung poro
/// that is caught or lost starts the next one, numPorosToFling in all.
/// </summary>
public class SingedFlingBehavior : MonoBehaviour
{
	public int numPorosToFling;

	[HideInInspector]
	public GameObject reticle;

	private Transform myTransform;
	private Transform frontArmTransform;
	private Transform cameraTransform;
	private SingedChargeFlingBehavior charge;
	private GameObjectPool poroPool;
	private GameObjectPool reticlePool;
	private float poroLandX;

	private int numPorosFlung;

	void Awake()
	{
		myTransform = transform;
		frontArmTransform = myTransform.FindChildRecursive("front arm");
		cameraTransform = Camera.main.transform;
		charge = GetComponent<SingedChargeFlingBehavior>();
		poroPool = PrefabManager.instance.ObjectPool("poro");
		reticlePool = PrefabManager.instance.ObjectPool("reticle");
		// A flung poro lands this far from the camera (PoroFlungMovementBehavior).
		poroLandX = poroPool.GetPrefab().GetComponent<PoroFlungMovementBehavior>().relativeLandXPos;
	}

	void OnEnable()
	{
		numPorosFlung = 0;
		PickUpPoro();
	}

	void OnDisable()
	{
		if(reticle != null)
		{
			reticlePool.Unspawn(reticle);
			reticle = null;
		}
	}

	private void PickUpPoro()
	{
		int lane = LaneManager.instance.ClosestLaneIndexToObject(myTransform);
		GameObject poro = poroPool.Spawn(frontArmTransform.position);
		(LaneManager.instance.spawns[lane].poroSpawn as PoroSpawn).ResetPoro(poro, Enums.SpecialPoroType.White, Enums.PoroSpeed.Normal, lane, 0, false);
		// SingedAnimationController finds the poro under the front arm when the pick-up ends.
		poro.transform.parent = frontArmTransform;

		SingedAnimationController.instance.PlayFlingPickUpAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_FLING_GRAB_PORO_SOUND);

		charge.enabled = true;
	}

	/// <summary>
	/// Marks where the poro will land; the mark keeps its place on screen.
	/// </summary>
	public void MakeReticle()
	{
		reticle = reticlePool.Spawn(new Vector3(cameraTransform.position.x + poroLandX, myTransform.position.y, myTransform.position.z));
		reticle.transform.parent = cameraTransform;
	}

	/// <summary>
	/// Called when the flung poro is caught or leaves the screen.
	/// </summary>
	public void StartNewSequence()
	{
		// The flung poro keeps its listeners when it is pooled, so a later catch of the same poro
		// must not restart a finished fling.
		if(enabled)
		{
			reticlePool.Unspawn(reticle);
			reticle = null;
			numPorosFlung++;
			if(numPorosFlung < numPorosToFling)
			{
				PickUpPoro();
			}
			else
			{
				SingedBossManager.instance.SetNewAction();
				enabled = false;
			}
		}
	}
}
