/*
 * Removes spawned objects once they fall behind the left edge of the camera view, and tidies up
 * the game state they were part of. Awake must run first: it caches the object to remove, its name
 * with "(Clone)" stripped, and the pool for that name. SoftUpdate is registered with the
 * soft-pause dispatcher while the component is enabled. It compares the object's x position to a
 * threshold and calls RemoveObject. RemoveObject cleans up poro state, updates the lane's
 * contents, records a lost statistic, and then either unspawns or destroys the object before
 * raising OnRemoval.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemovePastBoundaryBehavior : MonoBehaviour {

	public delegate void EventHandler();
	/// <summary>
	/// Subscribers run after the object has been unspawned or destroyed. The event is then cleared,
	/// so a handler fires at most once and has to be added again for the next spawn.
	/// </summary>
	public event EventHandler OnRemoval;

	public bool removeUppermostParent;							//this is to allow the removal functionality to be used on objects that have parents

	private Transform myTransform;
	private Transform cameraTransform;
	private string baseName;
	private Transform baseTransform;
	private GameObjectPool pool;

	/// <summary>
	/// X size of the poro prefab's BoxCollider, read once in Awake. It pushes the removal threshold
	/// further left.
	/// </summary>
	private float poroWidth;

	private GameObject objectToRemove;

	void Awake() {
		myTransform = transform;
		cameraTransform = Camera.main.transform;
		
		poroWidth = PrefabManager.instance.ObjectPool("poro").GetPrefab ().GetComponent<BoxCollider> ().size.x;

		// removeUppermostParent is read only here, so changing it after Awake does not change
		// which object gets removed.
		objectToRemove = removeUppermostParent ? myTransform.FindUppermostParent().gameObject : gameObject;//if the object has parent objects, this is the topmost one
		// For example, "poro(Clone)" becomes "poro". This same name picks the pool, the poro-only
		// cleanup and the per-name margins.
		baseName = objectToRemove.name.Replace ("(Clone)", string.Empty);
		baseTransform = objectToRemove.transform;
		// When pool is null, RemoveObject uses Destroy instead of Unspawn.
		pool = PrefabManager.instance.ObjectPool(baseName);
	}
	
	void OnEnable() {
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		// Example: camera x 10, poro width 0.5 and distanceToAdd 0.2 give 10 - 1.5 - 0.5 - 0.2 =
		// 7.8. An iceShot is then removed only below 7.05.
		float removalPoint = cameraTransform.position.x - 1.5f - poroWidth - GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;
		// Contains matches a name fragment, while the later checks need the exact name. Only the
		// first matching branch applies.
		if(baseName.Contains ("iceShot")) {
			removalPoint -= 0.75f;
		}
		else if(baseName.Contains ("eventHorizon")) {
			removalPoint -= 0.25f;
		}
		else if(baseName == "whimsyShot") {
			removalPoint -= 0.25f;
		}
		else if(baseName == "hole" && BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Shurima) {
			removalPoint -= 0.25f;
		}
		else if(baseName == "underConstructionSign") {
			removalPoint -= 0.75f;
		}
		
		// Nothing is removed while a boss is being hit. Life loss is skipped while the tutorial
		// component is enabled.
		if(myTransform.position.x < removalPoint && !BossManager.instance.bossIsBeingHit) {
			RemoveObject(true, !TutorialSequenceBehavior.instance.enabled, true);
		}
	}

	//also used by poros that aren't on screen to remove them
	public void RemoveObject(bool playNewNashorSound, bool loseLife = true, bool spawnNewObjects = true) {
		// loseLife matters only for a poro that has not been pulled. spawnNewObjects decides
		// whether an emptied lane gets a new row.
		if(baseName == "poro") {
			PoroCollisionBehavior poisonPoro = GetComponent<PoroCollisionBehavior> ();
			if(poisonPoro.hasBeenPulled == false) {
				if(loseLife) {
					// The death position is stored before LoseLife runs.
					ChampionManager.instance.player.GetComponent<GuardianAngelBehavior>().deathPosition = objectToRemove.transform.position;
					HealthManager.instance.LoseLife(playNewNashorSound, false);
					
					Vector3 difference = ChampionManager.instance.playerTransform.position - Camera.main.transform.position;
					
					// Spawned at the player's offset from the camera, raised by 0.2.
					GameObject lostLife = PrefabManager.instance.ObjectPool("lifeLostIndicator").Spawn(new Vector3(difference.x, difference.y + 0.2f, 0.0f), Quaternion.identity);
					ExtraLifeMovementBehavior lostLifeMovement = lostLife.GetComponent<ExtraLifeMovementBehavior> ();
					lostLifeMovement.enabled = false;
					lostLifeMovement.enabled = true;		//makes sure it restarts values that need to be restarted
				}
			}

			// A poro is expected to carry MagePoroBehavior, PoisonPoroBehavior and
			// FatPoroSpeedBehavior, plus a child named "barrier".
			MagePoroBehavior magePoro = objectToRemove.GetComponent<MagePoroBehavior>();
			magePoro.EndSelf();
			
			BarrieredPoroBehavior barrelPoro = baseTransform.FindChild("barrier").GetComponent<BarrieredPoroBehavior> ();
			barrelPoro.ActivateSelf(false);
			
			PoisonPoroBehavior poisonCloudPoro = objectToRemove.GetComponent<PoisonPoroBehavior>();
			if(poisonCloudPoro.poisonCloud != null) {
				poisonCloudPoro.isOn = false;
				poisonCloudPoro.enabled = false;
			}
			
			FatPoroSpeedBehavior fatPorosSpeed = baseTransform.GetComponent<FatPoroSpeedBehavior>();
			fatPorosSpeed.enabled = false;

			// The minion is detached before it goes back to its own pool, so it is not returned
			// along with the poro.
			Transform minion = baseTransform.FindChildRecursive("minion(Clone)");
			if(minion != null) {
				minion.parent = null;
				PrefabManager.instance.ObjectPool("minion").Unspawn(minion.gameObject);
			}
			
			baseTransform.parent = null;	//so that when it reparents to the lane, minion poros aren't lost forever
		}

		// This tests this component's own object name, not baseName.
		if(name.Contains("iceClaw")) {
			BPRSoundManager.instance.StopSound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND, 0.0f);
		}

		if(objectToRemove.GetComponent<MoveToLaneBehavior>() != null) {
			SpawnManager spawnManager = LaneManager.instance.spawns[objectToRemove.GetComponent<MoveToLaneBehavior>().currentLane];
			
			if(spawnManager.laneContents.Contains(objectToRemove)) {
				spawnManager.laneContents.Remove(objectToRemove);
				// A new row is spawned only when this removal leaves the lane empty.
				if(spawnManager.laneContents.Count <= 0) {
					if(spawnNewObjects) {
						spawnManager.SpawnNewRow(false, false, false);
					}
				}
			}
		}
		
		// SetLostStat reads components on objectToRemove, so it has to run before Unspawn or
		// Destroy.
		SetLostStat ();

		if(pool != null) {
			pool.Unspawn(objectToRemove);
		}
		else {
			Destroy(objectToRemove);
		}
		if (OnRemoval != null) {
			OnRemoval();
		}
		OnRemoval = null;
	}
	
	private void SetLostStat() {	//call this method right before unspawn or destroy
		IAmPoroBehavior poro = objectToRemove.GetComponent<IAmPoroBehavior>();
		if(poro != null) {
			string statName = string.Empty;
			// Minion variants count toward their base colour. Types with no case here, such as
			// Static, leave statName empty and record nothing.
			switch(poro.poroType) {
			case Enums.SpecialPoroType.White:
			case Enums.SpecialPoroType.WhiteMinion:
				statName = StatisticsManager.numWhitePorosLostKey;
				break;
			case Enums.SpecialPoroType.Tan:
			case Enums.SpecialPoroType.TanMinion:
				statName = StatisticsManager.numTanPorosLostKey;
				break;
			case Enums.SpecialPoroType.Brown:
			case Enums.SpecialPoroType.BrownMinion:
				statName = StatisticsManager.numBrownPorosLostKey;
				break;
			case Enums.SpecialPoroType.WhiteGraffiti:
				statName = StatisticsManager.numWhiteGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.TanGraffiti:
				statName = StatisticsManager.numTanGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.BrownGraffiti:
				statName = StatisticsManager.numBrownGraffitiPorosLostKey;
				break;
			case Enums.SpecialPoroType.Armor:
				statName = StatisticsManager.numArmoredPorosLostKey;
				break;
			case Enums.SpecialPoroType.Mage:
				statName = StatisticsManager.numMagePorosLostKey;
				break;
			case Enums.SpecialPoroType.Fire:
				statName = StatisticsManager.numFirePorosLostKey;
				break;
			case Enums.SpecialPoroType.Ghost:
				statName = StatisticsManager.numGhostPorosLostKey;
				break;
			case Enums.SpecialPoroType.Pirate:
				statName = StatisticsManager.numPiratePorosLostKey;
				break;
			case Enums.SpecialPoroType.WarMage:
				statName = StatisticsManager.numWarMagePorosLostKey;
				break;
			case Enums.SpecialPoroType.Trap:
				statName = StatisticsManager.numTrapPorosLostKey;
				break;
			case Enums.SpecialPoroType.Fat:
				statName = StatisticsManager.numFatPorosLostKey;
				break;
			case Enums.SpecialPoroType.Poison:
				statName = StatisticsManager.numPoisonPorosLostKey;
				break;
			case Enums.SpecialPoroType.Angel:
				statName = StatisticsManager.numAngelPorosLostKey;
				break;
			}
			if (!string.IsNullOrEmpty (statName)) {
				StatisticsManager.IncrementStatistic (statName, false);
			}
		}
		else {
			// This checks this object, but the queued event carries objectToRemove.
			PowerupBumpBehavior powerup = GetComponent<PowerupBumpBehavior>();
			if(powerup != null) {
				EventManager.instance.QueueEvent(new PowerupLostEvent(objectToRemove));
			}
		}
	}
}
