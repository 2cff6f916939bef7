/*
 * Plays Twitch's defeat. On enable, it clears the being-hit flag, marks the boss defeated and
 * starts blinking for timeToBlinkFor. When that time has passed, it spawns coin plumes at the
 * object and disables itself. Disabling returns the object to its pool and clears the Twitch
 * bundle pools and the coinTrail pool.
 */
using UnityEngine;

public class TwitchBlinkAndDestroyBehavior : MonoBehaviour {
    public float timeToBlinkFor;

    private float currentTotalTime;
    private GameObjectPool pool;

    void Awake() {
        // The pool name is the object name with Unity's "(Clone)" instantiation suffix removed.
        pool = PrefabManager.instance.ObjectPool(gameObject.name.Replace("(Clone)", string.Empty));
    }

    void OnEnable() {
        TwitchBossManager.instance.isBeingHit = false;
        BossManager.instance.DefeatBoss();
        TwitchAnimationController.instance.SetBlinkEnabled(true, timeToBlinkFor);
        currentTotalTime = 0;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
        if (pool != null) {
            pool.Unspawn(this.gameObject);
        }

        // These pool cleanups run on every disable, including one not caused by the timer.
        PrefabManager.instance.ClearPoolsForBundle("Twitch");
        PrefabManager.instance.ObjectPool("coinTrail").DestroyPool();
    }

    void SoftUpdate(GameObject dispatcher) {
        currentTotalTime += Time.deltaTime;

        // Plumes appear at the object's position at the end of the blink.
        if (currentTotalTime >= timeToBlinkFor) {
            BossDefeatEffectManager.instance.MakeCoinPlumes(transform.position);
            enabled = false;
        }
    }
}
