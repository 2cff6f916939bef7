/*
 * Keeps named integer counters for gameplay events in one static dictionary shared by every
 * instance, and mirrors it to SaveDataManager under keys prefixed with "Stats-". LoadStatistics
 * must run before any read or write: InitializeStatistics rebuilds the table with every known key
 * set to zero, then PopulateStatistics overwrites each entry with the saved value. Callers change
 * counters through SetStatistic or IncrementStatistic and read them through GetStatistic or the
 * summing properties at the end. The component reloads the table on Awake and on each level load,
 * and writes the whole table back on pause and on quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatisticsManager : MonoBehaviour {

	#region Hashkeys
	/// <summary>
	/// Each string below is both the dictionary key and, after the "Stats-" prefix, the saved-data
	/// key. Changing a value detaches that counter from whatever was already saved under the old
	/// string.
	/// </summary>
	public static string numWhitePorosCaughtKey = "numWhitePorosCaught";
	public static string numTanPorosCaughtKey = "numTanPorosCaught";
	public static string numBrownPorosCaughtKey = "numBrownPorosCaught";
	public static string numSleepingPorosCaughtKey = "numSleepingPorosCaught";
	public static string numArmoredPorosCaughtKey = "numArmoredPorosCaught";
	public static string numMagePorosCaughtKey = "numMagePorosCaught";
	public static string numFirePorosCaughtKey = "numFirePorosCaught";
	public static string numWhiteGraffitiPorosCaughtKey = "numWhiteGraffitiPorosCaught";
	public static string numTanGraffitiPorosCaughtKey = "numTanGraffitiPorosCaught";
	public static string numBrownGraffitiPorosCaughtKey = "numBrownGraffitiPorosCaught";
	public static string numGhostPorosCaughtKey = "numGhostPorosCaught";
	public static string numPiratePorosCaughtKey = "numPiratePorosCaught";
	public static string numWarMagePorosCaughtKey = "numWarMagePorosCaught";
	public static string numTrapPorosCaughtKey = "numTrapPorosCaught";
	public static string numFatPorosCaughtKey = "numFatPorosCaught";
	public static string numPoisonPorosCaughtKey = "numPoisonPorosCaught";
	public static string numAngelPorosCaughtKey = "numAngelPorosCaught";
	
	/// <summary>
	/// This group has sixteen entries, one fewer than the caught and lost groups, because it has no
	/// sleeping variant. numRowsBumped sums exactly these sixteen.
	/// </summary>
	public static string numWhiteRowsBumpedKey = "numWhiteRowsBumped";
	public static string numTanRowsBumpedKey = "numTanRowsBumped";
	public static string numBrownRowsBumpedKey = "numBrownRowsBumped";
	public static string numArmoredRowsBumpedKey = "numArmoredRowsBumped";
	public static string numMageRowsBumpedKey = "numMageRowsBumped";
	public static string numFireRowsBumpedKey = "numFireRowsBumped";
	public static string numWhiteGraffitiRowsBumpedKey = "numWhiteGraffitiRowsBumped";
	public static string numTanGraffitiRowsBumpedKey = "numTanGraffitiRowsBumped";
	public static string numBrownGraffitiRowsBumpedKey = "numBrownGraffitiRowsBumped";
	public static string numGhostRowsBumpedKey = "numGhostRowsBumped";
	public static string numPirateRowsBumpedKey = "numPirateRowsBumped";
	public static string numWarMageRowsBumpedKey = "numWarMageRowsBumped";
	public static string numTrapRowsBumpedKey = "numTrapRowsBumped";
	public static string numFatRowsBumpedKey = "numFatRowsBumped";
	public static string numPoisonRowsBumpedKey = "numPoisonRowsBumped";
	public static string numAngelRowsBumpedKey = "numAngelRowsBumped";
	
	/// <summary>
	/// The lost group lists the same seventeen types as the caught group, in the same order.
	/// </summary>
	public static string numWhitePorosLostKey = "numWhitePorosLost";
	public static string numTanPorosLostKey = "numTanPorosLost";
	public static string numBrownPorosLostKey = "numBrownPorosLost";
	public static string numSleepingPorosLostKey = "numSleepingPorosLost";
	public static string numArmoredPorosLostKey = "numArmoredPorosLost";
	public static string numMagePorosLostKey = "numMagePorosLost";
	public static string numFirePorosLostKey = "numFirePorosLost";
	public static string numWhiteGraffitiPorosLostKey = "numWhiteGraffitiPorosLost";
	public static string numTanGraffitiPorosLostKey = "numTanGraffitiPorosLost";
	public static string numBrownGraffitiPorosLostKey = "numBrownGraffitiPorosLost";
	public static string numGhostPorosLostKey = "numGhostPorosLost";
	public static string numPiratePorosLostKey = "numPiratePorosLost";
	public static string numWarMagePorosLostKey = "numWarMagePorosLost";
	public static string numTrapPorosLostKey = "numTrapPorosLost";
	public static string numFatPorosLostKey = "numFatPorosLost";
	public static string numPoisonPorosLostKey = "numPoisonPorosLost";
	public static string numAngelPorosLostKey = "numAngelPorosLost";

	public static string numIceDestroyedKey = "numIceDestroyed";
	
	/// <summary>
	/// These counters and the hit counters below are standalone and are not summed by any property
	/// here.
	/// </summary>
	public static string numPorosGrabbedWithArmorKey = "numPorosGrabbedWithArmor";
	public static string numPorosGrabbedWithBarrierKey = "numPorosGrabbedWithBarrier";
	public static string numPorosGrabbedOnFireKey = "numPorosGrabbedOnFire";
	
	public static string numArmorsBumpedOffKey = "numArmorsBumpedOff";
	
	public static string numIceBumpedOffKey = "numIceBumpedOff";
	public static string numTreeStumpsHitKey = "numTreeStumpsHit";
	public static string numIcePillarsHitKey = "numIcePillarsHit";
	public static string numPoroSkeletonsHitKey = "numPoroSkeletonsHit";
	
	/// <summary>
	/// Each opponent has one encounter counter plus one victory counter per playable champion. The
	/// matching numXVictories property sums only the three victory counters, never the encounter
	/// counter.
	/// </summary>
	public static string numJinxEncountersKey = "numJinxEncounters";
	public static string numJinxVictoriesAsBlitzKey = "numJinxVictoriesAsBlitz";
	public static string numJinxVictoriesAsThreshKey = "numJinxVictoriesAsThresh";
	public static string numJinxVictoriesAsNautilusKey = "numJinxVictoriesAsNautilus";
	
	public static string numLissandraEncountersKey = "numLissandraEncounters";
	public static string numLissandraVictoriesAsBlitzKey = "numLissandraVictoriesAsBlitz";
	public static string numLissandraVictoriesAsThreshKey = "numLissandraVictoriesAsThresh";
	public static string numLissandraVictoriesAsNautilusKey = "numLissandraVictoriesAsNautilus";
	
	public static string numAnnieEncountersKey = "numAnnieEncounters";
	public static string numAnnieVictoriesAsBlitzKey = "numAnnieVictoriesAsBlitz";
	public static string numAnnieVictoriesAsThreshKey = "numAnnieVictoriesAsThresh";
	public static string numAnnieVictoriesAsNautilusKey = "numAnnieVictoriesAsNautilus";
	
	public static string numLuluEncountersKey = "numLuluEncounters";
	public static string numLuluVictoriesAsBlitzKey = "numLuluVictoriesAsBlitz";
	public static string numLuluVictoriesAsThreshKey = "numLuluVictoriesAsThresh";
	public static string numLuluVictoriesAsNautilusKey = "numLuluVictoriesAsNautilus";
	
	public static string numBaronNashorEncountersKey = "numBaronNashorEncounters";
	public static string numBaronNashorVictoriesAsBlitzKey = "numBaronNashorVictoriesAsBlitz";
	public static string numBaronNashorVictoriesAsThreshKey = "numBaronNashorVictoriesAsThresh";
	public static string numBaronNashorVictoriesAsNautilusKey = "numBaronNashorVictoriesAsNautilus";
	
	public static string numGangplankEncountersKey = "numGangplankEncounters";
	public static string numGangplankVictoriesAsBlitzKey = "numGangplankVictoriesAsBlitz";
	public static string numGangplankVictoriesAsThreshKey = "numGangplankVictoriesAsThresh";
	public static string numGangplankVictoriesAsNautilusKey = "numGangplankVictoriesAsNautilus";
	
	public static string numVeigarEncountersKey = "numVeigarEncounters";
	public static string numVeigarVictoriesAsBlitzKey = "numVeigarVictoriesAsBlitz";
	public static string numVeigarVictoriesAsThreshKey = "numVeigarVictoriesAsThresh";
	public static string numVeigarVictoriesAsNautilusKey = "numVeigarVictoriesAsNautilus";
	
	public static string numSingedEncountersKey = "numSingedEncounters";
	public static string numSingedVictoriesAsBlitzKey = "numSingedVictoriesAsBlitz";
	public static string numSingedVictoriesAsThreshKey = "numSingedVictoriesAsThresh";
	public static string numSingedVictoriesAsNautilusKey = "numSingedVictoriesAsNautilus";
	
	public static string numTwitchEncountersKey = "numTwitchEncounters";
	public static string numTwitchVictoriesAsBlitzKey = "numTwitchVictoriesAsBlitz";
	public static string numTwitchVictoriesAsThreshKey = "numTwitchVictoriesAsThresh";
	public static string numTwitchVictoriesAsNautilusKey = "numTwitchVictoriesAsNautilus";
	
	public static string numKatarinaEncountersKey = "numKatarinaEncounters";
	public static string numKatarinaVictoriesAsBlitzKey = "numKatarinaVictoriesAsBlitz";
	public static string numKatarinaVictoriesAsThreshKey = "numKatarinaVictoriesAsThresh";
	public static string numKatarinaVictoriesAsNautilusKey = "numKatarinaVictoriesAsNautilus";
	
	public static string numVelKozEncountersKey = "numVelKozEncounters";
	public static string numVelKozVictoriesAsBlitzKey = "numVelKozVictoriesAsBlitz";
	public static string numVelKozVictoriesAsThreshKey = "numVelKozVictoriesAsThresh";
	public static string numVelKozVictoriesAsNautilusKey = "numVelKozVictoriesAsNautilus";
	
	/// <summary>
	/// This is a single counter with no per-type breakdown and no summing property.
	/// </summary>
	public static string powerupsMissedKey = "powerupsMissed";
	
	/// <summary>
	/// The stored strings take the form numTimeGamesBeatenAs..., and those strings are what save
	/// lookups use. Keep them as written even though the field names read differently.
	/// </summary>
	public static string numTimesGameBeatenAsBlitzKey = "numTimeGamesBeatenAsBlitz";
	public static string numTimesGameBeatenAsThreshKey = "numTimeGamesBeatenAsThresh";
	public static string numTimesGameBeatenAsNautilusKey = "numTimeGamesBeatenAsNautilus";

	#endregion

	/// <summary>
	/// Because the field is static, all instances and static callers share one table. It is null
	/// until InitializeStatistics first runs, so any get or set before then throws
	/// NullReferenceException.
	/// </summary>
	private static Dictionary<string, int> statistics;

	/// <summary>
	/// Loading in Awake fills the table before any Start method in the scene runs. Another
	/// component's Awake may still run first, so it must not read statistics.
	/// </summary>
	private void Awake() {
		LoadStatistics();
	}

	/// <summary>
	/// Each level load rebuilds the table from saved data. Counter changes made with save set to
	/// false since the last SaveStatistics are replaced by the stored values.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		LoadStatistics();
	}

	/// <summary>
	/// Writes the full table on quit so that counters changed without saving are handed to
	/// SaveDataManager.
	/// </summary>
	private void OnApplicationQuit() {
		SaveStatistics();
	}

	/// <summary>
	/// pauseStatus is not checked, so this saves both when the application pauses and when it
	/// resumes.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		SaveStatistics();
	}

	/// <summary>
	/// The order matters: InitializeStatistics creates the dictionary and the key set that
	/// PopulateStatistics iterates. Calling PopulateStatistics alone before the first
	/// initialization would hit a null table.
	/// </summary>
	public static void LoadStatistics() {
		InitializeStatistics();
		PopulateStatistics();
	}

	/// <summary>
	/// Defines which counters exist. Only keys registered here are loaded by PopulateStatistics,
	/// and GetStatistic or IncrementStatistic on any other key throws KeyNotFoundException. A new
	/// statistic needs both a key field and a line here. Passing false for save keeps this all-zero
	/// table from being written over the stored values before they are read back.
	/// </summary>
	public static void InitializeStatistics() {
		// A fresh dictionary discards every in-memory value, including values that were never
		// saved.
		statistics = new Dictionary<string, int>();

		SetStatistic(numWhitePorosCaughtKey, 0, false);
		SetStatistic(numTanPorosCaughtKey, 0, false);
		SetStatistic(numBrownPorosCaughtKey, 0, false);
		SetStatistic(numSleepingPorosCaughtKey, 0, false);
		SetStatistic(numArmoredPorosCaughtKey, 0, false);
		SetStatistic(numMagePorosCaughtKey, 0, false);
		SetStatistic(numFirePorosCaughtKey, 0, false);
		SetStatistic(numWhiteGraffitiPorosCaughtKey, 0, false);
		SetStatistic(numTanGraffitiPorosCaughtKey, 0, false);
		SetStatistic(numBrownGraffitiPorosCaughtKey, 0, false);
		SetStatistic(numGhostPorosCaughtKey, 0, false);
		SetStatistic(numPiratePorosCaughtKey, 0, false);
		SetStatistic(numWarMagePorosCaughtKey, 0, false);
		SetStatistic(numTrapPorosCaughtKey, 0, false);
		SetStatistic(numFatPorosCaughtKey, 0, false);
		SetStatistic(numPoisonPorosCaughtKey, 0, false);
		SetStatistic(numAngelPorosCaughtKey, 0, false);
	
		SetStatistic(numWhiteRowsBumpedKey, 0, false);
		SetStatistic(numTanRowsBumpedKey, 0, false);
		SetStatistic(numBrownRowsBumpedKey, 0, false);
		SetStatistic(numArmoredRowsBumpedKey, 0, false);
		SetStatistic(numMageRowsBumpedKey, 0, false);
		SetStatistic(numFireRowsBumpedKey, 0, false);
		SetStatistic(numWhiteGraffitiRowsBumpedKey, 0, false);
		SetStatistic(numTanGraffitiRowsBumpedKey, 0, false);
		SetStatistic(numBrownGraffitiRowsBumpedKey, 0, false);
		SetStatistic(numGhostRowsBumpedKey, 0, false);
		SetStatistic(numPirateRowsBumpedKey, 0, false);
		SetStatistic(numWarMageRowsBumpedKey, 0, false);
		SetStatistic(numTrapRowsBumpedKey, 0, false);
		SetStatistic(numFatRowsBumpedKey, 0, false);
		SetStatistic(numPoisonRowsBumpedKey, 0, false);
		SetStatistic(numAngelRowsBumpedKey, 0, false);
	
		SetStatistic(numWhitePorosLostKey, 0, false);
		SetStatistic(numTanPorosLostKey, 0, false);
		SetStatistic(numBrownPorosLostKey, 0, false);
		SetStatistic(numSleepingPorosLostKey, 0, false);
		SetStatistic(numArmoredPorosLostKey, 0, false);
		SetStatistic(numMagePorosLostKey, 0, false);
		SetStatistic(numFirePorosLostKey, 0, false);
		SetStatistic(numWhiteGraffitiPorosLostKey, 0, false);
		SetStatistic(numTanGraffitiPorosLostKey, 0, false);
		SetStatistic(numBrownGraffitiPorosLostKey, 0, false);
		SetStatistic(numGhostPorosLostKey, 0, false);
		SetStatistic(numPiratePorosLostKey, 0, false);
		SetStatistic(numWarMagePorosLostKey, 0, false);
		SetStatistic(numTrapPorosLostKey, 0, false);
		SetStatistic(numFatPorosLostKey, 0, false);
		SetStatistic(numPoisonPorosLostKey, 0, false);
		SetStatistic(numAngelPorosLostKey, 0, false);

		SetStatistic(numIceDestroyedKey, 0, false);

		SetStatistic(numPorosGrabbedWithArmorKey, 0, false);
		SetStatistic(numPorosGrabbedWithBarrierKey, 0, false);
		SetStatistic(numPorosGrabbedOnFireKey, 0, false);

		SetStatistic(numArmorsBumpedOffKey, 0, false);

		SetStatistic(numIceBumpedOffKey, 0, false);
		SetStatistic(numTreeStumpsHitKey, 0, false);
		SetStatistic(numIcePillarsHitKey, 0, false);
		SetStatistic(numPoroSkeletonsHitKey, 0, false);

		// Each opponent block registers four keys: encounters, then one victory counter for each
		// of Blitz, Thresh and Nautilus.
		SetStatistic(numJinxEncountersKey, 0, false);
		SetStatistic(numJinxVictoriesAsBlitzKey, 0, false);
		SetStatistic(numJinxVictoriesAsThreshKey, 0, false);
		SetStatistic(numJinxVictoriesAsNautilusKey, 0, false);

		SetStatistic(numLissandraEncountersKey, 0, false);
		SetStatistic(numLissandraVictoriesAsBlitzKey, 0, false);
		SetStatistic(numLissandraVictoriesAsThreshKey, 0, false);
		SetStatistic(numLissandraVictoriesAsNautilusKey, 0, false);

		SetStatistic(numLuluEncountersKey, 0, false);
		SetStatistic(numLuluVictoriesAsBlitzKey, 0, false);
		SetStatistic(numLuluVictoriesAsThreshKey, 0, false);
		SetStatistic(numLuluVictoriesAsNautilusKey, 0, false);

        SetStatistic(numAnnieEncountersKey, 0, false);
        SetStatistic(numAnnieVictoriesAsBlitzKey, 0, false);
        SetStatistic(numAnnieVictoriesAsThreshKey, 0, false);
        SetStatistic(numAnnieVictoriesAsNautilusKey, 0, false);

        SetStatistic(numBaronNashorEncountersKey, 0, false);
        SetStatistic(numBaronNashorVictoriesAsBlitzKey, 0, false);
        SetStatistic(numBaronNashorVictoriesAsThreshKey, 0, false);
        SetStatistic(numBaronNashorVictoriesAsNautilusKey, 0, false);

        SetStatistic(numGangplankEncountersKey, 0, false);
        SetStatistic(numGangplankVictoriesAsBlitzKey, 0, false);
        SetStatistic(numGangplankVictoriesAsThreshKey, 0, false);
        SetStatistic(numGangplankVictoriesAsNautilusKey, 0, false);

        SetStatistic(numVeigarEncountersKey, 0, false);
        SetStatistic(numVeigarVictoriesAsBlitzKey, 0, false);
        SetStatistic(numVeigarVictoriesAsThreshKey, 0, false);
        SetStatistic(numVeigarVictoriesAsNautilusKey, 0, false);

        SetStatistic(numSingedEncountersKey, 0, false);
        SetStatistic(numSingedVictoriesAsBlitzKey, 0, false);
        SetStatistic(numSingedVictoriesAsThreshKey, 0, false);
        SetStatistic(numSingedVictoriesAsNautilusKey, 0, false);

        SetStatistic(numTwitchEncountersKey, 0, false);
        SetStatistic(numTwitchVictoriesAsBlitzKey, 0, false);
        SetStatistic(numTwitchVictoriesAsThreshKey, 0, false);
        SetStatistic(numTwitchVictoriesAsNautilusKey, 0, false);

        SetStatistic(numKatarinaEncountersKey, 0, false);
        SetStatistic(numKatarinaVictoriesAsBlitzKey, 0, false);
        SetStatistic(numKatarinaVictoriesAsThreshKey, 0, false);
        SetStatistic(numKatarinaVictoriesAsNautilusKey, 0, false);

        SetStatistic(numVelKozEncountersKey, 0, false);
        SetStatistic(numVelKozVictoriesAsBlitzKey, 0, false);
        SetStatistic(numVelKozVictoriesAsThreshKey, 0, false);
        SetStatistic(numVelKozVictoriesAsNautilusKey, 0, false);

		// The last registrations cover missed powerups and the three per-champion completion
		// counters.
		SetStatistic(powerupsMissedKey, 0, false);

		SetStatistic(numTimesGameBeatenAsBlitzKey, 0, false);
		SetStatistic(numTimesGameBeatenAsThreshKey, 0, false);
		SetStatistic(numTimesGameBeatenAsNautilusKey, 0, false);
	}

	/// <summary>
	/// For each registered key, reads the int stored under "Stats-" + key from SaveDataManager,
	/// passing the current value as the second argument. Right after InitializeStatistics that
	/// value is zero. The result is written back without saving. Saved entries whose keys are not
	/// registered are never read.
	/// </summary>
	public static void PopulateStatistics() {
		// Copying the keys into a list first keeps the loop from enumerating the dictionary's live
		// key collection while SetStatistic writes to that same dictionary.
		List<string> keyList = new List<string>(statistics.Keys);
		for (int i = 0; i < keyList.Count; i++) {
			string key = keyList[i];
			// This string.Format call must produce the same "Stats-" + key string that
			// SaveStatistics writes, or loaded and saved values would not line up.
			int value = SaveDataManager.instance.GetInt(string.Format("Stats-{0}", key), statistics[key], false);
			SetStatistic(key, value, false);
		}
	}

	/// <summary>
	/// This is a plain indexer lookup, so an unregistered key throws KeyNotFoundException rather
	/// than returning zero.
	/// </summary>
	public static int GetStatistic(string key) {
		return statistics[key];
	}

	/// <summary>
	/// Adds the key if it is absent and overwrites it otherwise, so unlike GetStatistic it accepts
	/// keys that InitializeStatistics never registered. SaveStatistics writes such extra keys, but
	/// the next LoadStatistics drops them. With save set to true, the whole table is written, not
	/// only this key.
	/// </summary>
	public static void SetStatistic(string key, int value, bool save = false) {

		// Checking ContainsKey first avoids the ArgumentException that Dictionary.Add throws for a
		// key that already exists.
		if (!statistics.ContainsKey(key)) {
			statistics.Add(key, value);
		} else {
			statistics[key] = value;
		}

		if (save) {
			SaveStatistics();
		}
	}

	// Increment int statistic with key by 1
	public static void IncrementStatistic(string key, bool save = false) {
		// Reads the current value through GetStatistic, so the key must already be in the table;
		// for example, a count of 4 becomes 5. C# integer addition is unchecked by default, so a
		// counter at int.MaxValue would wrap to int.MinValue.
		SetStatistic(key, GetStatistic(key) + 1, save);
	}

	/// <summary>
	/// Writes every entry, whether registered or added later through SetStatistic, under "Stats-" +
	/// key, passing false for both trailing flags on each call.
	/// </summary>
	public static void SaveStatistics() {
		foreach (KeyValuePair<string, int> statistic in statistics) {
			SaveDataManager.instance.SetInt("Stats-" + statistic.Key, statistic.Value, false, false);
		}
	}

	#region Custom Getters

	/// <summary>
	/// Sums all seventeen per-type caught counters on every read. For example, 3 white plus 2 fire
	/// with the rest at zero gives 5. The read throws if any of those keys is missing from the
	/// table.
	/// </summary>
	public static int numPorosCaught {
		get {
			return  
				GetStatistic(numWhitePorosCaughtKey) +
					GetStatistic(numTanPorosCaughtKey) +
					GetStatistic(numBrownPorosCaughtKey) +
					GetStatistic(numSleepingPorosCaughtKey) +
					GetStatistic(numArmoredPorosCaughtKey) +
					GetStatistic(numMagePorosCaughtKey) +
					GetStatistic(numFirePorosCaughtKey) +
					GetStatistic(numWhiteGraffitiPorosCaughtKey) +
					GetStatistic(numTanGraffitiPorosCaughtKey) +
					GetStatistic(numBrownGraffitiPorosCaughtKey) +
					GetStatistic(numGhostPorosCaughtKey) +
					GetStatistic(numPiratePorosCaughtKey) +
					GetStatistic(numWarMagePorosCaughtKey) +
					GetStatistic(numTrapPorosCaughtKey) +
					GetStatistic(numFatPorosCaughtKey) +
					GetStatistic(numPoisonPorosCaughtKey) +
					GetStatistic(numAngelPorosCaughtKey);
		}
	}

	/// <summary>
	/// Sums the sixteen rows-bumped counters, the group without a sleeping entry; the result is
	/// recomputed on each access.
	/// </summary>
	public static int numRowsBumped {
		get {
			return  
				GetStatistic(numWhiteRowsBumpedKey) +
					GetStatistic(numTanRowsBumpedKey) +
					GetStatistic(numBrownRowsBumpedKey) +
					GetStatistic(numArmoredRowsBumpedKey) +
					GetStatistic(numMageRowsBumpedKey) +
					GetStatistic(numFireRowsBumpedKey) +
					GetStatistic(numWhiteGraffitiRowsBumpedKey) +
					GetStatistic(numTanGraffitiRowsBumpedKey) +
					GetStatistic(numBrownGraffitiRowsBumpedKey) +
					GetStatistic(numGhostRowsBumpedKey) +
					GetStatistic(numPirateRowsBumpedKey) +
					GetStatistic(numWarMageRowsBumpedKey) +
					GetStatistic(numTrapRowsBumpedKey) +
					GetStatistic(numFatRowsBumpedKey) +
					GetStatistic(numPoisonRowsBumpedKey) +
					GetStatistic(numAngelRowsBumpedKey);
		}
	}

	/// <summary>
	/// Sums the seventeen lost counters, matching the caught list type for type. A caller comparing
	/// caught and lost totals therefore compares the same type set.
	/// </summary>
	public static int numPorosLost {
		get {
			return  
				GetStatistic(numWhitePorosLostKey) +
					GetStatistic(numTanPorosLostKey) +
					GetStatistic(numBrownPorosLostKey) +
					GetStatistic(numSleepingPorosLostKey) +
					GetStatistic(numArmoredPorosLostKey) +
					GetStatistic(numMagePorosLostKey) +
					GetStatistic(numFirePorosLostKey) +
					GetStatistic(numWhiteGraffitiPorosLostKey) +
					GetStatistic(numTanGraffitiPorosLostKey) +
					GetStatistic(numBrownGraffitiPorosLostKey) +
					GetStatistic(numGhostPorosLostKey) +
					GetStatistic(numPiratePorosLostKey) +
					GetStatistic(numWarMagePorosLostKey) +
					GetStatistic(numTrapPorosLostKey) +
					GetStatistic(numFatPorosLostKey) +
					GetStatistic(numPoisonPorosLostKey) +
					GetStatistic(numAngelPorosLostKey);
		}
	}

	/// <summary>
	/// Adds the Blitz, Thresh and Nautilus victory counters, for example 1 + 0 + 2 = 3. The Jinx
	/// encounter count is not included.
	/// </summary>
	public static int numJinxVictories {
		get {
			return GetStatistic(numJinxVictoriesAsBlitzKey) +
				GetStatistic(numJinxVictoriesAsThreshKey) +
				GetStatistic(numJinxVictoriesAsNautilusKey);
		}
	}

	/// <summary>
	/// Same three-champion sum for Lissandra victories; encounters are not counted.
	/// </summary>
	public static int numLissandraVictories {
		get {
			return GetStatistic(numLissandraVictoriesAsBlitzKey) +
				GetStatistic(numLissandraVictoriesAsThreshKey) +
				GetStatistic(numLissandraVictoriesAsNautilusKey);
		}
	}

	/// <summary>
	/// Same three-champion sum for Lulu victories.
	/// </summary>
	public static int numLuluVictories {
		get {
			return GetStatistic(numLuluVictoriesAsBlitzKey) +
				GetStatistic(numLuluVictoriesAsThreshKey) +
				GetStatistic(numLuluVictoriesAsNautilusKey);
		}
	}

    /// <summary>
    /// Same three-champion sum for Annie victories.
    /// </summary>
    public static int numAnnieVictories {
        get {
            return GetStatistic(numAnnieVictoriesAsBlitzKey) +
                GetStatistic(numAnnieVictoriesAsThreshKey) +
                GetStatistic(numAnnieVictoriesAsNautilusKey);
        }
    }

    /// <summary>
    /// Same three-champion sum for Baron Nashor victories.
    /// </summary>
    public static int numBaronNashorVictories {
        get {
            return GetStatistic(numBaronNashorVictoriesAsBlitzKey) +
                GetStatistic(numBaronNashorVictoriesAsThreshKey) +
                GetStatistic(numBaronNashorVictoriesAsNautilusKey);
        }
    }

    /// <summary>
    /// Same three-champion sum for Gangplank victories.
    /// </summary>
    public static int numGangplankVictories {
        get {
            return GetStatistic(numGangplankVictoriesAsBlitzKey) +
                GetStatistic(numGangplankVictoriesAsThreshKey) +
                GetStatistic(numGangplankVictoriesAsNautilusKey);
        }
    }

    /// <summary>
    /// Same three-champion sum for Veigar victories.
    /// </summary>
    public static int numVeigarVictories {
        get {
            return GetStatistic(numVeigarVictoriesAsBlitzKey) +
                GetStatistic(numVeigarVictoriesAsThreshKey) +
                GetStatistic(numVeigarVictoriesAsNautilusKey);
        }
    }

    /// <summary>
    /// Same three-champion sum for Singed victories.
    /// </summary>
    public static int numSingedVictories {
        get {
            return GetStatistic(numSingedVictoriesAsBlitzKey) +
                GetStatistic(numSingedVictoriesAsThreshKey) +
                GetStatistic(numSingedVictoriesAsNautilusKey);
        }
    }

    /// <summary>
    /// Same three-champion sum for Twitch victories.
    /// </summary>
    public static int numTwitchVictories {
        get {
            return GetStatistic(numTwitchVictoriesAsBlitzKey) +
                GetStatistic(numTwitchVictoriesAsThreshKey) +
                GetStatistic(numTwitchVictoriesAsNautilusKey);
        }
    }

    /// <summary>
    /// Same three-champion sum for Katarina victories.
    /// </summary>
    public static int numKatarinaVictories {
        get {
            return GetStatistic(numKatarinaVictoriesAsBlitzKey) +
                GetStatistic(numKatarinaVictoriesAsThreshKey) +
                GetStatistic(numKatarinaVictoriesAsNautilusKey);
        }
    }

    /// <summary>
    /// Same three-champion sum for VelKoz victories.
    /// </summary>
    public static int numVelKozVictories {
        get {
            return GetStatistic(numVelKozVictoriesAsBlitzKey) +
                GetStatistic(numVelKozVictoriesAsThreshKey) +
                GetStatistic(numVelKozVictoriesAsNautilusKey);
        }
    }

	/// <summary>
	/// Total completions across the three playable champions, read from the numTimeGamesBeatenAs...
	/// keys, for example 2 as Blitz plus 1 as Nautilus gives 3.
	/// </summary>
	public static int numTimesGameBeaten {
		get {
			return 	GetStatistic(numTimesGameBeatenAsBlitzKey) +
					GetStatistic(numTimesGameBeatenAsThreshKey) +
					GetStatistic(numTimesGameBeatenAsNautilusKey);
		}
	}

	#endregion

}
