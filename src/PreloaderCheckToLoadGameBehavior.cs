/*
 * Drives the preloader progress bar and the startup work before the title screen. The bar is split
 * into slices: three, or five when social gaming is available. Prefab and sound loading fill the
 * first two slices. Once the bar passes them and minDisplayTime has elapsed, Update loads
 * nicknames and syncs achievements one per frame, first local to social and then social to local.
 * When the sync ends or social loading fails, it starts the screen change, and the last slice then
 * follows the level load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class PreloaderCheckToLoadGameBehavior : MonoBehaviour
{		
	public float minDisplayTime;
	
	private ScreenTransitionManager transitionManager;
	private float currentTime;
	private float actualValue;
	private float startTweenTime;
	private float startValue;
	private bool hasStartedSocialGaming = false;
	private bool hasSyncedSaveData;
	private bool hasStartedSceneChange;
	private AsyncOperation levelLoad;
	private bool hasSyncedScores = false;
	
	private List<BPRAchievement> localAchievements;
	private bool hasParsedLocalAchievements;
	private int numLocalAchievementsDone;
	private int numSocialAchievementsDone;
	
	private bool cannotContinueWithSocial = false;
	private bool hasLoadedNickNames = false;
	
	private void OnEnable()
	{
		currentTime = 0.0f;
		startTweenTime = 0.0f;
		startValue = 0.0f;
		
		transitionManager = ScreenManager.instance.transitionManager;
		
		hasStartedSocialGaming = false;
		hasSyncedSaveData = false;
		hasStartedSceneChange = false;
		
		localAchievements = null;
	}
	
	
	/// <summary>
	/// Splits two text resources into lines and appends the trimmed lines to UserData's prefix and
	/// suffix lists. Trim also removes a carriage return left behind when the file's line endings
	/// differ from Environment.NewLine.
	/// </summary>
	private void loadNickName()
	{
		string nicknamePreStr=(Resources.Load("seltenorUI/nickNamePre") as TextAsset).text;
		string nicknameEndStr=(Resources.Load("seltenorUI/nickNameEnd") as TextAsset).text;
		string[] arrayPre =nicknamePreStr .Split(new string[]{Environment.NewLine},StringSplitOptions.RemoveEmptyEntries);
		string[] arrayEnd =nicknameEndStr .Split(new string[]{Environment.NewLine},StringSplitOptions.RemoveEmptyEntries);
	
		foreach(var ss in arrayPre)
		{
			UserData.nickPre.Add(ss.Trim());		
		}
		foreach(var ss in arrayEnd)
		{
			UserData.nickEnd.Add(ss.Trim());		
		}
		Debug.Log("has load nick name done ");
	}
	
	private void Update()
	{
		localAchievements = AchievementsManager.achievements;
		
		float totalThings = 3.0f;
		
		if(SocialGamingManager.instance.IsAvailable())
		{
			totalThings = 5.0f;
		}
		if(!hasStartedSceneChange)
		{
			currentTime += Time.deltaTime;
			// Each load source fills one slice. With five slices, prefabs fully loaded and sounds
			// half loaded give 0.2 + 0.1 = 0.3.
			actualValue = PrefabManager.instance.PercentageLoaded() * (1f / totalThings) + BPRSoundManager.instance.PercentageLoaded() * (1f / totalThings);
			actualValue = ExtensionMethods.Round(actualValue, 2);
			if(transitionManager.progress < actualValue)
			{			
				if(startTweenTime == 0.0f)
				{
					startTweenTime = currentTime;
					startValue = transitionManager.progress;
				}
				// The tween fraction divides elapsed seconds by the remaining progress gap, so a
				// gap of 0.2 is crossed in 0.2 seconds. Lerp clamps the fraction at 1, and the
				// start point resets once the bar catches up.
				transitionManager.progress = Mathf.Lerp(startValue, actualValue, (currentTime - startTweenTime) / (actualValue - startValue));
			}
			else
			{
				startTweenTime = 0.0f;
				startValue = 0.0f;
			}
			if(!hasStartedSocialGaming)
			{
				SocialGamingManager.instance.OnFriendScoresFinished += SetSyncedScoresTrue;
			    
				hasSyncedScores = true;
			    hasStartedSocialGaming = true;
				cannotContinueWithSocial = false;
			}
			
			// Social work waits until both load slices are full (0.4 with five slices) and the
			// preloader has shown for minDisplayTime.
			if(transitionManager.progress >= ExtensionMethods.Round(2f / totalThings, 3) && currentTime >= minDisplayTime)
			{		
				SocialGamingManager.instance.isDoneLoading = true;
			
				// Loads the nicknames only the first time this branch is reached.
				if(!hasLoadedNickNames)
				{
					hasLoadedNickNames = true;
					loadNickName();
				}
				
				if(SocialGamingManager.instance.isDoneLoading)
				{
					if(!SocialGamingManager.instance.failedToLoad && !hasSyncedSaveData && !cannotContinueWithSocial)
					{
						if(hasSyncedScores || cannotContinueWithSocial)
						{	
							bool shouldSave = true;
									
							if(!hasParsedLocalAchievements)
							{
								// One local achievement is checked per frame, so the bar moves
								// across the third slice. The list must be non-empty when this
								// pass starts.
								BPRAchievement localAchievement = localAchievements[numLocalAchievementsDone];
							
								float achievementProgress = SocialGamingManager.instance.GetAchievementProgress(localAchievement.socialGamingID);
							
								if(achievementProgress < localAchievement.getProgress())
								{
									SocialGamingManager.instance.ReportAchievementProgress(localAchievement.socialGamingID, localAchievement.getProgress(), false);
								}
							
								transitionManager.progress = 2f / totalThings + (float)numLocalAchievementsDone / (float)localAchievements.Count * (1f / totalThings);
							
								numLocalAchievementsDone++;
								
								if(numLocalAchievementsDone >= localAchievements.Count)
								{
									hasParsedLocalAchievements = true;
									
									numSocialAchievementsDone = 0;
									SocialGamingManager.instance.LoadAchievements(false);
									
									transitionManager.progress = 3f / totalThings;
								}
							}
							else if(shouldSave)
							{
								Debug.Log ("********************Social achievement " + numSocialAchievementsDone + "********************");
								Debug.Log ("totalThings:"+totalThings);
								
								// get the monobehavior currently handling google play, to get at achievements dictionary
								string achievementID = string.Empty;
								// Local achievements are walked with the same index. An id is
								// taken only when the GooglePlayManager achievements dictionary
								// contains it; otherwise achievementID stays empty.
								if(numSocialAchievementsDone < localAchievements.Count && SA_Singleton<GooglePlayManager>.instance.achievements.ContainsKey(localAchievements[numSocialAchievementsDone].socialGamingID))
								{
									achievementID = localAchievements[numSocialAchievementsDone].socialGamingID;
								}					
													     							
								int socialAchievementsTotal = SA_Singleton<GooglePlayManager>.instance.achievements.Keys.Count;
								// check to see if the achievement is already completed
								if(SocialGamingManager.instance.IsAchievementComplete(achievementID))
								{
									BPRAchievement achievement = AchievementsManager.AchievementForID(achievementID);
									if(achievement != null && !achievement.completed)
									{
										AchievementsManager.MarkAchievementCompleted(achievement, false);
									}
								}
								
								// With five slices and 10 social achievements, the fourth step
								// sets 0.6 + 3/10 * 0.2 = 0.66.
								transitionManager.progress = 3f / totalThings + (float)numSocialAchievementsDone / (float)socialAchievementsTotal * (1f / totalThings);
								
								numSocialAchievementsDone++;
								
								if(numSocialAchievementsDone >= socialAchievementsTotal)
								{
									// Setting hasSyncedSaveData makes the check above fail on the
									// next frame, which sends control into the screen-change
									// branch.
									hasSyncedSaveData = true;							
									AchievementsManager.SaveAchievements();
									transitionManager.progress = 4f / totalThings;
								}
								else
								{
									Debug.Log (numSocialAchievementsDone + " done, " + socialAchievementsTotal + " total");
								}
							}
						}
					}
					else
					{
						// Reached after the sync completes or when social loading failed;
						// hasStartedSceneChange stops this from running again.
						hasStartedSceneChange = true;
						transitionManager.progress = (totalThings - 1f) / totalThings;
						
						ScreenManager.instance.ChangeScreen(Constants.instance.TITLE_SCREEN_INDEX, true);
					}
				}	
			}		
		}
		else
		{
			// waiting to change screens
			levelLoad = transitionManager.levelLoad;
			if(levelLoad != null)
			{
				// The last slice tracks the async load. With five slices, a level load at 0.5
				// shows 0.8 + 0.1 = 0.9.
				transitionManager.progress = (totalThings - 1f) / totalThings + (1f / totalThings) * levelLoad.progress;			
			}
		}
	}
	
	private void SetSyncedScoresTrue(bool success)
	{
		Debug.Log("********************Done Syncing Scores! " + success + "********************");
		SocialGamingManager.instance.OnFriendScoresFinished -= SetSyncedScoresTrue;
		// Success restarts the local achievement pass from the first entry. Failure sets the flags
		// that route Update straight to the screen change.
		if(success)
		{
			hasSyncedScores = true;
			hasParsedLocalAchievements = false;
			numLocalAchievementsDone = 0;
			cannotContinueWithSocial = false;
		}
		else
		{
			SocialGamingManager.instance.failedToLoad = true;
			cannotContinueWithSocial = true;
		}
	}
}
