/*
 * Tracks hits on Singed's shield. Enabling it turns its collider on, refills the hit count and
 * tells the insanity potion on its grandparent to start counting down. Breaking the shield
 * disables the collider and plays the louder shatter sound.
 */
using UnityEngine;

public class SingedShieldCollisionBehavior : MonoBehaviour
{
	public int numHitsToDestroy;
	public int numHitsLeft;
	
	private BoxCollider box;
	private SingedInsanityPotionBehavior insanityPotion;
	
	private ParticleSystem particles;
	
	void Awake()
	{
		box = GetComponent<BoxCollider>();
		
		insanityPotion = transform.parent.parent.GetComponent<SingedInsanityPotionBehavior>();
		
		particles = transform.Find("particles").GetComponent<ParticleSystem>();
	}
	
	void OnEnable()
	{
		box.enabled = true;
		numHitsLeft = numHitsToDestroy;
		
		insanityPotion.isReadyToCountdown = true;
	}
	
	public void OnShieldHit()
	{
		// Each hit removes 1, or 2 when the base champion is Thresh, clamped to
		// 0..numHitsToDestroy. With 3 hits to destroy, Thresh goes 3, 1, 0.
		numHitsLeft = Mathf.Clamp(
			numHitsLeft - (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Thresh ? 1 : 2),
			0,
			numHitsToDestroy);
		
		// The break emits 80 particles; an ordinary hit emits 20.
		particles.Emit(numHitsLeft <= 0 ? 80 : 20);
		SingedAnimationController.instance.UpdateShield();
		
		// Play sound
		string crackClip = Constants.instance.SINGED_SHIELD_CRACK_SOUND;
		float volume = 0.275f;
		if (numHitsLeft <= 0)
		{
			box.enabled = false;
			
			crackClip = Constants.instance.SINGED_SHIELD_SHATTER_SOUND;
			volume = 0.5f;
		}
		
		BPRSoundManager.instance.PlaySound(crackClip, volume);
	}
}
