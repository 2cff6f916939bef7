/*
 * Counts down a charge delay while the charge animation and sound play, then switches itself off
 * and turns on the fire behavior on the same object. The countdown runs in the soft-pause
 * SoftUpdate handler, which is registered only while this component is enabled.
 */
using UnityEngine;

public class VeigarChargePrimordialBurstBehavior : MonoBehaviour
{
	public float timeToCharge;

	private float timeSpentCharging;
	private VeigarFirePrimordialBurstBehavior shot;
	
	void Awake ()
	{
		shot = GetComponent<VeigarFirePrimordialBurstBehavior>();
	}
	
	void OnEnable()
	{
		// Reset on every enable, so each charge waits the full timeToCharge from the moment it
		// starts.
		timeSpentCharging = timeToCharge;
		VeigarAnimationController.instance.PlayChargePrimordialBurstAnimation();
		BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_PRIMORDIAL_BURST_SOUND, 0.75f);
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}

	void SoftUpdate(GameObject dispatcher)
	{
		timeSpentCharging -= Time.deltaTime;
		if (timeSpentCharging <= 0)
		{
			enabled = false;
			shot.enabled = true;
		}
	}
}
