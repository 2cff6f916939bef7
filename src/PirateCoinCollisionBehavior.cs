using UnityEngine;

/// <summary>
/// A coin that can be grabbed; once it reaches a minion, it awards gold and unspawns.
/// </summary>
public class PirateCoinCollisionBehavior : GrabbableCollisionBehavior {
	public bool hasStartedSqueeze, hasBeenPulled;
	private Transform myTransform;
	private GameObjectPool pool;
	private bool hasCollided, hasActivated, hasFinishedActivation;
	private float currentTime;
	private ShadowBehavior shadow;

    private Transform textEffectPanel;
    private Camera mainCamera;
    private Transform cameraTransform;
	
	void Awake() {
		myTransform = transform;
		pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
		shadow = GetComponent<ShadowBehavior>();

		hasStartedSqueeze = false;
		hasBeenPulled = false;
		hasCollided = false;
		hasActivated = false;

        textEffectPanel = GameObject.Find("Text Effect Panel").transform;
        mainCamera = Camera.main;
        cameraTransform = mainCamera.transform;
	}
	
	/// <summary>
	/// The first stay only marks the coin active; gold is paid on a later frame once the coin's x
	/// passes the check.
	/// </summary>
	void OnTriggerStay(Collider trig) {
		if(trig.name.Contains("poro hit box")) {
			if(!hasActivated) {
				if(!hasCollided) {
					hasCollided = true;
					
					//activate powerup
					ActivatePowerup();
				}
			}
			else {
				//if the coin is fully inside the minion, add the gold and remove the coin
                if(myTransform.position.x <= trig.transform.position.x + trig.GetComponent<BoxCollider>().size.x) {
					DestroySelf();
				}
			}
		}
	}
	
	//Prepare self to be thrown
	public override void PrepSqueeze(Transform grab) {
		if(!hasStartedSqueeze) {
			hasStartedSqueeze = true;
			
			shadow.followParent = false;
			shadow.followBlitz = true;
			myTransform.parent = grab;
			myTransform.localPosition = new Vector3(0, 0, 0.01f);
		}
	}
	
	public override void SqueezeSelf() {
		//nothing for coin
	}
	
	//stuff minion into the mech
	public override void PullSelf(bool fromPowerup = false) {
		hasBeenPulled = true;
	}
	
	private void DestroySelf() {
        //move it to not the child of the thresh anymore (we dont want it to be destroyed when it's reset)
        myTransform.parent = null;

        //add the immediate gold
        CurrencyManager.instance.currentGold += Constants.instance.PIRATE_COIN_GOLD;
        //spawn text
        Transform bonusText = PrefabManager.instance.ObjectPool("plusGoldNGUI").Spawn(Vector3.zero, Quaternion.identity).transform;
        bonusText.parent = textEffectPanel;

        // Converts world offsets from the camera into UI pixels on the text panel, 0.5 right and
        // 0.15 above the player.
        bonusText.localPosition = new Vector3(PixelPerfect.ToPixels((ChampionManager.instance.playerTransform.position.x + 0.5f) - cameraTransform.position.x, mainCamera), 
                                                PixelPerfect.ToPixels(ChampionManager.instance.playerTransform.position.y + 0.15f, mainCamera), 
                                                0);

        BonusTextEffectBehavior bonus = bonusText.GetComponent<BonusTextEffectBehavior>();
        //restart the enabled state to force it to go back to initial position
        bonus.enabled = false;
        bonus.enabled = true;
        UILabel label = bonusText.Find("text").GetComponent<UILabel>();
        label.text = string.Format("+{0}{1}", NumberFormatTool.FormattedNumber(Constants.instance.PIRATE_COIN_GOLD), Localization.Get("gold"));

        //spawn the magnet
        GameObject magnetObject = PrefabManager.instance.ObjectPool("poroGrabCoin").Spawn(new Vector3(ChampionManager.instance.playerTransform.position.x + 0.25f, ChampionManager.instance.playerTransform.position.y, myTransform.position.z) - CameraManager.instance.main.transform.position, Quaternion.identity);
        PoroGrabCoinMagnetManagerBehavior magnet = magnetObject.GetComponent<PoroGrabCoinMagnetManagerBehavior>();
        // Three magnet coins fly to the gold anchor, 0.04 seconds apart.
        magnet.numCoins = 3;
        magnet.timeBetweenStaggers = 0.04f;
        magnet.magnetPoint = CameraManager.instance.goldMagnetAnchor;
        magnet.enabled = true;

        //unlock pirate skin
        EventManager.instance.QueueEvent(new PirateGoldCollectedEvent(GetComponent<PirateGoldIDBehavior>().pirateID));
		
        //remove self
        if(pool != null) {
            pool.Unspawn(gameObject);
        }
        else {
            Destroy(gameObject);
        }
        // Fields are still reset after the unspawn; the pool reuses this same instance.
        PlayerAnimationController.instance.doorState = 3;
		
		//don't have to worry about other stuff because we will reset whenever we spawn
		hasStartedSqueeze = false;
		hasBeenPulled = false;

        //play sound
        BPRSoundManager.instance.PlaySound(Constants.instance.PIRATE_GOLD_PICKUP_SOUND, 0.25f);
	}
	
	//ACTIVATE
	private void ActivatePowerup() {
		hasActivated = true;
	}
}
