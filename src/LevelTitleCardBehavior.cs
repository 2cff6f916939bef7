/*
 * Shows a level title card: the card animation named after the current background plays and fades
 * in, then the localized level name fades in, and both fade out after the display time.
 * StartSequence runs at enable when startDelay is zero, and otherwise from SoftUpdate once
 * startDelay has passed. SoftUpdate then starts the fade-out and disables the component.
 */
using UnityEngine;

public class LevelTitleCardBehavior : MonoBehaviour
{
	//
	//DESIGN VARIABLES
	//
	public float startDelay;
	public float timeToFadeCardIn;
	public float timeToDelayTextFadeIn;
	public float timeToFadeTextIn;
	public float timeToDisplayFullCard;
	public float timeToFadeOut;
	/// <summary>
	/// Indexed by the BackgroundAreas value cast to int, so the array needs an entry for each
	/// area's numeric value.
	/// </summary>
	public Color[] textColors;
	//
	//PRIVATE VARIABLES
	//
	private Transform myTransform;
	
	private FadeInOrOutSpriteBehavior cardFade;
	private tk2dSpriteAnimator cardAnimator;
	
	private FadeInOrOutTextBehavior textFade;
	private UILabel text;
	
	private bool hasStarted;
	private float currentTime;
	
	void Awake()
	{
		myTransform = transform;
		
		cardFade = GetComponent<FadeInOrOutSpriteBehavior>();
		cardAnimator = GetComponent<tk2dSpriteAnimator>();
		
		Transform textTransform = myTransform.Find("text");
		textFade = textTransform.GetComponent<FadeInOrOutTextBehavior>();
		text = textTransform.GetComponent<UILabel>();
	}
	
	void OnEnable()
	{
		hasStarted = false;
		
		if (startDelay == 0f)
		{
			StartSequence();
		}
		
		currentTime = 0f;
		
		//make sure we register our events
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	void OnDisable()
	{
		//make sure we un-register our events
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
	}
	
	private void StartSequence()
	{
		Enums.BackgroundAreas level = BackgroundManager.instance.currentBackground;
		string levelName = level.ToString().ToLower();
		
		float delay = 0f;
		switch (level)
		{
			case Enums.BackgroundAreas.Glade:
			case Enums.BackgroundAreas.TwistedTreeline:
				// Only these two areas hold the text back by timeToDelayTextFadeIn; for every
				// other area the card and text fade in together.
				delay = timeToDelayTextFadeIn;
				break;
			default:
				delay = 0f;
				break;
		}
		
		cardAnimator.PlayFromFrame(levelName, 0);
		
		// The fade is disabled before it is configured, so the final enabled = true is an
		// off-to-on change, which in Unity calls the component's OnEnable.
		cardFade.enabled = false;
		cardFade.playInReverse = false;
		cardFade.timeToReachEndAlpha = timeToFadeCardIn;
		cardFade.delay = 0f;
		cardFade.enabled = true;
		
		// Example: Glade plays the clip "glade" and uses the localization key "glade button".
		text.text = Localization.Get(string.Format("{0} button", levelName));
		text.color = textColors[(int)level];
		
		textFade.enabled = false;
		textFade.playInReverse = false;
		textFade.timeToReachEndAlpha = timeToFadeTextIn;
		textFade.delay = delay;
		textFade.enabled = true;
		
		hasStarted = true;
	}
	
	//
	//EVENT HANDLERS
	//
	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		if (!hasStarted && currentTime >= startDelay)
		{
			StartSequence();
			
			return;
		}
		
		// Counted from enable, not from StartSequence: with startDelay 1 and timeToDisplayFullCard
		// 3, the fade-out begins 4 s after enable.
		float wait = startDelay + timeToDisplayFullCard;
		if (currentTime >= wait)
		{
			cardFade.playInReverse = textFade.playInReverse = true;
			cardFade.timeToReachEndAlpha = textFade.timeToReachEndAlpha = timeToFadeOut;
			cardFade.delay = textFade.delay = 0f;
			cardFade.enabled = textFade.enabled = true;
			
			enabled = false;
		}
	}
}
