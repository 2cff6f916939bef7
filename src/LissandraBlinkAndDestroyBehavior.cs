/*
 * Runs the boss-defeat wrap-up once, from OnEnable. It clears the hit flag, marks the boss
 * defeated, re-enables powerups and restores the game time scale. It then pans the camera to 0.9
 * ahead of the player over 1.5 seconds and spawns coin plumes. Finally it disables itself, so
 * OnDisable returns this object to its pool and clears the Lissandra pools.
 */
using System;
using UnityEngine;

public class LissandraBlinkAndDestroyBehavior : MonoBehaviour {
    public float timeToBlinkFor;
    public float timeBetweenStates;
    public float timeToShiftPerspectiveBack;

    private GameObjectPool pool;

    private MoveToPositionRelativeToTargetBehavior relativeMovement;
    private PlayerMovementBehavior playerMovement;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        // Pool names match the prefab name, so the "(Clone)" suffix Unity adds to instantiated
        // copies is stripped.
        pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));

        GameObject player = ChampionManager.instance.player;

        relativeMovement = Camera.main.GetComponent<MoveToPositionRelativeToTargetBehavior>();
        relativeMovement.target = player.transform;
        playerMovement = player.GetComponent<PlayerMovementBehavior>();
    }

    void OnEnable() {
        LissandraBossManager.instance.isBeingHit = false;
        BossManager.instance.DefeatBoss();

        PowerupManager.instance.enabled = true;

        Time.timeScale = GameManager.instance.gameTimeScale;

        relativeMovement.relativeDestination = new Vector3(0.9f, 0, 0);
        relativeMovement.timeToArriveAtDestination = 1.5f;
        // UnfreezeGround unsubscribes itself, so the ground unfreezes once per defeat and later
        // arrivals do not call it again.
        relativeMovement.OnArrival += UnfreezeGround;
        relativeMovement.enabled = true;

        BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);

        enabled = false;
    }

    void OnDisable() {
        if(pool != null) {
            pool.Unspawn(gameObject);
        }

        PrefabManager.instance.ClearPoolsForBundle("Lissandra");
        PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
    }

    private void UnfreezeGround(GameObject e) {
        relativeMovement.OnArrival -= UnfreezeGround;

        playerMovement.groundIsFrozen = false;
    }

    #endregion
}
