using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sets each poro's speed relative to the track so it holds, gains or loses ground on the player
/// according to its type.
/// </summary>
public class RunAwayFromPlayerBehavior : MonoBehaviour {		//used to handle the poros' main concept, running away from the player

	public bool matchPlayer;
	private bool _matchCamera;
	public bool matchCamera {
		set {
			_matchCamera = value;
			if(_matchCamera) {
				// The offset is captured when matching is turned on, so the poro keeps its current
				// screen position.
				cameraOffset = myTransform.position.x - Camera.main.transform.position.x;
			}
		}
		get {
			return _matchCamera;
		}
	}
	private Enums.PoroSpeed _speedType;
	public Enums.PoroSpeed speedType {
		private set {
			_speedType = value;
		}
		get {
			return _speedType;
		}
	}
	public float speed;
	private float cameraOffset;
	public float time;
	private float surplusXOffset;

	public bool shouldRemoveOffScreenRight;
	private bool setRunOffScreenSpeed;

	private GuardianAngelBehavior revival;		//this is used to check if the revival has started
	public bool canBeBumped;				//used to determine if the poro can still be hit

	public bool shouldRunOffScreen;			//this is used by tutorials and other parts of the game flow to take poros off screen to make room for something else, but for a variable amount of time

	private bool _isComingBackFromRevive;

	private Transform myTransform;
	private LocalTimeScale localTimeScale;		//set to 0 when the poro starts running off screen
	
	private Transform cameraTransform;

	private PoroSnaxBehavior snax;
	private MagePoroBehavior mage;
	private RemovePastBoundaryBehavior remove;

	private float baseSpeed;
	private float aspectRatioAmountToAdd;
	
	public bool isRunningOffScreen {
		get {
			return GameManager.instance.isSummoningBoss ||
				BossManager.instance.bossIsBeingHit ||
					HealthManager.instance.lives <= 0 ||
						!BossDefeatEffectManager.instance.hasStartedNewLevel ||
							ControlsManager.forcedLane >= 1 && ControlsManager.forcedLane <= 5 || shouldRunOffScreen;
		}
	}

	public bool isComingBackFromRevive {
		get {
			return _isComingBackFromRevive;
		}
		set {
			bool oldValue = _isComingBackFromRevive;
			_isComingBackFromRevive = value;
			// Clearing the flag on one poro spreads to every poro in its lane; the recursion stops
			// because each already-false poro no longer meets the true-to-false condition.
			if(oldValue && !value) {		//when the value changes from true to false, all poros in the lane stop coming back from the revive
				int lane = GetComponent<MoveToLaneBehavior>() != null ? GetComponent<MoveToLaneBehavior>().currentLane : GetComponent<FallToLaneBehavior>().currentLane;
				List<GameObject> lanePoros = LaneManager.instance.spawns[lane].laneContents;
				
				for(int j = 0; j < lanePoros.Count; j++) {
					if(lanePoros[j].name.Contains("poro(Clone)")) {
						lanePoros[j].GetComponent<RunAwayFromPlayerBehavior>().isComingBackFromRevive = false;
					}
				}
			}
		}
	}

	//setting poro type at run time sets the poro's move speed type, which can then be used in other scripts
	public void SetType(Enums.SpecialPoroType value, bool reset = false) {		//this can also be used to reset, i.e. when a poro's gravity changes and the poro needs to be put back in its lane
		switch(value) {
		case Enums.SpecialPoroType.White:
		case Enums.SpecialPoroType.WhiteGraffiti:
		case Enums.SpecialPoroType.WhiteMinion:
			speedType = Enums.PoroSpeed.Fast;
			break;
		case Enums.SpecialPoroType.Tan:
		case Enums.SpecialPoroType.TanGraffiti:
		case Enums.SpecialPoroType.TanMinion:
			speedType = Enums.PoroSpeed.Medium;
			break;
		case Enums.SpecialPoroType.Brown:
		case Enums.SpecialPoroType.BrownGraffiti:
		case Enums.SpecialPoroType.BrownMinion:
			speedType = Enums.PoroSpeed.Slow;
			break;
		case Enums.SpecialPoroType.Static:
			speedType = Enums.PoroSpeed.Static;
			break;
		case Enums.SpecialPoroType.Armor:
			speedType = Enums.PoroSpeed.Armor;
			break;
		case Enums.SpecialPoroType.Mage:
			speedType = Enums.PoroSpeed.Mage;
			break;
		case Enums.SpecialPoroType.Fire:
			speedType = Enums.PoroSpeed.Fire;
			break;
		case Enums.SpecialPoroType.Ghost:
			speedType = Enums.PoroSpeed.Ghost;
			break;
		case Enums.SpecialPoroType.Pirate:
			speedType = Enums.PoroSpeed.Pirate;
			break;
		case Enums.SpecialPoroType.WarMage:
			speedType = Enums.PoroSpeed.WarMage;
			break;
		case Enums.SpecialPoroType.Trap:
			speedType = Enums.PoroSpeed.Trap;
			break;
		case Enums.SpecialPoroType.Fat:
			speedType = Enums.PoroSpeed.Fat;
			break;
		case Enums.SpecialPoroType.Poison:
			speedType = Enums.PoroSpeed.Poison;
			break;
		case Enums.SpecialPoroType.MinionInAPoroSuit:
			speedType = Enums.PoroSpeed.MinionInPoroSuit;
			break;
		}
		
		// Reset is skipped once the squeeze has started, but the speed type and time still update.
		if(GetComponent<PoroCollisionBehavior>() != null && GetComponent<PoroCollisionBehavior>().hasStartedSqueeze == false) {		//won't reset the poro if it has started the squeeze sequence
			if(reset) {
				int lane = GetComponent<MoveToLaneBehavior>().currentLane;
				(LaneManager.instance.spawns[lane].poroSpawn as PoroSpawn).ResetPoro(gameObject, value, speedType, lane, 0);
			}
		}
		
		SetTimeBasedOnType();
	}

	void Awake() {
		myTransform = transform;
		localTimeScale = myTransform.FindUppermostParent().GetComponent<LocalTimeScale> ();
	
		cameraTransform = Camera.main.transform;
		speed = 0.0f;
		revival = ChampionManager.instance.player.GetComponent<GuardianAngelBehavior> ();
		snax = GetComponent<PoroSnaxBehavior> ();
		mage = GetComponent<MagePoroBehavior> ();
		remove = GetComponent<RemovePastBoundaryBehavior> ();
	}

	void OnEnable() {
		// Zero time is a signal that makes the first update look up the time for the speed type.
		time = 0.0f;
		canBeBumped = true;
		shouldRunOffScreen = false;
		setRunOffScreenSpeed = false;

		baseSpeed = SpeedManager.instance.summonersRiftBaseSpeed;
		aspectRatioAmountToAdd = GameScreenCameraAspectRatioBehavior.instance.distanceToAdd;

		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
	}
	
	void OnDisable() {
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
		time = 0.0f;
	}
	
	private void SoftUpdate(GameObject dispatcher) {
		if (matchCamera) {
			myTransform.position = new Vector3(cameraTransform.position.x + cameraOffset, myTransform.position.y, myTransform.position.z);
			canBeBumped = true;
		}
		else {
			float currentSpeed = SpeedManager.instance.currentSpeed;
			if(time == 0.0f) {
				SetTimeBasedOnType();
			}
			
			if(isRunningOffScreen) {		//runs quickly after a boss summon begins or when the game over animation is about to start
				// The run-off speed is applied once per run-off; Static poros never run off this
				// way.
				if(setRunOffScreenSpeed == false && speedType != Enums.PoroSpeed.Static) {
					speed = Constants.instance.GAME_OVER_SPEED + currentSpeed;
					setRunOffScreenSpeed = true;
					matchPlayer = false;		
					canBeBumped = false;
					if(localTimeScale != null) {
						// Zeroing the local time scale freezes other scaled motion while the poro
						// runs off.
						localTimeScale.factor = 0.0f;
					}
					else {
						Debug.Log ("localTimeScale was null! " + myTransform.name, myTransform);
					}
				}
				
				if(mage != null) {
					mage.EndSelf();
				}
				PrefabManager.instance.ObjectPool("magePoroBeam").UnspawnAll();
			}
			else if(revival.isReviving) {		//runs like normal while poros are offscreen, then quickly when on screen
				// While reviving poros move at track speed off screen, then the game-over speed is
				// added once any poro is visible.
				speed = currentSpeed + (revival.allPorosOffScreen ? 0.0f : Constants.instance.GAME_OVER_SPEED);
				canBeBumped = true;
				isComingBackFromRevive = true;
			}
			else {
				// A negative time turns the subtraction below into an addition, so the poro always
				// moves at least as fast as the track.
				float timeToUse = (snax != null && snax.enabled) ? -Constants.instance.SLOW_TIME_ON_SCREEN : time;	//the snax poro is designed to always appear to move at slow speeds so this ensures that; also, the negative time ensures that the snax poro will not move backward when its gravity is changed through the snack
				if(isComingBackFromRevive) {
					if(myTransform.position.x >= cameraTransform.position.x + 1.6f + aspectRatioAmountToAdd) {
						timeToUse = Constants.instance.STATIC_TIME_ON_SCREEN;
					}
					else {
						isComingBackFromRevive = false;
					}
				}
				// With current speed 6, base speed 3 and time 2, speed is 6 - 1.5 x 2 = 3.
				speed = currentSpeed - ((matchPlayer) ? 0.0f : (3.0f / timeToUse) * (currentSpeed / baseSpeed));
				setRunOffScreenSpeed = false;
				canBeBumped = true;
			}
			
			myTransform.Translate(speed * Time.deltaTime, 0.0f, 0.0f);

			// Only the run-off branch leaves canBeBumped false.
			if(canBeBumped == false) {		//means the poro is running off screen; it is removed once it passes the right edge
				if(myTransform.position.x >= cameraTransform.position.x + 1.55f + aspectRatioAmountToAdd) {
					// Removal through the run-off path costs no life and spawns no new row.
					remove.RemoveObject(false, false, false);
				}
			}
		}
	}

	private void SetTimeBasedOnType() {
		switch(speedType) {
		case Enums.PoroSpeed.Static:
			time = Constants.instance.STATIC_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Slow:
			time = Constants.instance.SLOW_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Medium:
			time = Constants.instance.MEDIUM_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Fast:
			time = Constants.instance.FAST_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Armor:
			time = Constants.instance.ARMORED_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Mage:
			time = Constants.instance.MAGE_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Fire:
			time = Constants.instance.FIRE_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Ghost:
			time = Constants.instance.GHOST_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Pirate:
			time = Constants.instance.PIRATE_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.WarMage:
			time = Constants.instance.WAR_MAGE_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Trap:
			time = Constants.instance.TRAP_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Fat:
			time = Constants.instance.FAT_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.Poison:
			time = Constants.instance.POISON_TIME_ON_SCREEN;
			break;
		case Enums.PoroSpeed.MinionInPoroSuit:
			time = Constants.instance.MINION_IN_PORO_SUIT_TIME_ON_SCREEN;
			break;
		}
	}
	
}
