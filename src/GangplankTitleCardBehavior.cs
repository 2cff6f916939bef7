/*
 * Plays a title card on soft-pause updates built from a rotating card object with a waving flag.
 * After timeToDelayEntrance the card is activated, its rotation tween plays and the flag animation
 * starts. MakeFlash then marks the middle and fades in a name sprite on the flourish, and
 * timeBeforeFlavor later the localized subtitle slides in. After the hold, the rotation plays in
 * reverse, the name fades the other way and the subtitle slides off. SoftUpdate then disables the
 * component, after which StartFight can hide the flourish, enable the boss manager and deactivate
 * the card.
 */
using UnityEngine;

public class GangplankTitleCardBehavior : MonoBehaviour
{
	//
	//DESIGN VARIABLES
	//
	public float flavorOffScreenX1;
	public float flavorOffScreenX2;
	public float timeToDelayEntrance;
	public float timeToArriveOnScreen;
	public float flavorTimeToArriveOnScreen;
	public float timeToStayInMiddle;
	public float timeToLeaveMiddle;
	//
	//PRIVATE VARIABLES
	//
	private GameObject card;
	private TweenRotation cardTween;
	private tk2dSpriteAnimator flagAnimator;
	
	private Transform flavor;
	private TweenPosition flavorTween;
	private UILabel flavorText;
	private float flavorCenterX;
	private float flavorY;
	private float flavorZ;
	private float flavorScale;
	
	private Transform flourish;
	private tk2dSprite flourishSprite;
	private MeshRenderer flourishMesh;
	private FadeInOrOutSpriteBehavior flourishFade;
	private tk2dSpriteAnimator flourishAnimation;
	
	private PunchEffectBackgroundFlashBehavior flash;
	
	private float currentTime;
	private float timeBeforeFlavor;
	private bool hasStartedTweens;
	private bool hasArrivedInMiddle;
	private bool hasFinishedAnimation;
	private bool hasStartedFlavorTween;
	
	void Awake()
	{
		Transform myTransform = transform;
		
		card = myTransform.Find("gangplankCard").gameObject;
		cardTween = card.GetComponent<TweenRotation>();
		Transform flagTransform = card.transform.Find("flag");
		flagAnimator = flagTransform.GetComponent<tk2dSpriteAnimator>();
		
		flavor = myTransform.Find("flavor");
		flavorTween = flavor.GetComponent<TweenPosition>();
		flavorText = flavor.GetComponent<UILabel>();
		
		flourish = myTransform.Find("flourish");
		flourishSprite = flourish.GetComponent<tk2dSprite>();
		flourishMesh = flourish.GetComponent<MeshRenderer>();
		flourishFade = flourish.GetComponent<FadeInOrOutSpriteBehavior>();
		flourishAnimation = flourish.GetComponent<tk2dSpriteAnimator>();
		
		flash = myTransform.FindChild("flash").GetComponent<PunchEffectBackgroundFlashBehavior>();
		
		flavorCenterX = 0;
		flavorY = flavor.localPosition.y;
		flavorZ = flavor.localPosition.z;
		
		// Stays hidden until the entrance phase activates it, and StartFight deactivates it again.
		card.SetActive(false);
	}
	
	void OnEnable()
	{
		flavor.localPosition = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
		flourishMesh.enabled = false;
		flourishFade.enabled = false;
		flourishSprite.color = new Color(1, 1, 1, 1);
		flourishAnimation.Stop();
		
		flavorText.text = Localization.Get("gangplanktitlecard sub-name");
		
		timeBeforeFlavor = 0.5f;
		flavorCenterX = 0f;
		// The y is converted from a fixed world value on each enable, so repeated enables give the
		// same pixel y.
		flavorY = PixelPerfect.ToPixels(-0.275f, Camera.main);
		flavorZ = -0.75f;
		flavorScale = 0.7f;
		flavorText.transform.localScale = new Vector3 (2.0f * flavorScale, 2.0f * flavorScale, 1.0f);
		
		currentTime = 0f;
		hasStartedTweens = false;
		hasArrivedInMiddle = false;
		hasStartedFlavorTween = false;
		
		//make sure we register our events
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		//make sure we un-register our events
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	//
	//EVENT HANDLERS
	//
	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		if (!hasStartedTweens)
		{
			if (currentTime >= timeToDelayEntrance)
			{
				currentTime = 0f;
				
				hasStartedTweens = true;
				
				card.SetActive(true);
				// Only the duration is set here, so the rotation tween's from and to values come
				// from the component as it is configured.
				cardTween.duration = timeToArriveOnScreen;
				cardTween.ResetToBeginning();
				cardTween.PlayForward();
				flagAnimator.Play("gangplank_flag_wave");
				
				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1);
			}
			
			return;
		}
		
		// Waits for MakeFlash, since nothing else sets hasArrivedInMiddle.
		if (!hasArrivedInMiddle)
		{
			return;
		}
		
		if (!hasStartedFlavorTween)
		{
			if (currentTime >= timeBeforeFlavor)
			{
				currentTime = 0f;
				
				hasStartedFlavorTween = true;
				
				flavorTween.from = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
				flavorTween.to = new Vector3(flavorCenterX, flavorY, flavorZ);
				flavorTween.duration = flavorTimeToArriveOnScreen;
				flavorTween.ResetToBeginning();
				flavorTween.PlayForward();
				
				BPRSoundManager.instance.PlaySound(Constants.instance.GANGPLANK_TITLE_CARD_SOUND, 0.5f);
			}
			
			return;
		}
		
		// Hold time counted from the subtitle start, for example 0.5 + 1 = 1.5 s; there is no
		// flourish term here.
		float wait = flavorTimeToArriveOnScreen + timeToStayInMiddle;
		
		if (currentTime >= wait)
		{
			cardTween.duration = timeToLeaveMiddle;
			// PlayReverse runs the entry rotation backward, now over timeToLeaveMiddle, turning
			// the card back toward its starting rotation.
			cardTween.PlayReverse();
			
			// The name sprite shown by MakeFlash fades here with playInReverse false, the opposite
			// setting from the fade MakeFlash starts.
			flourishFade.playInReverse = false;
			flourishFade.enabled = true;
			
			flavorTween.from = new Vector3(flavorCenterX, flavorY, flavorZ);
			flavorTween.to = new Vector3(flavorOffScreenX2, flavorY, flavorZ);
			flavorTween.duration = timeToLeaveMiddle;
			flavorTween.ResetToBeginning();
			flavorTween.PlayForward();

			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1);
						
			// Disabling unregisters SoftUpdate through OnDisable and lets StartFight proceed.
			enabled = false;
		}
	}
	
	/// <summary>
	/// Acts only while the card is running; zeroing currentTime makes timeBeforeFlavor count from
	/// this call.
	/// </summary>
	public void MakeFlash()
	{
		if (enabled)
		{
			flash.enabled = true;
			
			currentTime = 0f;
			hasArrivedInMiddle = true;
			
			float amt = 0.025f;
			CameraManager.instance.ShakeCameras(0f, false,true,false,0.0f, amt, 0f, 0.2f, amt, false, false, false);
			
			BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND, 1);
			
			flourishMesh.enabled = true;
			flourishSprite.SetSprite("gangplank-titlecard-name");
			
			flourishFade.playInReverse = true;
			flourishFade.enabled = true;
		}
	}
	
	/// <summary>
	/// Does nothing until SoftUpdate has disabled the component at exit. A manager that is already
	/// enabled is simply set enabled again, with no SetNewAction call.
	/// </summary>
	public void StartFight()
	{
		if (!enabled)
		{
			flourishMesh.enabled = false;
			
			BossAttackManager manager = BossManager.instance.currentManager;
			if (manager != null)
			{
				GameManager.instance.isSummoningBoss = false;
				manager.enabled = true;
			}
			
			card.SetActive(false);
		}
	}
}
