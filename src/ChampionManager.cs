/*
 * Holds the selected champion and the per-champion purchase, notification and perfect-run flags,
 * writing them through SaveDataManager. The selected champion and the played-as flags are saved on
 * each set, while the three bool arrays are saved in bulk, each index keyed by its enum member
 * name. On entering the game scene, InitChampion spawns the player from a pool named after the
 * champion and renames it; currentBaseChampion and LocalGrabPosition later match on that lowercase
 * name. CanBePurchased chains unlocks from one base champion's win count to the next.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChampionManager : MonoBehaviour   
{
    
    private static ChampionManager mInstance = null;
    
    /// <summary>
    /// Backing field; only the property setter saves changes.
    /// </summary>
    private Enums.PlayableChampions _currentChampion;
    
    // Indexed by Enums.PlayableChampions.
    public int[] championPrices;
    
    // All of these are indexed by the Enums.PlayableChampions.
    public bool[] hasPurchasedChampion;
    public bool[] hasShownNotificationForChampion;
    public bool[] hasHadPerfectRunWithChampion;
    
    public GameObject player;
    public Transform playerTransform;
    

    private bool _hasPlayedAsThresh;
    private bool _hasPlayedAsNautilus;
    private bool _hasPlayedAsUrf;


    public static ChampionManager instance
    {
        get { return mInstance; }

    }

    /// <summary>
    /// Setting the champion also saves it under CURRENT_CHAMPION_KEY.
    /// </summary>
    public Enums.PlayableChampions currentChampion
    {
        get
        {
            return _currentChampion;
        }

        set
        {
            _currentChampion = value;
            SaveDataManager.instance.SetEnumType<Enums.PlayableChampions>(Constants.instance.CURRENT_CHAMPION_KEY, value, true, false);
        }
    }

    /// <summary>
    /// Prefers the spawned player's name and falls back to the lowercased enum name before a player
    /// exists. "astronautilus" maps to Nautilus, and any unlisted name, such as a Blitzcrank skin,
    /// maps to Blitz.
    /// </summary>
    public Enums.BasePlayableChampions currentBaseChampion
    {
        get
        {
            string name = (player != null) ? player.name : currentChampion.ToString().ToLower();
            
            switch (name)
            {
                case "thresh":
                case "deepterrorthresh":
                    return Enums.BasePlayableChampions.Thresh;
                    
                case "nautilus":
                case "astronautilus":
                    return Enums.BasePlayableChampions.Nautilus;
                    
                case "urf":
                    return Enums.BasePlayableChampions.Urf;
                    
                default:
                    return Enums.BasePlayableChampions.Blitz;
            }
        }
    }
    
    /// <summary>
    /// Same mapping as currentBaseChampion but from the enum alone, so it does not depend on the
    /// spawned object's name.
    /// </summary>
    public Enums.BasePlayableChampions analyticsBaseChampion
    {
        get
        {
            switch (currentChampion)
            {
                case Enums.PlayableChampions.Thresh:
                case Enums.PlayableChampions.DeepTerrorThresh:
                    return Enums.BasePlayableChampions.Thresh;
                    
                case Enums.PlayableChampions.Nautilus:
                case Enums.PlayableChampions.AstroNautilus:
                    return Enums.BasePlayableChampions.Nautilus;
                    
                case Enums.PlayableChampions.Urf:
                    return Enums.BasePlayableChampions.Urf;
                    
                default:
                    return Enums.BasePlayableChampions.Blitz;
            }

        }

    }
    
    /// <summary>
    /// Each played-as setter stores the value and saves it under its own key immediately.
    /// </summary>
    public bool hasPlayedAsThresh
    {
        get
        {
            return _hasPlayedAsThresh;
        }

        set
        {
            _hasPlayedAsThresh = value;
            SaveDataManager.instance.SetBool(Constants.instance.HAS_PLAYED_AS_THRESH_KEY, _hasPlayedAsThresh, true, false);
        }

    }

    public bool hasPlayedAsNautilus
    {
        get
        {
            return _hasPlayedAsNautilus;
        }

        set
        {
            _hasPlayedAsNautilus = value;
            SaveDataManager.instance.SetBool(Constants.instance.HAS_PLAYED_AS_NAUTILUS_KEY, _hasPlayedAsNautilus, true, false);
        }

    }

    public bool hasPlayedAsUrf
    {
        get
        {
            return _hasPlayedAsUrf;
        }

        set
        {
            _hasPlayedAsUrf = value;
            SaveDataManager.instance.SetBool(Constants.instance.HAS_PLAYED_AS_URF_KEY, _hasPlayedAsUrf, true, false);
        }

    }

    /// <summary>
    /// Awake covers launching straight into the game scene (previousLevelIndex below 0), and
    /// OnLevelWasLoaded covers arriving from another scene, so InitChampion runs once per entry to
    /// the game scene.
    /// </summary>
    void Awake ()
    {
        mInstance = this;

        if (ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX && ScreenManager.instance.previousLevelIndex < 0)
        {
            InitChampion();
        }
    }

    void OnLevelWasLoaded (int level)
    {
        if (ScreenManager.instance.currentLevelIndex == Constants.instance.GAME_SCREEN_INDEX && ScreenManager.instance.previousLevelIndex >=0 )
        {
            InitChampion();
        }
    }

    /// <summary>
    /// The pool is looked up by the lowercased enum name, and the spawn is renamed to that same
    /// name because currentBaseChampion and LocalGrabPosition match on it. An active object named
    /// "camera target" must exist in the scene for the follow target to be set.
    /// </summary>
    void InitChampion ()
    {
        string name = currentChampion.ToString ().ToLower ();

        GameObjectPool pool = PrefabManager.instance.ObjectPool (name);

        player = pool.Spawn (new Vector3 (-0.9f, -0.075f, 0), Quaternion.identity, default(Vector3), null);
        player.name = name;

        player.GetComponent<FollowTargetScript> ().GetComponent<FollowTargetScript> ().target = GameObject.Find ("camera target").transform;

        playerTransform = player.transform;
    }


    // Whether or not the given champion can be purchased
    public bool CanBePurchased (Enums.PlayableChampions champion)
    {
        // The four Blitz variants listed first return true. Thresh and ArcadeBlitz need one win as
        // Blitz, Nautilus needs one as Thresh, and Urf one as Nautilus; the Thresh and Nautilus
        // skins follow their base champion.
        switch (champion)
        {
            case Enums.PlayableChampions.Blitzcrank:
                return true;

            case Enums.PlayableChampions.DefinitelyNotBlitz:
                return true;

            case Enums.PlayableChampions.GoalkeeperBlitz:
                return true;

            case Enums.PlayableChampions.PiltoverBlitz:
                return true;

            // RustyBlitz needs every achievement completed; an empty achievement list counts as
            // available.
            case Enums.PlayableChampions.RustyBlitz:
                
                List<BPRAchievement> achievements = AchievementsManager.achievements;
                
                for (int i = 0; i < achievements.Count; i++)
                {
                    if (!achievements[i].completed)
                    {
                        return false;
                    }
                }
                
                return true;

            case Enums.PlayableChampions.ArcadeBlitz:
                return StatisticsManager.GetStatistic (StatisticsManager.numTimesGameBeatenAsBlitzKey) >= 1;

            case Enums.PlayableChampions.Thresh:
                return StatisticsManager.GetStatistic (StatisticsManager.numTimesGameBeatenAsBlitzKey) >= 1;

            case Enums.PlayableChampions.DeepTerrorThresh:
                return CanBePurchased (Enums.PlayableChampions.Thresh);

            case Enums.PlayableChampions.Nautilus:
                return StatisticsManager.GetStatistic (StatisticsManager.numTimesGameBeatenAsThreshKey) >= 1;

            case Enums.PlayableChampions.AstroNautilus:
                return CanBePurchased (Enums.PlayableChampions.Nautilus);

            case Enums.PlayableChampions.Urf:
                return StatisticsManager.GetStatistic (StatisticsManager.numTimesGameBeatenAsNautilusKey) >= 1;

            default:
                return false;
        }
    }



    /// <summary>
    /// Gets the name of the champion.
    /// </summary>
    /// <returns><c>string</c>, The name of the champion.</returns>
    /// <param name="champion">Champion.</param>
    public string ChampionName (Enums.PlayableChampions champion)
    {
        return Localization.Get (string.Format ("championstab {0}", champion.ToString ().ToLower ()));
    }



    public void CheckForNotification (Enums.PlayableChampions champion)
    {
        // Raises the unlock notification once per champion: the flag is set and all notification
        // flags are saved, so later calls skip it. The array must cover the champion's enum value.
        if (CanBePurchased (champion) && !hasShownNotificationForChampion[(int)champion])
        {
            string description = ChampionName (champion);

            NotificationsManager.instance.AddNewNotification (string.Format ("tinyportrait-{0}", champion.ToString ().ToLower ()), description, Enums.NotificationType.Champion);

            StatisticsManager.SaveStatistics ();
            
            hasShownNotificationForChampion[(int)champion] = true;

            SaveNotificationVariables ();
        }
    }
    
    /// <summary>
    /// Index i is cast back to the champion enum to build each key, so array order must match the
    /// enum; every flag is written with the same two false arguments, and one Save follows the
    /// loop.
    /// </summary>
    public void SaveHasPurchasedVariables ()
    {
        for (int i = 0; i < hasPurchasedChampion.Length; i++)
        {
            SaveDataManager.instance.SetBool (Constants.instance.HAS_PURCHASED_CHAMPION_KEY + ((Enums.PlayableChampions)i).ToString (), hasPurchasedChampion[i], false, false);
        }

        SaveDataManager.instance.Save ();
    }

    public void SaveNotificationVariables ()
    {
        for (int i = 0; i < hasShownNotificationForChampion.Length; i++)
        {
            SaveDataManager.instance.SetBool (Constants.instance.HAS_SHOWN_NOTIFICATION_FOR_CHAMPION_KEY + ((Enums.PlayableChampions)i).ToString (), hasShownNotificationForChampion[i], false, false);
        }

        SaveDataManager.instance.Save ();
    }

    public void SavePerfectRunVariables ()
    {
        for (int i = 0; i < hasHadPerfectRunWithChampion.Length; i++)
        {
            SaveDataManager.instance.SetBool (Constants.instance.HAS_HAD_PERFECT_RUN_WITH_CHAMPION_KEY + ((Enums.PlayableChampions)i).ToString (), hasHadPerfectRunWithChampion[i], false, false);
        }

        SaveDataManager.instance.Save ();
    }

    /// <summary>
    /// Grab offset chosen by the player's name. Because "deepterrorthresh" also contains "thresh",
    /// the Thresh branch checks for "deepterror" inside it, and names matching neither get the
    /// default offset. Requires playerTransform, which InitChampion sets.
    /// </summary>
    public Vector3 LocalGrabPosition ()
    {
        if (playerTransform.name.Contains ("nautilus"))
        {
            return new Vector3 (0, 0, -0.0006f);
        }
        else if (playerTransform.name.Contains ("thresh"))
        {
            if (!playerTransform.name.Contains ("deepterror"))
                return new Vector3 (-0.00001907349f, 0.05180286f, -0.0000075f);
            else
                return new Vector3 (0, 0, -0.0000075f);
        }

        return new Vector3 (0, 0, 0.00001f);
    }

}
