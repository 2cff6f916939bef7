/*
 * Holds the game's shared settings on one scene component that other code reaches through a static
 * instance: audio asset names, screen indices, storage key strings, gameplay numbers tuned in the
 * inspector, and a map from achievement keys to Google Play IDs. Awake first publishes the
 * component as the instance and builds the achievement map if it is missing or empty. It then
 * fills every music and sound field by walking the audio manifest's MUSIC and SOUND name lists in
 * assignment order, using two private counters. The audio names and the achievement map exist only
 * after Awake, so code that reads them must run after this component has woken; before that the
 * instance is null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All values are instance fields rather than statics, so callers go through instance. The fields
/// that are not hidden can be edited per scene or prefab in the inspector.
/// </summary>
public class Constants : MonoBehaviour {
	/// <summary>
	/// Only Awake sets this, so it stays null until a Constants component has woken.
	/// </summary>
	private static Constants mInstance = null;
	
	/// <summary>
	/// Returns whichever Constants component ran Awake most recently. A second component in the
	/// scene would replace the first one here when its own Awake runs.
	/// </summary>
	public static Constants instance
	{
		get { return mInstance; }
	}
	
	void Awake()
	{
		// The instance is set before any other step, so it is already published even if a later
		// step in Awake throws.
		mInstance = this;

		// The map is rebuilt only when it is null or has no keys. A map that already holds entries
		// is kept as it is rather than replaced with a fresh one.
		if ( GOOGLE_PLAY_ACHIEVEMENT_IDS == null
			 || GOOGLE_PLAY_ACHIEVEMENT_IDS.Keys.Count <= 0 ) {
			PopulateGooglePlayIDList();
		}

		// Music
		musicIndex = -1;
		// Both counters start at -1 because the helpers increment before they index, so the first
		// call reads entry 0. Without this reset the int default of 0 would make the first call
		// read entry 1 and shift every name by one position.
		soundIndex = -1;
		
		// The nine music assignments map by position into the manifest's MUSIC list: this line
		// takes entry 0, BOSS_OPENING_MUSIC entry 1, and so on down to MENU_THEME_MUSIC at entry
		// 8. Inserting, removing or swapping a line here moves every later field onto a different
		// asset name, and no error is raised.
		MAIN_THEME_MUSIC		 		 	= AssignMusicAndIncrementStat();
		BOSS_OPENING_MUSIC		 		  	= AssignMusicAndIncrementStat();
		BOSS_THEME_MUSIC		 		 	= AssignMusicAndIncrementStat();
		BOSS_VICTORY_STINGER	 		 	= AssignMusicAndIncrementStat();
		GAME_VICTORY_STINGER	 		 	= AssignMusicAndIncrementStat();
		GAME_OVER_STINGER		 		 	= AssignMusicAndIncrementStat();
		ALT_MAIN_THEME_MUSIC	 		 	= AssignMusicAndIncrementStat();
		MENU_INTRO_MUSIC		 		 	= AssignMusicAndIncrementStat();
		MENU_THEME_MUSIC		 		 	= AssignMusicAndIncrementStat();
		
		// Sounds
		BLITZ_POWERUP_CHEST_SOUND   		= AssignSoundAndIncrementStat();
		// The sound assignments also map by position, into the SOUND list.
		// BLITZ_POWERUP_CHEST_SOUND above takes entry 0, this line entry 1 and the next line entry
		// 2. A new sound needs its name in the manifest and its assignment here at the same
		// relative position.
		BLITZ_BUMP_SOUND			 		= AssignSoundAndIncrementStat();
		BLITZ_GRAB_SOUND			 		= AssignSoundAndIncrementStat();
		BLITZ_KILL_BOSS_SOUND		 		= AssignSoundAndIncrementStat();
		BLITZ_PUNCH_BOSS_SOUND		 		= AssignSoundAndIncrementStat();
		BLITZ_RETRACT_SOUND			 		= AssignSoundAndIncrementStat();
		BLITZ_LIFE_LOST_SOUND		 		= AssignSoundAndIncrementStat();
		BLITZ_CUPCAKE_TRANSFORM_SOUND 		= AssignSoundAndIncrementStat();
		BLITZ_POWERUP_SLOW_SOUND	 		= AssignSoundAndIncrementStat();
		BLITZ_EXTRA_LIFE_SOUND		 		= AssignSoundAndIncrementStat();
		BLITZ_STUN_SOUND			 		= AssignSoundAndIncrementStat();
		BLITZ_PUNCH_BARRIER_SOUND	 		= AssignSoundAndIncrementStat();
		BLITZ_OVERDRIVE_SOUND		 		= AssignSoundAndIncrementStat();
		
		THRESH_GRAB_SOUND			 		= AssignSoundAndIncrementStat();
		THRESH_RETRACT_SOUND		 		= AssignSoundAndIncrementStat();
		THRESH_FLAY_SOUND			 		= AssignSoundAndIncrementStat();
		THRESH_HOOK_SOUND			 		= AssignSoundAndIncrementStat();
		THRESH_BUMP_SOUND			 		= AssignSoundAndIncrementStat();
		THRESH_UPPERCUT_SOUND		 		= AssignSoundAndIncrementStat();
		
		NAUTILUS_CAPTURE_SOUND		 		= AssignSoundAndIncrementStat();
		NAUTILUS_GRAB_SOUND			 		= AssignSoundAndIncrementStat();
		NAUTILUS_UPPERCUT_SOUND		 		= AssignSoundAndIncrementStat();
		NAUTILUS_BUMP_SOUND			 		= AssignSoundAndIncrementStat();
		NAUTILUS_STUN_SOUND			 		= AssignSoundAndIncrementStat();
		
		URF_CLAPPING_DEATH_SOUND	 		= AssignSoundAndIncrementStat();
		URF_FLIP_PORO_SOUND			 		= AssignSoundAndIncrementStat();
		URF_RESULTS_SCREEN_SOUND	 		= AssignSoundAndIncrementStat();
		
		PORO_ICE_CLAW_HIT_SOUND		 		= AssignSoundAndIncrementStat();
		PORO_FLAME_ON_SOUND			 		= AssignSoundAndIncrementStat();
		PORO_SHIELD_BREAK_SOUND		 		= AssignSoundAndIncrementStat();
		PORO_HAPPY_1_SOUND			 		= AssignSoundAndIncrementStat();
		PORO_HAPPY_2_SOUND			 		= AssignSoundAndIncrementStat();
		PORO_HAPPY_3_SOUND			 		= AssignSoundAndIncrementStat();
		PORO_HAPPY_4_SOUND			 		= AssignSoundAndIncrementStat();
		PORO_HAPPY_5_SOUND			 		= AssignSoundAndIncrementStat();
		PORO_HAPPY_6_SOUND			 		= AssignSoundAndIncrementStat();
		PORO_BUMP_SOUND			 		   = AssignSoundAndIncrementStat();
		
		PIRATE_GOLD_SCATTER_SOUND	 		= AssignSoundAndIncrementStat();
		PIRATE_GOLD_PICKUP_SOUND	 		= AssignSoundAndIncrementStat();
		PORO_POWERUP_SPAWN_SOUND	 		= AssignSoundAndIncrementStat();
		POWERUP_CHARGE_UP_SOUND		 		= AssignSoundAndIncrementStat();
		
		BRAUM_BUMP_SOUND			 		= AssignSoundAndIncrementStat();
		BRAUM_INTRO_SOUND			 		= AssignSoundAndIncrementStat();
		
		PORO_SNAX_SOUND				 		= AssignSoundAndIncrementStat();
		
		BOSS_LANDS_SOUND			 		= AssignSoundAndIncrementStat();
		BOSS_GETTING_UP_SOUND		 		= AssignSoundAndIncrementStat();
		BOSS_SUMMONING_POROS_SOUND	 		= AssignSoundAndIncrementStat();
		// This field has no _SOUND suffix, yet it still draws the next name from the SOUND list
		// like its neighbours. The suffix has no effect on which list is used.
		BOSS_TITLE_CARD_EXIT		 		= AssignSoundAndIncrementStat();
		BOSS_DEATH_SCREAM_SOUND		 		= AssignSoundAndIncrementStat();
		BOSS_DEATH_SCREAM_YOUNG_SOUND 		= AssignSoundAndIncrementStat();
		
		CHOMPER_EXPLOSION_SOUND		 		= AssignSoundAndIncrementStat();
		
		JINX_STUN_GUN_HIT_SOUND		 		= AssignSoundAndIncrementStat();
		JINX_CATCH_SOUND			 		= AssignSoundAndIncrementStat();
		JINX_TOSS_CHOMPER_SOUND		 		= AssignSoundAndIncrementStat();
		JINX_STUN_GUN_FIRE_SOUND	 		= AssignSoundAndIncrementStat();
		JINX_ZAP_SOUND				 		= AssignSoundAndIncrementStat();
		JINX_TITLE_CARD_ENTRANCE	 		= AssignSoundAndIncrementStat();
		JINX_STUN_GUN_CHARGE_SOUND	 		= AssignSoundAndIncrementStat();
		JINX_ROCKET_INTRO_SOUND		 		= AssignSoundAndIncrementStat();
		
		LISSANDRA_FREEZE_SOUND		 		= AssignSoundAndIncrementStat();
		FROZEN_SOUND				 		= AssignSoundAndIncrementStat();
		ICE_BREAK_SMALL				 		= AssignSoundAndIncrementStat();
		ICE_BREAK_LARGE				 		= AssignSoundAndIncrementStat();
		ICE_CLAW_HIT_PLAYER_SOUND	 		= AssignSoundAndIncrementStat();
		ICE_CLAW_MOVEMENT_SOUND		 		= AssignSoundAndIncrementStat();
		LISSANDRA_CAST_ICE_CLAW_SOUND 		= AssignSoundAndIncrementStat();
		LISSANDRA_CAST_ICE_SHARD_SOUND		= AssignSoundAndIncrementStat();
		LISSANDRA_CHARGE_ICE_SHARD_SOUND	= AssignSoundAndIncrementStat();
		LISSANDRA_FREEZE_GROUND_SOUND		= AssignSoundAndIncrementStat();
		LISSANDRA_ICE_BREAK_SOUND			= AssignSoundAndIncrementStat();
		LISSANDRA_SHATTER_SOUND 			= AssignSoundAndIncrementStat();
		
		LULU_LAUGH_SOUND					= AssignSoundAndIncrementStat();
		CUPCAKE_RUN_SOUND					= AssignSoundAndIncrementStat();
		LULU_CAST_WHIMSY_SOUND				= AssignSoundAndIncrementStat();
		LULU_TRANSMOGULATE_SOUND			= AssignSoundAndIncrementStat();
		PIX_SLOWING_SOUND					= AssignSoundAndIncrementStat();
		LULU_TITLE_CARD_ENTRANCE_SOUND	 	= AssignSoundAndIncrementStat();
		
		ANNIE_TIBBERS_SOUND					= AssignSoundAndIncrementStat();
		ANNIE_BEATEN_BY_A_LITTLE_GIRL_SOUND	= AssignSoundAndIncrementStat();
		ANNIE_YOU_SMELL_LIKE_BURNING_SOUND	= AssignSoundAndIncrementStat();
		ANNIE_TAKE_THAT_SOUND				= AssignSoundAndIncrementStat();
		ANNIE_THIS_IS_FUN_SOUND				= AssignSoundAndIncrementStat();
		ANNIE_CHARGES_ACROSS_SCREEN_SOUND	= AssignSoundAndIncrementStat();
		ANNIE_CRASHES_INTO_WALL_SOUND		= AssignSoundAndIncrementStat();
		ANNIE_DISORIENTED					= AssignSoundAndIncrementStat();
		ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND	   = AssignSoundAndIncrementStat();
		ANNIE_TITLE_CARD_BURN_SOUND				   = AssignSoundAndIncrementStat();
		ANNIE_WARNING_SIREN_START_SOUND			   = AssignSoundAndIncrementStat();
		ANNIE_WARNING_SIREN_END_SOUND				= AssignSoundAndIncrementStat();
		
		BARON_SPIT_ACID_SOUND				= AssignSoundAndIncrementStat();
		BARON_DYING_SOUND					= AssignSoundAndIncrementStat();
		BARON_EATING_PORO_SOUND				= AssignSoundAndIncrementStat();
		BARON_HURT_SOUND					= AssignSoundAndIncrementStat();
		BARON_ROAR_SOUND					= AssignSoundAndIncrementStat();
		MINION_HITTING_BARON_SOUND			= AssignSoundAndIncrementStat();
		BARON_EATING_PORO_LONG_SOUND		= AssignSoundAndIncrementStat();
		BARON_EATING_PORO_LONG_BURP_SOUND	= AssignSoundAndIncrementStat();
		BARON_ACID_MELTING_TITLE_CARD_SOUND = AssignSoundAndIncrementStat();
		BARON_EATING_CHAMPION_SOUND			= AssignSoundAndIncrementStat();
		
		GANGPLANK_CANNON_BARRAGE_SOUND		= AssignSoundAndIncrementStat();
		GANGPLANK_CANNON_BARRAGE_HIT_PLAYER_SOUND = AssignSoundAndIncrementStat();
		GANGPLANK_DEATH_SOUND				= AssignSoundAndIncrementStat();
		GANGPLANK_PARRLEY_CLICK_SOUND		= AssignSoundAndIncrementStat();
		GANGPLANK_PARRLEY_IMPACT_SOUND		= AssignSoundAndIncrementStat();
		GANGPLANK_TITLE_CARD_SOUND			= AssignSoundAndIncrementStat();
		
		KATARINA_DEATH_SOUND				= AssignSoundAndIncrementStat();
		KATARINA_INTRO_SOUND				= AssignSoundAndIncrementStat();
		KATARINA_DEATH_LOTUS_SOUND			= AssignSoundAndIncrementStat();
		KATARINA_DAGGER_TOSS_SOUND			= AssignSoundAndIncrementStat();
		KATARINA_SHUNPO_SOUND				= AssignSoundAndIncrementStat();
		
		SINGED_DEATH_SOUND					= AssignSoundAndIncrementStat();
		SINGED_INTRO_SOUND					= AssignSoundAndIncrementStat();
		SINGED_FLING_FLIP_PORO_SOUND		= AssignSoundAndIncrementStat();
		SINGED_FLING_GRAB_PORO_SOUND		= AssignSoundAndIncrementStat();
		SINGED_FLING_FIRST_BOUNCE_SOUND		= AssignSoundAndIncrementStat();
		SINGED_FLING_SECOND_BOUNCE_SOUND	= AssignSoundAndIncrementStat();
		SINGED_FLING_THIRD_BOUNCE_SOUND		= AssignSoundAndIncrementStat();
		SINGED_POISON_TRAIL_SOUND			= AssignSoundAndIncrementStat();
		POISONED_PORO_SOUND					= AssignSoundAndIncrementStat();
		SINGED_SHIELD_CRACK_SOUND			= AssignSoundAndIncrementStat();
		SINGED_SHIELD_SHATTER_SOUND			= AssignSoundAndIncrementStat();
		
		TWITCH_DEATH_SOUND					= AssignSoundAndIncrementStat();
		TWITCH_INTRO_SOUND					= AssignSoundAndIncrementStat();
		TWITCH_AMBUSH_SOUND					= AssignSoundAndIncrementStat();
		TWITCH_MANHOLE_ATTACK_GRATE_SOUND	= AssignSoundAndIncrementStat();
		TWITCH_MANHOLE_ATTACK_SHOT_SOUND	= AssignSoundAndIncrementStat();
		TWITCH_VENOM_CASK_SOUND				= AssignSoundAndIncrementStat();
		
		VEIGAR_DEATH_SOUND					= AssignSoundAndIncrementStat();
		VEIGAR_INTRO_SOUND					= AssignSoundAndIncrementStat();
		VEIGAR_CHANGE_PORO_TYPE_SOUND		= AssignSoundAndIncrementStat();
		VEIGAR_EVENT_HORIZON_SOUND			= AssignSoundAndIncrementStat();
		VEIGAR_PRIMORDIAL_BURST_SOUND		= AssignSoundAndIncrementStat();
		
		VELKOZ_DEATH_SOUND					= AssignSoundAndIncrementStat();
		VELKOZ_INTRO_SOUND					= AssignSoundAndIncrementStat();
		VELKOZ_DISINTEGRATION_RAY_SOUND		= AssignSoundAndIncrementStat();
		VELKOZ_PLASMA_FISSION_SOUND			= AssignSoundAndIncrementStat();
		VELKOZ_VOID_RIFT_SOUND				= AssignSoundAndIncrementStat();
		
		ACHIEVEMENT_COMPLETE_SOUND			= AssignSoundAndIncrementStat();
		CHAMPION_UNLOCK_SOUND				= AssignSoundAndIncrementStat();
		MENU_BUTTON_CLICK_SOUND				= AssignSoundAndIncrementStat();
		SHOP_PURCHASE_SOUND					= AssignSoundAndIncrementStat();
		TALLY_SOUND							= AssignSoundAndIncrementStat();
		
		BOSS_DEFEAT_BACKGROUND_EFFECT_SOUND = AssignSoundAndIncrementStat();
		BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND = AssignSoundAndIncrementStat();
		SHOP_CHAMPION_PURCHASE_SOUND		= AssignSoundAndIncrementStat();
		WARNING_RUMBLE_SOUND			  		= AssignSoundAndIncrementStat();
		TRANSITION_DOORS_CLOSE_SOUND		= AssignSoundAndIncrementStat();
		TRANSITION_DOORS_OPEN_SOUND		 	= AssignSoundAndIncrementStat();
		// This is the 149th and last sound call, so it takes SOUND entry 148, and the SOUND list
		// must hold at least 149 names. A name appended to the end of that list would need its
		// assignment added after this line.
		MENU_SWIPE_SOUND					= AssignSoundAndIncrementStat();
	}

	/// <summary>
	/// Advances musicIndex and returns the name at that position in the manifest's MUSIC list,
	/// using the enum cast to int to pick the outer list. For example, after MAIN_THEME_MUSIC and
	/// BOSS_OPENING_MUSIC are assigned, musicIndex is 1, so the call for BOSS_THEME_MUSIC raises it
	/// to 2 and reads MUSIC entry 2. An index past the end of the list fails rather than wrapping
	/// around.
	/// </summary>
	private string AssignMusicAndIncrementStat() {
		musicIndex++;
		return AudioAssetBundleManifest.audioAssetNames[(int)AudioAssetBundleManifest.eAudioType.MUSIC][musicIndex];
	}

	/// <summary>
	/// Works like the music helper but steps soundIndex through the SOUND list. Each call consumes
	/// exactly one entry, so the number and order of calls in Awake decide which name each field
	/// gets.
	/// </summary>
	private string AssignSoundAndIncrementStat() {
		soundIndex++;
		return AudioAssetBundleManifest.audioAssetNames[(int)AudioAssetBundleManifest.eAudioType.SOUND][soundIndex];
	}

	// Music
	[HideInInspector]
	public string MAIN_THEME_MUSIC;
	/// <summary>
	/// These fields are hidden from the inspector but are still public, so Unity still serializes
	/// them. Any value a scene stores for them is overwritten in Awake, so the manifest order
	/// decides their values, not the inspector.
	/// </summary>
	[HideInInspector]
	public string BOSS_OPENING_MUSIC;
	[HideInInspector]
	public string BOSS_THEME_MUSIC;
	[HideInInspector]
	public string BOSS_VICTORY_STINGER;
	[HideInInspector]
	public string GAME_VICTORY_STINGER;
	[HideInInspector]
	public string GAME_OVER_STINGER;
	[HideInInspector]
	public string ALT_MAIN_THEME_MUSIC;
	[HideInInspector]
	public string MENU_INTRO_MUSIC;
	[HideInInspector]
	public string MENU_THEME_MUSIC;

	// Sounds
	[HideInInspector]
	public string BLITZ_POWERUP_CHEST_SOUND;
	/// <summary>
	/// The sound fields get their values in the order they are assigned in Awake, which ties each
	/// field to a position in the SOUND list. The order of these declarations has no effect.
	/// </summary>
	[HideInInspector]
	public string BLITZ_BUMP_SOUND;
	[HideInInspector]
	public string BLITZ_GRAB_SOUND;
	[HideInInspector]
	public string BLITZ_KILL_BOSS_SOUND;
	[HideInInspector]
	public string BLITZ_PUNCH_BOSS_SOUND;
	[HideInInspector]
	public string BLITZ_RETRACT_SOUND;
	[HideInInspector]
	public string BLITZ_LIFE_LOST_SOUND;
	[HideInInspector]
	public string BLITZ_CUPCAKE_TRANSFORM_SOUND;
	[HideInInspector]
	public string BLITZ_POWERUP_SLOW_SOUND;
	[HideInInspector]
	public string BLITZ_EXTRA_LIFE_SOUND;
	[HideInInspector]
	public string BLITZ_STUN_SOUND;
	[HideInInspector]
	public string BLITZ_PUNCH_BARRIER_SOUND;
	[HideInInspector]
	public string BLITZ_OVERDRIVE_SOUND;
	[HideInInspector]
	public string THRESH_GRAB_SOUND;
	[HideInInspector]
	public string THRESH_RETRACT_SOUND;
	[HideInInspector]
	public string THRESH_FLAY_SOUND;
	[HideInInspector]
	public string THRESH_HOOK_SOUND;
	[HideInInspector]
	public string THRESH_BUMP_SOUND;
	[HideInInspector]
	public string THRESH_UPPERCUT_SOUND;
	[HideInInspector]
	public string NAUTILUS_CAPTURE_SOUND;
	[HideInInspector]
	public string NAUTILUS_GRAB_SOUND;
	[HideInInspector]
	public string NAUTILUS_UPPERCUT_SOUND;
	[HideInInspector]
	public string NAUTILUS_BUMP_SOUND;
	[HideInInspector]
	public string NAUTILUS_STUN_SOUND;
	[HideInInspector]
	public string URF_CLAPPING_DEATH_SOUND;
	[HideInInspector]
	public string URF_FLIP_PORO_SOUND;
	[HideInInspector]
	public string URF_RESULTS_SCREEN_SOUND;
	[HideInInspector]
	public string PORO_ICE_CLAW_HIT_SOUND;
	[HideInInspector]
	public string PORO_FLAME_ON_SOUND;
	[HideInInspector]
	public string PORO_SHIELD_BREAK_SOUND;
	[HideInInspector]
	public string PORO_HAPPY_1_SOUND;
	[HideInInspector]
	public string PORO_HAPPY_2_SOUND;
	[HideInInspector]
	public string PORO_HAPPY_3_SOUND;
	[HideInInspector]
	public string PORO_HAPPY_4_SOUND;
	[HideInInspector]
	public string PORO_HAPPY_5_SOUND;
	[HideInInspector]
	public string PORO_HAPPY_6_SOUND;
	[HideInInspector]
	public string PORO_BUMP_SOUND;
	[HideInInspector]
	public string PIRATE_GOLD_SCATTER_SOUND;
	[HideInInspector]
	public string PIRATE_GOLD_PICKUP_SOUND;
	[HideInInspector]
	public string PORO_POWERUP_SPAWN_SOUND;
	[HideInInspector]
	public string POWERUP_CHARGE_UP_SOUND;
	[HideInInspector]
	public string BRAUM_BUMP_SOUND;
	[HideInInspector]
	public string BRAUM_INTRO_SOUND;
	[HideInInspector]
	public string PORO_SNAX_SOUND;
	[HideInInspector]
	public string BOSS_LANDS_SOUND;
	[HideInInspector]
	public string BOSS_GETTING_UP_SOUND;
	[HideInInspector]
	public string BOSS_SUMMONING_POROS_SOUND;
	[HideInInspector]
	public string BOSS_TITLE_CARD_EXIT;
	[HideInInspector]
	public string BOSS_DEATH_SCREAM_SOUND;
	[HideInInspector]
	public string BOSS_DEATH_SCREAM_YOUNG_SOUND;
	[HideInInspector]
	public string CHOMPER_EXPLOSION_SOUND;
	[HideInInspector]
	public string JINX_STUN_GUN_HIT_SOUND;
	[HideInInspector]
	public string JINX_CATCH_SOUND;
	[HideInInspector]
	public string JINX_TOSS_CHOMPER_SOUND;
	[HideInInspector]
	public string JINX_STUN_GUN_FIRE_SOUND;
	[HideInInspector]
	public string JINX_ZAP_SOUND;
	[HideInInspector]
	public string JINX_TITLE_CARD_ENTRANCE;
	[HideInInspector]
	public string JINX_STUN_GUN_CHARGE_SOUND;
	[HideInInspector]
	public string JINX_ROCKET_INTRO_SOUND;
	[HideInInspector]
	public string LISSANDRA_FREEZE_SOUND;
	[HideInInspector]
	public string FROZEN_SOUND;
	[HideInInspector]
	public string ICE_BREAK_SMALL;
	[HideInInspector]
	public string ICE_BREAK_LARGE;
	[HideInInspector]
	public string ICE_CLAW_HIT_PLAYER_SOUND;
	[HideInInspector]
	public string ICE_CLAW_MOVEMENT_SOUND;
	[HideInInspector]
	public string LISSANDRA_CAST_ICE_CLAW_SOUND;
	[HideInInspector]
	public string LISSANDRA_CAST_ICE_SHARD_SOUND;
	[HideInInspector]
	public string LISSANDRA_CHARGE_ICE_SHARD_SOUND;
	[HideInInspector]
	public string LISSANDRA_FREEZE_GROUND_SOUND;
	[HideInInspector]
	public string LISSANDRA_ICE_BREAK_SOUND;
	[HideInInspector]
	public string LISSANDRA_SHATTER_SOUND;
	[HideInInspector]
	public string LULU_LAUGH_SOUND;
	[HideInInspector]
	public string CUPCAKE_RUN_SOUND;
	[HideInInspector]
	public string LULU_CAST_WHIMSY_SOUND;
	[HideInInspector]
	public string LULU_TRANSMOGULATE_SOUND;
	[HideInInspector]
	public string PIX_SLOWING_SOUND;
	[HideInInspector]
	public string LULU_TITLE_CARD_ENTRANCE_SOUND;
	[HideInInspector]
	public string ANNIE_TIBBERS_SOUND;
	[HideInInspector]
	public string ANNIE_BEATEN_BY_A_LITTLE_GIRL_SOUND;
	[HideInInspector]
	public string ANNIE_YOU_SMELL_LIKE_BURNING_SOUND;
	[HideInInspector]
	public string ANNIE_TAKE_THAT_SOUND;
	[HideInInspector]
	public string ANNIE_THIS_IS_FUN_SOUND;
	[HideInInspector]
	public string ANNIE_CHARGES_ACROSS_SCREEN_SOUND;
	[HideInInspector]
	public string ANNIE_CRASHES_INTO_WALL_SOUND;
	[HideInInspector]
	public string ANNIE_DISORIENTED;
	[HideInInspector]
	public string ANNIE_PREPARES_TO_RUN_OFFSCREEN_SOUND;
	[HideInInspector]
	public string ANNIE_TITLE_CARD_BURN_SOUND;
	[HideInInspector]
	public string ANNIE_WARNING_SIREN_START_SOUND;
	[HideInInspector]
	public string ANNIE_WARNING_SIREN_END_SOUND;
	[HideInInspector]
	public string BARON_SPIT_ACID_SOUND;
	[HideInInspector]
	public string BARON_DYING_SOUND;
	[HideInInspector]
	public string BARON_EATING_PORO_SOUND;
	[HideInInspector]
	public string BARON_HURT_SOUND;
	[HideInInspector]
	public string BARON_ROAR_SOUND;
	[HideInInspector]
	public string MINION_HITTING_BARON_SOUND;
	[HideInInspector]
	public string BARON_EATING_PORO_LONG_SOUND;
	[HideInInspector]
	public string BARON_EATING_PORO_LONG_BURP_SOUND;
	[HideInInspector]
	public string BARON_ACID_MELTING_TITLE_CARD_SOUND;
	[HideInInspector]
	public string BARON_EATING_CHAMPION_SOUND;
	[HideInInspector]
	public string GANGPLANK_CANNON_BARRAGE_SOUND;
	[HideInInspector]
	public string GANGPLANK_CANNON_BARRAGE_HIT_PLAYER_SOUND;
	[HideInInspector]
	public string GANGPLANK_DEATH_SOUND;
	[HideInInspector]
	public string GANGPLANK_PARRLEY_CLICK_SOUND;
	[HideInInspector]
	public string GANGPLANK_PARRLEY_IMPACT_SOUND;
	[HideInInspector]
	public string GANGPLANK_TITLE_CARD_SOUND;
	[HideInInspector]
	public string KATARINA_DEATH_SOUND;
	[HideInInspector]
	public string KATARINA_INTRO_SOUND;
	[HideInInspector]
	public string KATARINA_DEATH_LOTUS_SOUND;
	[HideInInspector]
	public string KATARINA_DAGGER_TOSS_SOUND;
	[HideInInspector]
	public string KATARINA_SHUNPO_SOUND;
	[HideInInspector]
	public string SINGED_DEATH_SOUND;
	[HideInInspector]
	public string SINGED_INTRO_SOUND;
	[HideInInspector]
	public string SINGED_FLING_FLIP_PORO_SOUND;
	[HideInInspector]
	public string SINGED_FLING_GRAB_PORO_SOUND;
	[HideInInspector]
	public string SINGED_FLING_FIRST_BOUNCE_SOUND;
	[HideInInspector]
	public string SINGED_FLING_SECOND_BOUNCE_SOUND;
	[HideInInspector]
	public string SINGED_FLING_THIRD_BOUNCE_SOUND;
	[HideInInspector]
	public string SINGED_POISON_TRAIL_SOUND;
	[HideInInspector]
	public string POISONED_PORO_SOUND;
	[HideInInspector]
	public string SINGED_SHIELD_CRACK_SOUND;
	[HideInInspector]
	public string SINGED_SHIELD_SHATTER_SOUND;
	[HideInInspector]
	public string TWITCH_DEATH_SOUND;
	[HideInInspector]
	public string TWITCH_INTRO_SOUND;
	[HideInInspector]
	public string TWITCH_AMBUSH_SOUND;
	[HideInInspector]
	public string TWITCH_MANHOLE_ATTACK_GRATE_SOUND;
	[HideInInspector]
	public string TWITCH_MANHOLE_ATTACK_SHOT_SOUND;
	[HideInInspector]
	public string TWITCH_VENOM_CASK_SOUND;
	[HideInInspector]
	public string VEIGAR_DEATH_SOUND;
	[HideInInspector]
	public string VEIGAR_INTRO_SOUND;
	[HideInInspector]
	public string VEIGAR_CHANGE_PORO_TYPE_SOUND;
	[HideInInspector]
	public string VEIGAR_EVENT_HORIZON_SOUND;
	[HideInInspector]
	public string VEIGAR_PRIMORDIAL_BURST_SOUND;
	[HideInInspector]
	public string VELKOZ_DEATH_SOUND;
	[HideInInspector]
	public string VELKOZ_INTRO_SOUND;
	[HideInInspector]
	public string VELKOZ_DISINTEGRATION_RAY_SOUND;
	[HideInInspector]
	public string VELKOZ_PLASMA_FISSION_SOUND;
	[HideInInspector]
	public string VELKOZ_VOID_RIFT_SOUND;
	[HideInInspector]
	public string ACHIEVEMENT_COMPLETE_SOUND;
	[HideInInspector]
	public string CHAMPION_UNLOCK_SOUND;
	[HideInInspector]
	public string MENU_BUTTON_CLICK_SOUND;
	[HideInInspector]
	public string SHOP_PURCHASE_SOUND;
	[HideInInspector]
	public string TALLY_SOUND;
	[HideInInspector]
	public string BOSS_DEFEAT_BACKGROUND_EFFECT_SOUND;
	[HideInInspector]
	public string BOSS_DEFEAT_BACKGROUND_EFFECT_SHEEN_SOUND;
	[HideInInspector]
	public string SHOP_CHAMPION_PURCHASE_SOUND;
	[HideInInspector]
	public string WARNING_RUMBLE_SOUND;
	[HideInInspector]
	public string TRANSITION_DOORS_CLOSE_SOUND;
	[HideInInspector]
	public string TRANSITION_DOORS_OPEN_SOUND;
	[HideInInspector]
	public string MENU_SWIPE_SOUND;

	/// <summary>
	/// Holds the position of the last name taken from the MUSIC list, where -1 means none yet. Only
	/// Awake and AssignMusicAndIncrementStat touch it.
	/// </summary>
	private int musicIndex;
	/// <summary>
	/// Holds the position of the last name taken from the SOUND list, with the same -1 start as
	/// musicIndex. Only Awake and AssignSoundAndIncrementStat touch it.
	/// </summary>
	private int soundIndex;
	
	// Screens
	public int TITLE_SCREEN_INDEX					= 1;
	/// <summary>
	/// With TITLE_SCREEN_INDEX above, these screen indices default to 1 through 4. They are public
	/// and not hidden, so a value saved in the scene or prefab takes precedence over the
	/// initializer written here.
	/// </summary>
	public int INTRO_COMIC_SCREEN_INDEX				= 2;
	public int SETUP_SCREEN_INDEX					= 3;
	public int GAME_SCREEN_INDEX					= 4;
	/// <summary>
	/// This field has no initializer and is hidden, so unless the scene has serialized a value for
	/// it, it keeps the int default of 0.
	/// </summary>
	[HideInInspector]
	public int INFINITE_MODE_LEADERBOARD_INDEX;

	// Save Data Constants
	[HideInInspector]
	public string SAVE_DATA_ENCRYPTION_PASSWORD		= "SAVE_DATA_PASSWORD_PLACEHOLDER";
	/// <summary>
	/// Other code sees only the string values, not the field names. Changing a value means lookups
	/// made with the new string no longer match anything stored under the old one. Hidden fields
	/// are still serialized, so a value already saved in a scene or prefab can override an edited
	/// initializer here.
	/// </summary>
	[HideInInspector]
	public string MUSIC_ENABLED_KEY					= "musicEnabled";
	[HideInInspector]
	public string SOUNDS_ENABLED_KEY				= "soundsEnabled";
	[HideInInspector]
	public string LANGUAGE_KEY						= "language";
	[HideInInspector]
	public string HIGH_SCORE_KEY					= "highScore";
	[HideInInspector]
	public string TOTAL_GOLD_KEY					= "totalGold";
	[HideInInspector]
	public string LIFETIME_GOLD_KEY					= "lifetimeGold";
	[HideInInspector]
	public string HAS_SEEN_TUTORIAL_KEY				= "hasSeenTutorial";
	[HideInInspector]
	public string HAS_SEEN_INTRO_COMIC_KEY			= "hasSeenIntroComic";
	[HideInInspector]
	public string NUM_GAMES_SEEN_BUMP_TUTORIAL_KEY	= "numGamesSeenBumpTutorial";
	
	/// <summary>
	/// Each key needs its own distinct string. If two fields shared a value, both names would read
	/// and write the same stored entry.
	/// </summary>
	[HideInInspector]
	public string UPGRADE_ONE_KEY					= "upgradeOne";
	[HideInInspector]
	public string UPGRADE_TWO_KEY					= "upgradeTwo";
	[HideInInspector]
	public string HAS_PURCHASED_UPGRADE_KEY			= "hasPurchasedUpgradeNo";
	[HideInInspector]
	public string HAS_SHOWN_RESULTS_SCREEN_CALLOUT_KEY = "hasShownResultsScreenCallout";

	/// <summary>
	/// These champion keys follow the same rule as the other keys: only the string value counts, so
	/// the value must stay the same for stored entries to keep matching.
	/// </summary>
	[HideInInspector]
	public string HAS_PURCHASED_CHAMPION_KEY		= "hasPurchasedChampion";
	[HideInInspector]
	public string HAS_SHOWN_NOTIFICATION_FOR_CHAMPION_KEY = "hasShownNotificationForChampion";
	[HideInInspector]
	public string HAS_HAD_PERFECT_RUN_WITH_CHAMPION_KEY	  = "hasHadPerfectRunWithChampion";
	[HideInInspector]
	public string CURRENT_CHAMPION_KEY				= "currentChampion";
	
	// Achievements
	[HideInInspector]
	public string HAS_PLAYED_AS_THRESH_KEY			= "hasPlayedAsThresh";
	/// <summary>
	/// Same pattern as HAS_PLAYED_AS_THRESH_KEY above: a fixed camel-case string per character,
	/// hidden from the inspector but still serialized.
	/// </summary>
	[HideInInspector]
	public string HAS_PLAYED_AS_NAUTILUS_KEY		= "hasPlayedAsNautilus";
	[HideInInspector]
	public string HAS_PLAYED_AS_URF_KEY				= "hasPlayedAsUrf";

	// Gameplay Constants
	public float TIME_BETWEEN_LANE_MOVEMENT;
	/// <summary>
	/// These gameplay numbers have no initializers, so their values come from the component as
	/// saved in the scene or prefab. Any value left unset in the inspector stays 0.
	/// </summary>
	public float STATIC_TIME_ON_SCREEN;
	public float MAX_STATIC_TIME_ON_SCREEN;
	public float TIME_UNTIL_MAX_SPEED;

	/// <summary>
	/// The per-type on-screen times and the gold amounts below are plain inspector values. This
	/// class neither checks their ranges nor relates them to one another.
	/// </summary>
	public float SLOW_TIME_ON_SCREEN;
	public float MEDIUM_TIME_ON_SCREEN;
	public float FAST_TIME_ON_SCREEN;
	public float ARMORED_TIME_ON_SCREEN;
	public float MAGE_TIME_ON_SCREEN;
	public float FIRE_TIME_ON_SCREEN;
	public float GHOST_TIME_ON_SCREEN;
	public float PIRATE_TIME_ON_SCREEN;
	public float WAR_MAGE_TIME_ON_SCREEN;
	public float TRAP_TIME_ON_SCREEN;
	public float FAT_TIME_ON_SCREEN;
	public float POISON_TIME_ON_SCREEN;
	public float MINION_IN_PORO_SUIT_TIME_ON_SCREEN;
	public float TIME_TO_SHOOT_GRAB;
	public float TIME_TO_RETRACT_GRAB;
	public float TIME_TO_RETURN_TO_RIGHT;
	public float RETURN_TIME_ADJUSTMENT;
	public float MAX_RETURN_TIME_ADJUSTMENT;
	public float STUN_TIME;

	public int FAST_GOLD;
	public int MEDIUM_GOLD;
	public int SLOW_GOLD;
	public int STATIC_GOLD;
	public int FAST_GRAFFITI_GOLD;
	public int MEDIUM_GRAFFITI_GOLD;
	public int SLOW_GRAFFITI_GOLD;
	public int ARMORED_GOLD;
	public int FIRE_GOLD;
	public int MAGE_GOLD;
	public int FAST_MINION_GOLD;
	public int MEDIUM_MINION_GOLD;
	public int SLOW_MINION_GOLD;
	public int GHOST_GOLD;
	public int PIRATE_GOLD;
	public int WAR_MAGE_GOLD;
	public int TRAP_GOLD;
	public int FAT_GOLD;
	public int POISON_GOLD;
	public int ANGEL_GOLD;
	public int SINGED_GOLD;
	public int JINX_GOLD;
	public int LULU_GOLD;
	public int LISSANDRA_GOLD;
	public int VEIGAR_GOLD;
	public int GANGPLANK_GOLD;
	public int TWITCH_GOLD;
	public int VELKOZ_GOLD;
	public int ANNIE_GOLD;
	public int KATARINA_GOLD;
	public int NASHOR_GOLD;
	public int PIRATE_COIN_GOLD;
	/// <summary>
	/// Nothing in this class requires STARTING_LIVES to be at or below MAX_LIVES, or
	/// POROS_FOR_EXTRA_LIFE to be above zero; these values are read as they are set.
	/// </summary>
	public int STARTING_LIVES;
	public int POROS_FOR_EXTRA_LIFE;
	public int EXTRA_LIFE_PICKUP_GOLD;
	public int MAX_LIVES;
	public int NUM_ROW_CLEARS_FOR_POWERUP;
	public int TIME_TO_WAIT_AFTER_BOUNCE;
	public float TIME_BETWEEN_NEW_PORO_SPAWNS;
	public int NUM_LANES;
	/// <summary>
	/// A LayerMask holds one bit per layer, so a mask left unset in the inspector is 0 and matches
	/// no layer.
	/// </summary>
	public LayerMask GRABBABLE_LAYER;
	public LayerMask PLAYER_LAYER;
	public float GAME_OVER_SPEED;
	/// <summary>
	/// Unlike the screen indices declared earlier, this one has no initializer, so it takes the
	/// inspector value, or 0 if none was set.
	/// </summary>
	public int PRELOADER_SCREEN_INDEX;
	public float BASE_MOVEMENT_SPEED;
	public float BOOTS_OF_MOBILITY_BONUS;
	public float RUNE_OF_TENACITY_BONUS;
	public float BASE_GRAB_LENGTH;
	public float NEEDLESSLY_LONG_REACH_BONUS;
	public int NUM_GRABS_FOR_VOID_STAFF;

	// Google Play ID's
	[HideInInspector]
	public Dictionary<string, string> GOOGLE_PLAY_ACHIEVEMENT_IDS;

	/// <summary>
	/// Replaces the field with a new Dictionary and adds fifty entries, each mapping a dotted
	/// achievement key to its Google Play ID, with the values numbered 01 to 50 in the order they
	/// are added. Because the field is given a new object, code that still holds the previous map
	/// keeps the old one. Dictionary.Add throws on a repeated key, so a duplicate would stop the
	/// call with the map only partly filled, and when called from Awake the music and sound
	/// assignments would not run.
	/// </summary>
	public void PopulateGooglePlayIDList() {
		GOOGLE_PLAY_ACHIEVEMENT_IDS = new Dictionary<string, string>();

		// The default string comparer matches keys exactly and case-sensitively. Looking up a key
		// not listed here throws from the indexer or returns false from TryGetValue.
		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("as.long.as.it.takes",
										"ACHIEVEMENT_ID_01");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("six.figures",
										"ACHIEVEMENT_ID_02");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("a.cool.million",
										"ACHIEVEMENT_ID_03");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("big.spender",
										"ACHIEVEMENT_ID_04");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("golden.golem",
										"ACHIEVEMENT_ID_05");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("still.a.death.sentence",
										"ACHIEVEMENT_ID_06");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("from.the.deep",
										"ACHIEVEMENT_ID_07");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("relentless",
										"ACHIEVEMENT_ID_08");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("whats.the.crank.button",
										"ACHIEVEMENT_ID_09");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("magecranked",
										"ACHIEVEMENT_ID_10");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("fire.fighter",
										"ACHIEVEMENT_ID_11");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("passed.gas",
										"ACHIEVEMENT_ID_12");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("chased.singed.cranked.anyway",
										"ACHIEVEMENT_ID_13");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("jinxd",
										"ACHIEVEMENT_ID_14");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("tastes.purple",
										"ACHIEVEMENT_ID_15");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("smooth.as.ice",
										"ACHIEVEMENT_ID_16");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("dark.doesnt.matter",
										"ACHIEVEMENT_ID_17");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("orange.peeled",
										"ACHIEVEMENT_ID_18");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("he.was.hiding",
										"ACHIEVEMENT_ID_19");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("eye.wide.shut",
										"ACHIEVEMENT_ID_20");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("kids.these.days",
										"ACHIEVEMENT_ID_21");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("femme.fatality",
										"ACHIEVEMENT_ID_22");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("solod.baron",
										"ACHIEVEMENT_ID_23");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("double.kill",
										"ACHIEVEMENT_ID_24");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("triple.kill",
										"ACHIEVEMENT_ID_25");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("quad.kill",
										"ACHIEVEMENT_ID_26");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("penta.kill",
										"ACHIEVEMENT_ID_27");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("shunpo.this",
										"ACHIEVEMENT_ID_28");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("vroom.vroom",
										"ACHIEVEMENT_ID_29");
		
		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("champion.of.the.poros",
										"ACHIEVEMENT_ID_30");
		
		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("infinitys.edge",
										"ACHIEVEMENT_ID_31");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("your.crank.will.come",
										"ACHIEVEMENT_ID_32");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("overdrive",
										"ACHIEVEMENT_ID_33");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("untouchable",
										"ACHIEVEMENT_ID_34");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("poroport",
										"ACHIEVEMENT_ID_35");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("divine.intervention",
										"ACHIEVEMENT_ID_36");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("cardio",
										"ACHIEVEMENT_ID_37");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("two.for.one",
										"ACHIEVEMENT_ID_38");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("boom.boom",
										"ACHIEVEMENT_ID_39");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("personal.trainer",
										"ACHIEVEMENT_ID_40");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("ghost.bustin",
										"ACHIEVEMENT_ID_41");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("manly.support",
										"ACHIEVEMENT_ID_42");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("wheres.braum.when.you.need.him",
										"ACHIEVEMENT_ID_43");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("trust.exercise",
										"ACHIEVEMENT_ID_44");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("snax.em.and.snag.em",
										"ACHIEVEMENT_ID_45");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("sniper",
										"ACHIEVEMENT_ID_46");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("thar.be.treasure",
										"ACHIEVEMENT_ID_47");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("a.ghastly.sight",
										"ACHIEVEMENT_ID_48");

		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("staggering",
										"ACHIEVEMENT_ID_49");

		// This is the last of the fifty entries. A new achievement needs a key not already used
		// above, or the Add call throws.
		GOOGLE_PLAY_ACHIEVEMENT_IDS.Add("chill",
										"ACHIEVEMENT_ID_50");
	}
}
