/*
 * Fires numTimesToShoot missiles, spaced timeBetweenShots apart, by re-enabling
 * PixFireShotBehavior while the parent's follow behavior is on. It then sets the parent's
 * LuluWhimsyShootingBehavior.ableToPerformShot and disables itself. Both parent components are
 * looked up lazily and cached, so the object needs a parent that carries them.
 */
using UnityEngine;

public class PixShootingBehavior : MonoBehaviour
{
    public int numTimesToShoot;
    public float timeBetweenShots;

    private PixFireShotBehavior shoot;
    private LuluWhimsyShootingBehavior luluShooting;
    private FollowPlayerBehavior follow;

    private int numTimesShot;
    private float currentTime;

    private void Awake()
    {
        shoot = GetComponent<PixFireShotBehavior>();
    }
    
    void OnEnable() {
        if(follow == null) {
            follow = transform.parent.GetComponent<FollowPlayerBehavior>();
        }
        if(luluShooting == null) {
            luluShooting = transform.parent.GetComponent<LuluWhimsyShootingBehavior>();
        }
        numTimesShot = 0;
        currentTime = 0f;
        // The fire behavior is disabled first so that the first enable below actually runs its
        // OnEnable and spawns a shot.
        shoot.enabled = false;
        follow.enabled = true;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
        if(shoot != null) {
            shoot.enabled = false;
        }
        if(follow != null) {
            follow.enabled = false;
        }
    }

    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;
        // The nth shot waits for n times the spacing. With a spacing of 0.5 and 3 shots, shots
        // fire at 0, 0.5 and 1.0 s, and the behavior stops after the third.
        if(currentTime >= timeBetweenShots * numTimesShot) {
            shoot.enabled = true;
            numTimesShot++;
            if(numTimesShot >= numTimesToShoot) {
                luluShooting.ableToPerformShot = true;
                enabled = false;
            }
        }
    }
}
