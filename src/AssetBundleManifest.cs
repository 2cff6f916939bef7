/*
 * Describes which named assets belong to which named bundle, using three static tables read in
 * parallel, and counts the asset names. bundleNames[i] is the group whose asset names are
 * assetNames[i], and assetNumbers[i][j] is the integer paired with assetNames[i][j], so all three
 * tables must keep the same order and lengths. Every member is static, so the tables can be read
 * without an instance of the component in a scene. Any caller can replace or edit the public
 * arrays at runtime.
 */
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour but has only static members, so no instance state is involved.
/// </summary>
public class AssetBundleManifest : MonoBehaviour 
{
    public static string baseURL = "http://203.0.113.10/blitzcrankStampede/";
    /// <summary>
    /// This array gives the outer index of both assetNames and assetNumbers. For example, index 1
    /// is "Poro", which pairs with the sixteen names that start at "poro". Inserting or reordering
    /// a name here shifts every later group unless both other tables change the same way.
    /// </summary>
    public static string[] bundleNames = 
    {
        "Playable Champions",
        "Poro",
        "Obstacle",
        "Powerup",
        "Jinx",
        "Lissandra",
        "Lulu",
        "Annie",
        "BaronNasher",
        "Gangplank",
        "Veigar",
        "Singed",
        "Twitch",
        "Katarina",
        "VelKoz",
        "Minion",
        "Background",
        "MiscUI"
    };

    /// <summary>
    /// Holds one inner array per entry of bundleNames, eighteen in all. "bossTitleCardNGUI-zh_CN"
    /// is a separate entry next to "bossTitleCardNGUI", so it is counted on its own by NumPrefabs.
    /// </summary>
    public static string[][] assetNames = new string[][]
    {
        new string[]
        {
            "blitzcrank",
            "piltoverblitz",
            "definitelynotblitz",
            "goalkeeperblitz",
            "rustyblitz",
            "arcadeblitz",
            "thresh",
            "deepterrorthresh",
            "nautilus",
            "astronautilus",
            "urf"
        },
        new string[]
        {
            "poro",
            "poroGrabPoof",
            "poroGrabCoin",
            "coinTrail",
            "poroArmor",
            "magePoroBeam",
            "poroArmorExplosion",
            "poroIce",
            "poroIceExplosion",
            "poroShield",
            "resultsScreenPoro",
            "poroShieldExplosion",
            "poroTeleportBeam",
            "pirateCoin",
            "angelPoro",
            "angelPoroArrow"
        },
        new string[]
        {
            "yordleSnapTrap",
            "underConstructionSign"
        },
        new string[]
        {
            "powerup",
            "extraLifePickup",
            "extraLife",
            "standBehindBraumPickup",
            "standBehindBraum",
            "powerupCollect",
            "overdriveEffect",
            "poroSnaxPickup",
            "tinyPoroSnax",
            "poroSnaxEffect"
        },
        new string[]
        {
            "jinx",
            "missile",
            "chomper",
            "jinxStunGunHit",
            "jinxStunGunElectricity",
            "jinxNasher",
            "jinxEntranceRocket",
            "jinxEntranceRocketExplosion"
        },
        new string[]
        {
            "lissandra",
            "iceShot",
            "iceShotHit",
            "iceShotParticles",
            "frozenIceExplosion",
            "smallIceChunks",
            "iceClawNew",
            "iceClawWarning",
            "iceClawHitEffect",
            "lissandraNasher"
        },
        new string[]
        {
            "lulu",
            "pix",
            "whimsyShot",
            "whimsyShotHit",
            "whimsyShotTransformationEffect",
            "luluStunProjectile",
            "luluStunProjectileHit",
            "luluShieldEffect",
            "luluNasher",
            "luluPetalHitBox"
        },
        new string[]
        {
            "annie",
            "tibbers",
            "disintegrateShot",
            "disintegrateShotHit",
            "annieNasher"
        },
        new string[]
        {
            "baronNasher",
            "acid",
            "baronNasherSmallHeadExplosion",
            "acidHit",
            "baronNasherExplosionBit",
            "acidWarning"
        },
        new string[]
        {
            "gangplank",
            "parrley",
            "cannonballMarker",
            "cannonball",
            "hole",
            "parrleyHit",
            "cannonballExplosion",
            "cannonballSplash",
            "cannonballFish",
            "gangplankNasher"
        },
        new string[]
        {
            "veigar",
            "eventHorizon",
            "veigarBalloons",
            "veigarFatPoroEffect",
            "primordialBurst",
            "primordialBurstHit",
            "veigarNasher"
        },
        new string[]
        {
            "singed",
            "singedPoisonTrailHitBox"
        },
        new string[]
        {
            "twitch",
            "twitchManhole",
            "twitchShot",
            "twitchManholeLid",
            "deadlyVenomEffect",
            "venomCask",
            "venomCaskGoop",
            "ratTaTatTatEffect",
            "twitchNasher"
        },
        new string[]
        {
            "katarina",
            "katarinaDagger",
            "katarinaJumpEffect",
            "shunpoSmoke",
            "deathLotusDagger",
            "katarinaNasher"
        },
        new string[]
        {
            "velkoz",
            "plasmaFission",
            "plasmaFissionVertical",
            "lifeformDisintegrationRay",
            "lifeformDisintegrationRayHitEffect",
            "voidRift",
            "plasmaFissionReticle"
        },
        new string[]
        {
            "minion",
            "minionInPoroSuit"
        },
        new string[]
        {
            "gameScreenBackground"
        },
        new string[]
        {
            "hitFlash",
            "warning",
            "lifeLostIndicator",
            "bossPunchCoins",
            "youHaveSlain",
            "reticle",
            "slowEffect",
            "nautilusGameOverHole",
            "nautilusVictoryAnchor",
            "astroNautilusGameOverHole",
            "astroNautilusVictoryAnchor",
            "levelTitleCard",
            "resultsScreenUrf",
            "plusGoldNGUI",
            "bossPlusGoldNGUI",
            "bossTitleCardNGUI",
            "bossTitleCardNGUI-zh_CN",
            "bonusPointsNGUI",
            "tutorialMarker"
        }
    };

    /// <summary>
    /// Shaped exactly like assetNames: eighteen inner arrays with the same lengths in the same
    /// order. For example, assetNumbers[1][10] is 50 and pairs with "resultsScreenPoro". Nothing
    /// here checks that the shapes agree, so an entry added to one table and not the other
    /// misaligns every later pair in that group.
    /// </summary>
    public static int[][] assetNumbers = new int[][]
    {
        new int[]
        {
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            15,
            3,
            9,
            9,
            3,
            6,
            3,
            3,
            3,
            15,
            50,
            3,
            15,
            20,
            1,
            1
        },
        new int[]
        {
            3,
            1
        },
        new int[]
        {
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            15,
            15
        },
        new int[]
        {
            1,
            1,
            4,
            1,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            1,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            1,
            1,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            1,
            1,
            2,
            2,
            2,
            1,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            1,
            2,
            1,
            3,
            1,
            1,
            1
        },
        new int[]
        {
            1,
            10
        },
        new int[]
        {
            1,
            1,
            3,
            1,
            1,
            2,
            2,
            1,
            1
        },
        new int[]
        {
            1,
            2,
            1,
            1,
            8,
            1
        },
        new int[]
        {
            1,
            1,
            2,
            1,
            1,
            1,
            1
        },
        new int[]
        {
            5,
            2
        },
        new int[]
        {
            1
        },
        new int[]
        {
            1,
            1,
            5,
            5,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            1,
            15,
            1,
            1,
            1,
            1,
            2
        }
    };

    /// <summary>
    /// Counts asset names, not the values in assetNumbers, by adding the length of each inner array
    /// of assetNames. With the tables as they stand, that is
    /// 11+16+2+10+8+10+10+5+6+10+7+2+9+6+7+2+1+19 = 141.
    /// </summary>
    public static int NumPrefabs()
    {
        int toReturn = 0;
        // Walks assetNames.Length rather than bundleNames.Length, so an extra inner array that has
        // no bundle name would still be counted.
        for (int i = 0; i < assetNames.Length; i++)
        {
            // Every inner array must be non-null; a null entry would throw here.
            toReturn += assetNames[i].Length;
        }
        // The total is recomputed on every call and never cached, so it follows any runtime change
        // to the public table, and it is 0 only if the table is empty.
        return toReturn;
    }
}
