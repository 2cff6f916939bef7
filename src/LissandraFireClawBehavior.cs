/*
 * Shows a claw warning in the player's lane. After timeToFireAfterWarning it spawns the ice claw
 * from Lissandra's position along that lane and removes the warning. Lissandra's side and the lane
 * are captured once on enable and reused when firing, so the claw runs along the lane the warning
 * marked even if the player has moved. It disables itself after firing, so each enable fires once.
 */
using UnityEngine;

public class LissandraFireClawBehavior : MonoBehaviour {
    public float timeToFireAfterWarning;

    private Transform myTransform;
    private GameObjectPool warningPool;
    private GameObjectPool clawPool;
    private Transform player;

    private float currentTime;
    private int lane;
    private GameObject warning;

    private bool lissandraOnLeft;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        myTransform = transform;
        warningPool = PrefabManager.instance.ObjectPool("iceClawWarning");
        clawPool = PrefabManager.instance.ObjectPool("iceClawNew");
        player = ChampionManager.instance.playerTransform;
    }

    void OnEnable() {
        lissandraOnLeft = myTransform.position.x < ChampionManager.instance.playerTransform.position.x;
        
        // A negative lane index means no lane was found, and both spawn positions then fall back
        // to Lissandra's own height.
        lane = LaneManager.instance.ClosestLaneIndexToObject(player, 0, false);
        
        Vector3 spawnPosition = new Vector3(player.position.x + (lissandraOnLeft ? -0.5f : 0.3f), lane >= 0 ? LaneManager.instance.lanes[lane].transform.position.y : myTransform.position.y, 0.0001f);
        
        warning = warningPool.Spawn(spawnPosition, Quaternion.identity, new Vector3(), null);
        // A negative x scale mirrors the warning sprite when Lissandra is left of the player.
        warning.GetComponent<tk2dSprite>().scale = new Vector3(lissandraOnLeft ? -1 : 1, 1, 1);

        FollowTargetScript follow = warning.GetComponent<FollowTargetScript>();
        // The warning follows the camera target instead of staying at its spawn point.
        follow.target = CameraManager.instance.cameraTarget;
        follow.enabled = true;

        warning.GetComponent<tk2dSpriteAnimator>().Play("claw_warning_flash");

        currentTime = 0;
        LissandraAnimationController.instance.PlayChargingAnimation();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    #endregion

    /****************************************/
    #region Loop

    void SoftUpdate(GameObject e) {
        currentTime += Time.deltaTime;

        if(currentTime >= timeToFireAfterWarning) {
            Vector3 position = new Vector3(myTransform.position.x + 0.25f * (lissandraOnLeft ? 1 : -1), lane >= 0 ? LaneManager.instance.lanes[lane].transform.position.y : myTransform.position.y, myTransform.position.z);

            GameObject claw = clawPool.Spawn(position, Quaternion.identity, new Vector3(), null);
            
            // Only claws whose name contains "New" get their animation, hit box and movement
            // reset.
            if(claw.name.Contains("New")) {
                claw.transform.FindChild("claw").GetComponent<tk2dSpriteAnimator>().Play("claw_idle");
                claw.transform.FindChild("playerHitBox").GetComponent<IceClawCollisionBehavior>().enabled = false;
                
                MissileMovementBehavior movement = claw.GetComponent<MissileMovementBehavior>();
                movement.enabled = false;
                // The speed's sign is set by side, negative when Lissandra is on the left.
                // Toggling the component off and on reruns its OnDisable and OnEnable with the new
                // speed.
                movement.speed = Mathf.Abs(movement.speed) * (lissandraOnLeft ? -1 : 1);
                movement.enabled = true;
                
                BPRSoundManager.instance.PlaySound(Constants.instance.ICE_CLAW_MOVEMENT_SOUND);
            }
            
            warningPool.Unspawn(warning);

            LissandraAnimationController.instance.PlaySummoningAnimation();

            enabled = false;
        }
    }

    #endregion
}
