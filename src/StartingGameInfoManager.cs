/*
 * Static fields hold a run's starting area, next boss, boss-summon flag, infinite mode and
 * tutorial flags.
 */
using UnityEngine;

public class StartingGameInfoManager : MonoBehaviour 
{
	public static Enums.BackgroundAreas startingBackground;
	public static Enums.BossType startingNextBoss;

	public static bool startingSummonBoss;
	public static bool isInfiniteMode;

	public static bool shouldDisplayTutorialAgain;
	public static bool forceTutorialAgain;
}
