/// <summary>
/// Every enum of the game, directly inside one namespace, so that both `Enums.X.Y` and
/// `using Enums;` with a bare `X.Y` reach them. Several orders carry meaning (see each enum).
/// </summary>
namespace Enums
{
	/// <summary>
	/// The phases SoftPauseScript dispatches each frame, in this order: the SoftUpdate phases while
	/// not soft-paused, the SoftPause phases while soft-paused.
	/// </summary>
	public enum UpdateType
	{
		InitialSoftUpdate,
		EarlySoftUpdate,
		FixedSoftUpdate,
		SoftUpdate,
		LateSoftUpdate,
		FinalSoftUpdate,
		EarlySoftPause,
		SoftPause,
		LateSoftPause,
		FinalSoftPause
	}

	/// <summary>
	/// None (0), then the story bosses from 1 in the order they are fought (BossManager advances
	/// nextBoss by one), each one past the BackgroundAreas member it is fought in and sharing its
	/// int value with the area its defeat opens on the map (SummonersRift shares None's); then the
	/// guests Baron Nashor summons. The names build statistic, save and sprite keys.
	/// </summary>
	public enum BossType
	{
		None,
		Singed,
		Jinx,
		Lulu,
		Lissandra,
		Veigar,
		Gangplank,
		Twitch,
		VelKoz,
		Annie,
		Katarina,
		BaronNashor,
		TwistedFateBoss,
		TahmKench,
		SionBoss,
		TalonBoss,
		MalzaharBoss,
		KassadinBoss,
		ChoGathBoss,
		TrundleBoss
	}

	/// <summary>
	/// The 11 areas in the order a run moves through them, valued 0..10 (saved and used as array
	/// indices); the names are the map buttons' object names.
	/// </summary>
	public enum BackgroundAreas
	{
		SummonersRift,
		Piltover,
		Glade,
		Freljord,
		BandleCity,
		Bilgewater,
		Zaun,
		Void,
		TwistedTreeline,
		Noxus,
		Shurima
	}

	public enum BasePlayableChampions
	{
		Blitz,
		Thresh,
		Nautilus,
		Urf
	}

	/// <summary>
	/// Contiguous from 0: ChampionManager's arrays and save keys are indexed by these values. The
	/// lower-case names are the player prefab names.
	/// </summary>
	public enum PlayableChampions
	{
		Blitzcrank,
		DefinitelyNotBlitz,
		GoalkeeperBlitz,
		PiltoverBlitz,
		RustyBlitz,
		ArcadeBlitz,
		Thresh,
		DeepTerrorThresh,
		Nautilus,
		AstroNautilus,
		Urf
	}

	/// <summary>
	/// None (an empty slot) is 0, the default of an unassigned upgrade.
	/// </summary>
	public enum UpgradeNames
	{
		None,
		BootsOfMobility,
		VoidStaff,
		RuneOfTenacity,
		GuardianAngel,
		NeedlesslyLongReach
	}

	/// <summary>
	/// Each poro kind shares its int value with the matching SpawnableObjects member, and each
	/// minion type sits nine entries after its base type.
	/// </summary>
	public enum SpecialPoroType
	{
		White,
		Tan,
		Brown,
		WhiteGraffiti,
		TanGraffiti,
		BrownGraffiti,
		Armor,
		Fire,
		Mage,
		WhiteMinion,
		TanMinion,
		BrownMinion,
		Ghost,
		Pirate,
		WarMage,
		Trap,
		Fat,
		Poison,
		MinionInAPoroSuit,
		Static,
		Angel
	}

	public enum PoroSpeed
	{
		None,
		Normal,
		Fast,
		Medium,
		Slow,
		Armor,
		Mage,
		Fire,
		Ghost,
		Pirate,
		WarMage,
		Trap,
		Fat,
		Poison,
		MinionInPoroSuit,
		Static
	}

	public enum PoroPattern
	{
		One,
		Two,
		TwoWithSpace,
		TwoWithThreeSpaces,
		Three,
		ThreeWithAltSpaces
	}

	/// <summary>
	/// The poro kinds share their values with SpecialPoroType; the obstacles start at 19, in the
	/// order of ObstacleType.
	/// </summary>
	public enum SpawnableObjects
	{
		WhitePoro,
		TanPoro,
		BrownPoro,
		WhiteGraffitiPoro,
		TanGraffitiPoro,
		BrownGraffitiPoro,
		ArmorPoro,
		FirePoro,
		MagePoro,
		WhiteMinionPoro,
		TanMinionPoro,
		BrownMinionPoro,
		GhostPoro,
		PiratePoro,
		WarMagePoro,
		TrapPoro,
		FatPoro,
		PoisonPoro,
		MinionInAPoroSuit,
		MudObstacle,
		BoulderObstacle,
		YordleSnapTrapObstacle,
		TreeStumpObstacle,
		IcePillarObstacle
	}

	public enum SpecialSpawnableObjects
	{
		UnderConstructionSign,
		TwitchManhole
	}

	/// <summary>
	/// In the order of the obstacles of SpawnableObjects (value minus 19).
	/// </summary>
	public enum ObstacleType
	{
		Mud,
		Boulder,
		YordleSnapTrap,
		TreeStump,
		IcePillar
	}

	public enum WeatherEffects
	{
		None,
		Rain,
		Snow,
		Fog,
		Ash,
		Glitter,
		Sandstorm,
		Motes,
		Fumes
	}

	public enum ExpressionType
	{
		Normal,
		Happy,
		Hit,
		Sad,
		Panic
	}

	/// <summary>
	/// A higher value overrides a lower one; None is the lowest.
	/// </summary>
	public enum ExpressionPriority
	{
		None,
		MissedPoro,
		SlowedPlayer,
		NashorChasing
	}

	public enum PopupType
	{
		None,
		Pause,
		GameOver,
		Options,
		Victory,
		OutroComic,
		Home,
		DebugPanel
	}

	/// <summary>
	/// After None, in the order of PopupCollection.getAllSecondaryPopups().
	/// </summary>
	public enum SecondaryPopupType
	{
		None,
		LoseProgressWarning,
		ConfirmDialogue,
		ConfirmMessage,
		AchievmentsScreen,
		LeaderboardsScreen,
		ResultsScreenCallout,
		SelectLanguage,
		NickNameScreen,
		ShareSdkPopup,
		SecretPopup,
		LegalPanel
	}

	public enum NotificationType
	{
		Achievement,
		Champion
	}

	/// <summary>
	/// One member per achievement class, named after the class without "Achievement", in the order
	/// AchievementsManager builds them.
	/// </summary>
	public enum AchievementType
	{
		None,
		CatchPoros,
		CollectGold,
		PurchaseAllUpgradeAndSkins,
		CompleteStoryModeAsCharacter,
		CatchPorosOneGameNoStun,
		BumpSamePowerup,
		CatchSpecificPorosNoBarrier,
		CatchSpecificPorosNoFire,
		CatchSpecificPorosNoPoison,
		CatchSpecificPoros,
		DefeatBossWithoutGettingHit,
		DefeatBossWithNoUpgrades,
		DefeatBossesOneGame,
		DefeatBossInTime,
		DefeatBossWithSkin,
		CatchPorosOneGame,
		CatchPorosInfiniteMode,
		BumpRows,
		BumpRowsNoStun,
		TeleportPoros,
		SaveAngelPoro,
		CollectMaxHearts,
		CatchMultiplePorosWithSameGrab,
		PunchMinions,
		BumpSameFatPoro,
		CatchGhostPoroInGhostForm,
		DanceWithBraum,
		CatchMustachePoro,
		CatchFlungPoroInAir,
		CatchGlitteringPoros,
		CatchPorosNoMiss,
		CollectAllPirateGold,
		FillScreenWithGhosts,
		PunchMultipleMinionsAtOnce
	}

	public enum SingedActions
	{
		None,
		SummonPoros,
		Fling,
		PoisonTrail,
		InsanityPotion
	}

	public enum JinxActions
	{
		None,
		SummonPoros,
		ShootStunGun,
		SummonChompers,
		MoveIntoRange
	}

	public enum LuluActions
	{
		None,
		SummonPoros,
		Whimsy,
		ShieldPoros
	}

	public enum LissandraActions
	{
		None,
		SummonPoros,
		ShootIceShot,
		FireIceClaw,
		BumpBlitzToMiddle,
		FreezeScreen,
		MoveAroundBlitz,
		FlashFreeze,
		FreezeGround
	}

	public enum VeigarActions
	{
		None,
		SummonPoros,
		PrimordialBurst
	}

	public enum GangplankActions
	{
		None,
		SummonPoros,
		Parrley,
		CannonBarrage
	}

	public enum TwitchActions
	{
		None,
		SummonPoros,
		ManholeAttack,
		ManholeAttackX3,
		VenomCask,
		Ambush,
		RatTaTatTat
	}

	public enum VelKozActions
	{
		None,
		SummonPoros,
		PlasmaFission,
		VoidRift,
		LifeformDisintegrationRay
	}

	public enum AnnieActions
	{
		None,
		SummonPoros,
		Disintegrate,
		TibbersBack,
		TibbersFront,
		MoltenShield,
		Hop,
		Incinerate
	}

	public enum KatarinaActions
	{
		None,
		SummonPoros,
		Daggers,
		Shunpo,
		DeathLotus
	}

	/// <summary>
	/// The guest names are parsed as BossType names, so they are spelled as there.
	/// </summary>
	public enum BaronNasherActions
	{
		None,
		SummonPoros,
		Acid,
		EasyTierBoss,
		MediumTierBoss,
		HardTierBoss,
		IntenseTierBoss,
		Jinx,
		Lissandra,
		Lulu,
		Annie,
		Gangplank,
		Veigar,
		Twitch,
		Katarina
	}
}
