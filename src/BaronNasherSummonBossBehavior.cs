/*
 * Brings another boss on screen for Baron Nasher. If no instance named after the boss type is in
 * the scene, it spawns one from the pool left of the camera and sets it running along the track.
 * It moves the boss, with moveY off, to relativeDestination from this object over timeToAppear.
 * Lulu and Annie also get their companion attached and their animation controllers enabled. The
 * summon action ends on the first soft update, when it asks BaronNasherBossManager for a new
 * action without waiting for arrival; OnBossArrival handles the arrival later.
 */
using System;

using UnityEngine;

using Random = UnityEngine.Random;

public class BaronNasherSummonBossBehavior : MonoBehaviour
{
	public Enums.BossType boss;
	public float timeToAppear;
	public Vector3 relativeDestination;
	Transform myTransform,
			  cameraTransform;
	void Awake()
	{
		myTransform = transform;
		cameraTransform = Camera.main.transform;
	}

	void OnEnable()
	{
		// For Jinx this gives jinxNasher. The name is the pool key, and with Unity's (Clone)
		// suffix for instantiated objects it is also the name searched for, so a boss already
		// present is not spawned twice.
		string bossName = boss.ToString().ToLower() + "Nasher";
		if (GameObject.Find(bossName + "(Clone)") == null) {
			GameObjectPool bossPool = PrefabManager.instance.ObjectPool(bossName);
			GameObject bossObject;
			bossObject = bossPool.Spawn(new Vector3(cameraTransform.position.x - 2f - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd, -0.075f, 0f));
			// Boundary removal stays off while the boss approaches and is turned back on in
			// OnBossArrival.
			bossObject.GetComponent<RemovePastBoundaryBehavior>().enabled = false;
			bossObject.GetComponent<RunAlongTrackBehavior>().enabled = true;
			
			MoveToPositionRelativeToTargetBehavior moveToPosition;
			moveToPosition = bossObject.GetComponent<MoveToPositionRelativeToTargetBehavior>();
			moveToPosition.target = myTransform;
			moveToPosition.relativeDestination = relativeDestination;
			moveToPosition.timeToArriveAtDestination = timeToAppear;
			moveToPosition.OnArrival += OnBossArrival;
			moveToPosition.moveY = false;
			moveToPosition.enabled = true;
			
			if (boss == Enums.BossType.Lulu)
			{
				GameObject pix;
				pix = PrefabManager.instance.ObjectPool("pix").Spawn(Vector3.zero);
				pix.transform.parent = bossObject.transform;
				pix.transform.localPosition = new Vector3(0.15f, 0.2f, -0.01f);
				
				PixAnimationController.instance.enabled = true;
				LuluAnimationController.instance.SetPixInfo();
				LuluAnimationController.instance.enabled = true;
			}
			else if (boss == Enums.BossType.Annie)
			{
				GameObject tibbers;
				tibbers = PrefabManager.instance.ObjectPool("tibbers").Spawn(Vector3.zero);
				tibbers.transform.parent = bossObject.transform;
				tibbers.transform.localPosition = new Vector3(0.1561325f, 0.1126422f, 0.03f);
				
				AnnieAnimationController.instance.enabled = true;
				TibbersAnimationController.instance.enabled = true;
			}
		}
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void SoftUpdate(GameObject e)
	{
		BaronNasherBossManager.instance.SetNewAction();
		enabled = false;
	}
	
	void OnBossArrival(GameObject l_boss)
	{
		// Unsubscribing here means each summon's handler runs only once.
		l_boss.GetComponent<MoveToPositionRelativeToTargetBehavior>().OnArrival -= OnBossArrival;
		l_boss.GetComponent<BossAttackManager>().enabled = true;
		l_boss.GetComponent<RemovePastBoundaryBehavior>().enabled = true;
		// Boss types without a case keep string.Empty.
		string sound = string.Empty;
		switch (boss)
		{
		case Enums.BossType.Jinx:
			sound = Constants.instance.JINX_TITLE_CARD_ENTRANCE;
			break;
		case Enums.BossType.Lissandra:
			sound = Constants.instance.LISSANDRA_FREEZE_SOUND;
			break;
		case Enums.BossType.Lulu:
			sound = Constants.instance.LULU_TITLE_CARD_ENTRANCE_SOUND;
			break;
		case Enums.BossType.Annie:
			sound = Constants.instance.ANNIE_THIS_IS_FUN_SOUND;
			break;
		case Enums.BossType.Gangplank:
			sound = Constants.instance.GANGPLANK_TITLE_CARD_SOUND;
			break;
		case Enums.BossType.Veigar:
			sound = Constants.instance.VEIGAR_INTRO_SOUND;
			break;
		case Enums.BossType.Twitch:
			sound = Constants.instance.TWITCH_INTRO_SOUND;
			break;
		case Enums.BossType.Katarina:
			sound = Constants.instance.KATARINA_INTRO_SOUND;
			break;
		}
		BPRSoundManager.instance.PlaySound(sound, 0.5f);
	}
}
