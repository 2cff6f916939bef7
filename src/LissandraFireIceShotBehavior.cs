/*
 * Fires one ice shot on enable and immediately disables itself. OnDisable then sets
 * ableToPerformShot, so LissandraShootingBehavior can start its next tracking round. The shot and
 * its trailing particles spawn only when the charge behavior is already off, as it is when
 * charging hands over.
 */
using UnityEngine;

public class LissandraFireIceShotBehavior : MonoBehaviour {
    private Transform myTransform;
    private Transform playerTransform;
    private GameObjectPool iceShotPool;
    private GameObjectPool iceShotParticlesPool;

    private LissandraChargeIceShotBehavior charge;
    private LissandraShootingBehavior shooting;

    private float currentTime;

    /***************************************/
    #region Initialization Methods

    void Awake() {
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        iceShotPool = PrefabManager.instance.ObjectPool("iceShot");
        iceShotParticlesPool = PrefabManager.instance.ObjectPool("iceShotParticles");

        charge = GetComponent<LissandraChargeIceShotBehavior>();
        shooting = GetComponent<LissandraShootingBehavior>();
    }

    void OnEnable() {
        if(!charge.enabled) {
            GameObject iceShot = iceShotPool.Spawn(myTransform.position, Quaternion.identity, new Vector3(), null);

            // Offsets the shot 0.7 toward the player's side (leftward when Lissandra is at or
            // right of the player), 0.34 up, and -1 in z.
            iceShot.transform.Translate(0.7f * (myTransform.position.x >= playerTransform.position.x ? -1 : 1), 0.34f, -1f);

            MissileMovementBehavior movement = iceShot.GetComponent<MissileMovementBehavior>();
            movement.enabled = false;
            // Speed is forced negative only when Lissandra is left of the player; otherwise the
            // prefab's sign is kept.
            if(myTransform.position.x < playerTransform.position.x) {
                movement.speed = -Mathf.Abs(movement.speed);
            }
            movement.enabled = true;

            GameObject particles = iceShotParticlesPool.Spawn(iceShot.transform.position, Quaternion.identity, new Vector3(), null);
            particles.transform.Translate(-0.25f, 0, 0);
            FollowTargetScript follow = particles.GetComponent<FollowTargetScript>();
            follow.target = iceShot.transform;
            follow.enabled = true;
            particles.GetComponent<ParticleSystem>().enableEmission = true;
            // The particles follow the shot, and their delayed self-destruction is switched off.
            particles.GetComponent<DestroyAfterDelayBehavior>().enabled = false;
        }

        LissandraAnimationController.instance.PlayFiringAnimation();

        enabled = false;
    }

    void OnDisable() {
        shooting.ableToPerformShot = true;
    }

    #endregion
}
