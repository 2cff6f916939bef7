/*
 * Plays a boss intro title card on soft-pause updates. Two sprite pieces slide in, MakeFlash marks
 * their arrival, a localized subtitle slides in, an optional flourish clip plays, and then the
 * card exits. OnEnable picks sprites, clips, subtitle placement and timings from
 * BossManager.instance.currentBoss and resets the phase flags. SoftUpdate advances the phases with
 * currentTime, which is zeroed at each phase change. When an exit clip completes,
 * OnEndAnimationComplete calls StartFight, and StartFight acts only after SoftUpdate has disabled
 * the component.
 */
using UnityEngine;

public class BossTitleCardBehavior : MonoBehaviour
{
	//
	//DESIGN VARIABLES
	//
	public Vector3 piece1OffScreenPosition1;
	/// <summary>
	/// Each piece slides from OffScreenPosition1 to CenterPosition on entry, and from
	/// CenterPosition to OffScreenPosition2 when the boss does not animate out.
	/// </summary>
	public Vector3 piece1CenterPosition;
	public Vector3 piece1OffScreenPosition2;
	public Vector3 piece2OffScreenPosition1;
	public Vector3 piece2CenterPosition;
	public Vector3 piece2OffScreenPosition2;
	public float flavorOffScreenX1;
	public float flavorOffScreenX2;
	public float timeToDelayEntrance;
	public float timeToArriveOnScreen;
	/// <summary>
	/// OnEnable overwrites this per boss; any value above zero makes the flourish clip play and
	/// also adds that many seconds to the hold in the middle.
	/// </summary>
	public float preAnimationTime;
	public float flavorTimeToArriveOnScreen;
	public float timeToStayInMiddle;
	public float timeToLeaveMiddle;
	//
	//PRIVATE VARIABLES
	//
	private Transform piece1;
	private TweenPosition piece1Tween;
	private tk2dSprite piece1Sprite;
	private MeshRenderer piece1Mesh;
	
	private Transform piece2;
	private TweenPosition piece2Tween;
	private tk2dSprite piece2Sprite;
	private MeshRenderer piece2Mesh;
	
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
	/// <summary>
	/// flourishClip plays during the hold only when preAnimationTime is above zero, and exitClip
	/// only when animateOut is true; each boss case that leaves one of them unassigned never
	/// reaches the branch that plays it.
	/// </summary>
	private string flourishClip;
	private string exitClip;
	private bool animateOut;
	
	private PunchEffectBackgroundFlashBehavior flash;
	
	/// <summary>
	/// Seconds since the current phase began; zeroed when the entry tweens start, in MakeFlash, and
	/// when the subtitle tween starts.
	/// </summary>
	private float currentTime;
	private float timeBeforeFlavor;
	/// <summary>
	/// SoftUpdate checks these in order; hasArrivedInMiddle is set only by MakeFlash.
	/// </summary>
	private bool hasStartedTweens;
	private bool hasArrivedInMiddle;
	private bool hasFinishedAnimation;
	private bool hasStartedFlavorTween;
	
	void Awake()
	{
		// Transform.Find returns null for a missing child, so each named child must exist for the
		// chained GetComponent calls to succeed.
		Transform myTransform = transform;
		
		piece1 = myTransform.Find("piece 1");
		piece1Tween = piece1.GetComponent<TweenPosition>();
		piece1Sprite = piece1.GetComponent<tk2dSprite>();
		piece1Mesh = piece1.GetComponent<MeshRenderer>();
		
		piece2 = myTransform.Find("piece 2");
		piece2Tween = piece2.GetComponent<TweenPosition>();
		piece2Sprite = piece2.GetComponent<tk2dSprite>();
		piece2Mesh = piece2.GetComponent<MeshRenderer>();
		
		flavor = myTransform.Find("flavor");
		flavorTween = flavor.GetComponent<TweenPosition>();
		flavorText = flavor.GetComponent<UILabel>();
		
		flourish = myTransform.Find("flourish");
		flourishSprite = flourish.GetComponent<tk2dSprite>();
		flourishMesh = flourish.GetComponent<MeshRenderer>();
		flourishFade = flourish.GetComponent<FadeInOrOutSpriteBehavior>();
		flourishAnimation = flourish.GetComponent<tk2dSpriteAnimator>();
		
		flash = myTransform.Find("flash").GetComponent<PunchEffectBackgroundFlashBehavior>();
		
		flavorCenterX = 0;
		flavorY = flavor.localPosition.y;
		flavorZ = flavor.localPosition.z;
	}
	
	void OnEnable()
	{
		// Every part goes back to its entry start so that each enable replays the card from the
		// beginning; the flourish stays hidden until a phase shows it.
		piece1.localPosition = piece1OffScreenPosition1;
		piece2.localPosition = piece2OffScreenPosition1;
		flavor.localPosition = new Vector3(flavorOffScreenX1, flavorY, flavorZ);
		piece1Mesh.enabled = true;
		piece2Mesh.enabled = true;
		flourishMesh.enabled = false;
		flourishFade.enabled = false;
		flourishSprite.color = new Color(1, 1, 1, 1);
		
		if (BossManager.instance.currentBoss != Enums.BossType.None)
		{
			// Sprite names are the lower-case enum name with "nashor" changed to "nasher":
			// BaronNashor gives "baronnasher-title-card-1" and Jinx gives "jinx-title-card-1".
			piece1Sprite.SetSprite(BossManager.instance.currentBoss.ToString().ToLower().Replace("nashor", "nasher") + "-title-card-1");
			piece2Sprite.SetSprite(BossManager.instance.currentBoss.ToString().ToLower().Replace("nashor", "nasher") + "-title-card-2");
			
			// flavorY is set here in world units and converted to pixels later in OnEnable.
			switch (BossManager.instance.currentBoss)
			{
				case Enums.BossType.Singed:
					flavorText.text = Localization.Get("singedtitlecard sub-name");
					preAnimationTime = 0.01f;
					timeBeforeFlavor = 0.5f;
					flourishClip = "singed_title_card_flourish";
					exitClip = "singed_title_card_exit";
					animateOut = true;
					flavorCenterX = 0f;
					flavorY = -0.275f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
				case Enums.BossType.Jinx:
					flavorText.text = Localization.Get("jinxtitlecard sub-name");
					// A tiny positive value still passes the preAnimationTime > 0 test in
					// SoftUpdate, so the flourish plays while the hold grows by almost nothing.
					preAnimationTime = 0.00001f;
					flourishClip = "jinx_title_card_flourish";
					timeBeforeFlavor = 0.375f;
					animateOut = false;
					flavorCenterX = 0f;
					flavorY = -0.33f;
					flavorZ = -0.25f;
					flavorScale = 0.7f;
					break;
				case Enums.BossType.Lulu:
					flavorText.text = Localization.Get("lulutitlecard sub-name");
					preAnimationTime = 0.75f;
					flourishClip = "lulu_title_card_flourish";
					timeBeforeFlavor = 0.5f;
					animateOut = false;
					flavorCenterX = 0f;
					flavorY = -0.345f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
				case Enums.BossType.Lissandra:
					flavorText.text = Localization.Get("lissandratitlecard sub-name");
					preAnimationTime = 0.75f;
					flourishClip = "lissandra_title_card_flourish";
					timeBeforeFlavor = 0.375f;
					animateOut = false;
					flavorCenterX = -20f;
					flavorY = -0.3f;
					flavorZ = -0.25f;
					flavorScale = 0.3f;
					break;
				case Enums.BossType.Veigar:
					flavorText.text = Localization.Get("veigartitlecard sub-name");
					preAnimationTime = 0.75f;
					flourishClip = "veigar_title_card_flourish";
					timeBeforeFlavor = 0.375f;
					animateOut = false;
					flavorCenterX = 0f;
					flavorY = -0.33f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
				case Enums.BossType.Twitch:
					flavorText.text = Localization.Get("twitchtitlecard sub-name");
					preAnimationTime = 0.75f;
					flourishClip = "twitch_title_card_flourish";
					timeBeforeFlavor = 0.5f;
					animateOut = false;
					flavorCenterX = 0f;
					flavorY = -0.33f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
				// For this boss and for Annie, Katarina and BaronNashor, preAnimationTime is zero,
				// so no flourish plays during the hold and the "_flourish" clip is used as
				// exitClip instead.
				case Enums.BossType.VelKoz:
					flavorText.text = Localization.Get("velkoztitlecard sub-name");
					preAnimationTime = 0f;
					exitClip = "velkoz_title_card_flourish";
					timeBeforeFlavor = 0.375f;
					animateOut = true;
					flavorCenterX = 0f;
					flavorY = -0.33f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
				case Enums.BossType.Annie:
					flavorText.text = Localization.Get("annietitlecard sub-name");
					preAnimationTime = 0f;
					exitClip = "annie_title_card_flourish";
					timeBeforeFlavor = 0.375f;
					animateOut = true;
					flavorCenterX = 0f;
					flavorY = -0.345f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
				case Enums.BossType.Katarina:
					flavorText.text = Localization.Get("katarinatitlecard sub-name");
					preAnimationTime = 0f;
					exitClip = "katarina_title_card_flourish";
					timeBeforeFlavor = 0.375f;
					animateOut = true;
					flavorCenterX = 0f;
					flavorY = -0.33f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
				case Enums.BossType.BaronNashor:
					flavorText.text = string.Empty;
					preAnimationTime = 0f;
					exitClip = "baronnasher_title_card_flourish";
					timeBeforeFlavor = 0.375f;
					animateOut = true;
					flavorCenterX = 0f;
					flavorY = -0.345f;
					flavorZ = -0.75f;
					flavorScale = 0.7f;
					break;
			}

			// Example: flavorScale 0.7 gives a label scale of (1.4, 1.4, 1); Lissandra's 0.3 gives
			// (0.6, 0.6, 1).
			flavorText.transform.localScale = new Vector3 (2.0f * flavorScale, 2.0f * flavorScale, 1.0f);
		}
		
		currentTime = 0f;
		hasStartedTweens = false;
		hasArrivedInMiddle = false;
		hasStartedFlavorTween = false;

		// Both subtitle tweens in SoftUpdate use this pixel-unit y.
		flavorY = PixelPerfect.ToPixels(flavorY, Camera.main);
		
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
				
				piece1Tween.from = piece1OffScreenPosition1;
				piece1Tween.to = piece1CenterPosition;
				piece1Tween.duration = timeToArriveOnScreen;
				// ResetToBeginning before PlayForward restarts the tween from its "from" value
				// even when it already ran on an earlier showing.
				piece1Tween.ResetToBeginning();
				piece1Tween.PlayForward();
				
				piece2Tween.from = piece2OffScreenPosition1;
				piece2Tween.to = piece2CenterPosition;
				piece2Tween.duration = timeToArriveOnScreen;
				piece2Tween.ResetToBeginning();
				piece2Tween.PlayForward();

				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1);
			}
			
			return;
		}
		
		// The pieces' arrival is not detected here, so the card moves on only after MakeFlash has
		// been called.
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
			}
			
			return;
		}
		
		//show the center piece flourish
		if (preAnimationTime > 0 && !flourishMesh.enabled)
		{
			// Turning the mesh on stops the check above from passing again, so the flourish clip
			// and its sound start only once per showing.
			flourishMesh.enabled = true;
			flourishAnimation.Play(flourishClip);

			switch (BossManager.instance.currentBoss)
			{
			case Enums.BossType.Lulu:
					BPRSoundManager.instance.PlaySound (Constants.instance.LULU_TITLE_CARD_ENTRANCE_SOUND, 1);
				break;
			case Enums.BossType.Lissandra:
					BPRSoundManager.instance.PlaySound (Constants.instance.LISSANDRA_FREEZE_SOUND, 0.5f);
					break;
			default:
				break;
			}

		}
		
		// Hold time counted from the subtitle start. Example: flavorTimeToArriveOnScreen 0.5 and
		// timeToStayInMiddle 1 give 1.5 s for Annie, 2.25 s for Lulu (0.75), and 2.00001 s for
		// Jinx with its extra 0.5.
		float wait = flavorTimeToArriveOnScreen + timeToStayInMiddle + preAnimationTime;
		if (BossManager.instance.currentBoss == Enums.BossType.Jinx)
		{
			wait += 0.5f;
		}
		
		if (currentTime >= wait)
		{
			if (animateOut)
			{
				// VelKoz and Katarina keep their pieces visible until OnEndAnimationComplete hides
				// them after the first clip.
				if (BossManager.instance.currentBoss != Enums.BossType.VelKoz && BossManager.instance.currentBoss != Enums.BossType.Katarina)
				{
					piece1Mesh.enabled = false;
					piece2Mesh.enabled = false;
				}
				
				flourishMesh.enabled = true;
				
				flourishAnimation.Play(exitClip);
				// The handler unsubscribes itself when it runs, so each subscription covers one
				// completed clip.
				flourishAnimation.AnimationCompleted += OnEndAnimationComplete;
				
				switch (BossManager.instance.currentBoss)
				{
				case Enums.BossType.Annie:
					BPRSoundManager.instance.PlaySound (Constants.instance.ANNIE_TITLE_CARD_BURN_SOUND, 1);
					break;
				case Enums.BossType.BaronNashor:
					BPRSoundManager.instance.PlaySound (Constants.instance.BARON_ACID_MELTING_TITLE_CARD_SOUND, 1);
					break;
				default:
					break;
				}
			}
			else
			{
				piece1Tween.from = piece1CenterPosition;
				piece1Tween.to = piece1OffScreenPosition2;
				piece1Tween.duration = timeToLeaveMiddle;
				piece1Tween.ResetToBeginning();
				piece1Tween.PlayForward();
				
				piece2Tween.from = piece2CenterPosition;
				piece2Tween.to = piece2OffScreenPosition2;
				piece2Tween.duration = timeToLeaveMiddle;
				piece2Tween.ResetToBeginning();
				piece2Tween.PlayForward();

				BPRSoundManager.instance.PlaySound(Constants.instance.BOSS_TITLE_CARD_EXIT, 1);

				flourishFade.enabled = true;
			}
			
			flavorTween.from = new Vector3(flavorCenterX, flavorY, flavorZ);
			flavorTween.to = new Vector3(flavorOffScreenX2, flavorY, flavorZ);
			flavorTween.duration = timeToLeaveMiddle;
			flavorTween.ResetToBeginning();
			flavorTween.PlayForward();
			
			// Disabling unregisters SoftUpdate through OnDisable, makes MakeFlash ignore further
			// calls and lets StartFight proceed.
			enabled = false;
		}
	}
	
	/// <summary>
	/// Acts only while the card is running. Zeroing currentTime makes timeBeforeFlavor count from
	/// this call; the method also turns on the flash and plays the shared sheen sound plus a
	/// boss-specific one.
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

			// Lulu and Lissandra have no case here; their sounds play with the flourish in
			// SoftUpdate instead.
			switch (BossManager.instance.currentBoss)
			{
				case Enums.BossType.Singed:
					BPRSoundManager.instance.PlaySound(Constants.instance.SINGED_INTRO_SOUND, 2);
					break;
				case Enums.BossType.Jinx:
					BPRSoundManager.instance.PlaySound(Constants.instance.JINX_TITLE_CARD_ENTRANCE, 1);
					break;
				case Enums.BossType.Veigar:
					BPRSoundManager.instance.PlaySound(Constants.instance.VEIGAR_INTRO_SOUND, 0.5f);
					break;
				case Enums.BossType.Twitch:
					BPRSoundManager.instance.PlaySound (Constants.instance.TWITCH_INTRO_SOUND, 0.5f);
					break;
				case Enums.BossType.VelKoz:
					BPRSoundManager.instance.PlaySound(Constants.instance.VELKOZ_INTRO_SOUND, 1f);
					break;
				case Enums.BossType.Annie:
					BPRSoundManager.instance.PlaySound(Constants.instance.ANNIE_THIS_IS_FUN_SOUND, 1);
					break;
				case Enums.BossType.Katarina:
					BPRSoundManager.instance.PlaySound(Constants.instance.KATARINA_INTRO_SOUND, 1);
					break;
				case Enums.BossType.BaronNashor:
					BPRSoundManager.instance.PlaySound(Constants.instance.BARON_ROAR_SOUND, 1f);
					break;
			}
		}
	}
	
	/// <summary>
	/// Chains exit clips for VelKoz and Katarina: when their "_flourish" exit clip ends, the pieces
	/// are hidden and the "_exit" clip plays with the handler subscribed again. When a clip whose
	/// name lacks "flourish" completes, or for any other boss, StartFight runs.
	/// </summary>
	private void OnEndAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		flourishAnimation.AnimationCompleted -= OnEndAnimationComplete;
		
		if (BossManager.instance.currentBoss == Enums.BossType.VelKoz && clip.name.Contains("flourish"))
		{
			piece1Mesh.enabled = false;
			piece2Mesh.enabled = false;
			
			flourishAnimation.PlayFrom("velkoz_title_card_exit", 0f);
			flourishAnimation.AnimationCompleted += OnEndAnimationComplete;
		}
		else if (BossManager.instance.currentBoss == Enums.BossType.Katarina && clip.name.Contains("flourish"))
		{
			piece1Mesh.enabled = false;
			piece2Mesh.enabled = false;
			
			flourishAnimation.PlayFrom("katarina_title_card_exit", 0f);
			flourishAnimation.AnimationCompleted += OnEndAnimationComplete;
		}
		else
		{
			StartFight();
		}
	}
	
	/// <summary>
	/// Does nothing while SoftUpdate is still running the card. A BossAttackManager that is already
	/// enabled is asked for a new action instead; with no current manager, only the flourish is
	/// hidden.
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
				
				if (!manager.enabled)
				{
					manager.enabled = true;
				}
				else
				{
					manager.SetNewAction();
				}
			}
		}
	}
}
