/*
 * Plays the end comic as a timed sequence. On enable it picks the panel sprite and circle
 * placement for the current base champion. A handler that runs during soft pause then walks five
 * stages, each timed from its own start because currentTime is reset at every change. A large
 * circle shrinks to the champion's size, holds, then shrinks to almost nothing. After a last wait
 * the component disables itself and opens the game-over popup. Disabling also unregisters the
 * handler, so the sequence runs once per enable.
 */
using UnityEngine;


public class OutroComicBehavior : MonoBehaviour
{	
	public float preCircleTime;
	public float initialCircleScaleTime;
	public float winkTime;
	public float finalCircleScaleTime;
	public float blackScreenTime;
	
	private Transform circle;
	private TweenScale circleTween;
	private UISprite panel;
	
	private float currentTime;
	
	private bool preCircleDone;
	private bool initialCircleScaleDone;
	private bool winkDone;
	private bool finalCircleScaleDone;
	
	private void Awake()
	{
		circle = transform.Find("circle");
		circleTween = circle.GetComponent<TweenScale>();
		panel = transform.Find("panel").GetComponent<UISprite>();
	}
	
	private void OnEnable()
	{
		string championName = ChampionManager.instance.currentBaseChampion.ToString().ToLower();
		// The sprite name comes from the lowercased enum name, so each champion needs a matching
		// "comic-end-" sprite.
		panel.spriteName = "comic-end-" + championName;
		switch(ChampionManager.instance.currentBaseChampion)
		{
			case Enums.BasePlayableChampions.Blitz:
				circle.localPosition = new Vector3(12.0f, 170.0f, circle.localPosition.z);
				// The target scale is set again on every enable because the wink stage overwrites
				// circleTween.to with a near-zero scale. A champion not listed here keeps the
				// position and target from before.
				circleTween.to = new Vector3(200.0f, 200.0f, 0.00001f);
				break;
				
			case Enums.BasePlayableChampions.Thresh:
				circle.localPosition = new Vector3(60.0f, 135.0f, circle.localPosition.z);
				circleTween.to = new Vector3(200.0f, 200.0f, 0.00001f);
				break;
				
			case Enums.BasePlayableChampions.Nautilus:
				circle.localPosition = new Vector3(-87.0f, 84.0f, circle.localPosition.z);
				circleTween.to = new Vector3(300.0f, 300.0f, 0.00001f);
				break;
		}
		currentTime = 0.0f;
		
		preCircleDone = false;
		initialCircleScaleDone = false;
		winkDone = false;
		finalCircleScaleDone = false;
		
		SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	private void OnDisable()
	{
		SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, SoftUpdate);
	}
	
	private void SoftUpdate(GameObject dispatcher)
	{
		currentTime += Time.deltaTime;
		
		if(!preCircleDone)
		{
			if(currentTime >= preCircleTime)
			{
				currentTime = 0.0f;
				preCircleDone = true;
				
				// The circle starts at 2000 and tweens down to the champion's target of 200 or 300
				// over initialCircleScaleTime. The next stage waits that same span before the wink
				// begins.
				circleTween.from = new Vector3(2000.0f, 2000.0f, 0.00001f);
				circleTween.duration = initialCircleScaleTime;
				circleTween.ResetToBeginning();
				circleTween.PlayForward();
			}
		}
		else if(!initialCircleScaleDone)
		{
			if(currentTime >= initialCircleScaleTime)
			{
				currentTime = 0.0f;
				initialCircleScaleDone = true;
			}
		}
		else if(!winkDone)
		{
			if(currentTime >= winkTime)
			{
				currentTime = 0.0f;
				winkDone = true;
				circleTween.from = circleTween.to;
				circleTween.to = new Vector3(0.001f, 0.001f, 0.00001f);
				circleTween.duration = finalCircleScaleTime;
				circleTween.ResetToBeginning();
				circleTween.PlayForward();
			}
		}
		else if(!finalCircleScaleDone)
		{
			if(currentTime >= finalCircleScaleTime)
			{
				currentTime = 0.0f;
				finalCircleScaleDone = true;
			}
		}
		else
		{
			if(currentTime >= blackScreenTime)
			{
				// Disabling first unregisters SoftUpdate through OnDisable, so this block runs
				// once. The callout is shown once overall, and only if total gold covers the
				// cheapest upgrade.
				enabled = false;
				
				PopupManager.instance.currentPopup = Enums.PopupType.GameOver;

				if(!UpgradeManager.instance.hasShownResultsScreenCallout && CurrencyManager.instance.totalGold >= UpgradeManager.instance.CheapestUpgradePrice())
				{
					UpgradeManager.instance.hasShownResultsScreenCallout = true;
					PopupManager.instance.currentSecondaryPopup = Enums.SecondaryPopupType.ResultsScreenCallout;
				}
			}
		}
	}
}
