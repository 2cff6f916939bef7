/*
 * Lists audio clip names in two groups, music and sounds, with the group titles in
 * audioBundleNames and the names in the matching inner arrays of audioAssetNames. eAudioType gives
 * readable indexes for both tables, and NumSounds totals the names across both groups. The arrays
 * are public and static, so any caller can read or change them without an instance.
 */
using UnityEngine;

public class AudioAssetBundleManifest : MonoBehaviour 
{
    /// <summary>
    /// The outer index of audioAssetNames: music first, then sounds.
    /// </summary>
    public enum eAudioType
    {
        /// <summary>
        /// Must equal the position of "Music" in audioBundleNames and of the music group in
        /// audioAssetNames; renumbering without reordering the arrays pairs this value with the
        /// wrong group.
        /// </summary>
        MUSIC = 0,
        /// <summary>
        /// Index 1 selects "Sounds" and the second, much longer, inner array.
        /// </summary>
        SOUND = 1
    }

    /// <summary>
    /// These two titles are the same text as the folder names "Music" and "Sounds" that
    /// BPRSoundManager.LoadClipForName puts into Resources paths, though that method writes them
    /// out itself rather than reading this array.
    /// </summary>
    public static string[] audioBundleNames = 
    {
        "Music",
        "Sounds"
    };

    /// <summary>
    /// Names are kept exactly as written, including spaces and suffixes in parentheses such as
    /// "blitz-grab (Dry)", so any code that matches them against clip names needs the identical
    /// text. The music group holds nine names, and the sounds group is mostly ordered by the prefix
    /// before the first hyphen.
    /// </summary>
    public static string[][] audioAssetNames = new string[][]
    {
        new string[]
        {
            //Music
            "main-theme",
            "boss-opening",
            "boss-main",
            "boss-victory-stinger",
            "beat-game-victory",
            "game-over-stinger",
            "alt-main-theme",
            "menu-theme-intro",
            "menu-theme"
        },
        new string[]
        {
            //Sounds
            "blitz-powerup-chest",
            "blitz-bump",
            "blitz-grab (Dry)",
            "blitz-kills-boss", 
            "blitz-punches-boss", 
            "blitz-retract (Dry)",
            "blitz-life-lost", 
            "blitz-cupcake-transform", 
            "blitz-powerup-slow", 
            "blitz-life-gained",
            "blitz-stun",
            "blitz-barrier-punch",
            "blitz-overdrive",
            "thresh-death-sentence (fastest)",
            "thresh-death-sentence-retract (fastest)",
            "thresh-flay",
            "thresh-hook-impact",
            "thresh-bump",
            "thresh-uppercut",
            "nautilus-capture",
            "nautilus-grab",
            "nautilus-uppercut",
            "nautilus-bump",
            "nautilus-stun",
            "urf-clapping-death",
            "urf-poro-spatula-flip",
            "urf-results-screen-fall",
            "ice-claw-hit-poro",
            "poro-flame-on", 
            "poro-shield-break", 
            "poro-saved-happy-1", 
            "poro-saved-happy-2", 
            "poro-saved-happy-3", 
            "poro-saved-happy-4", 
            "poro-saved-happy-5",
            "poro-saved-happy-6",
            "poro-bump-purr-solo",
            "coins-multidrop", 
            "coin-pickup-single-wet", 
            "poro-powerup-spawn", 
            "powerup-charge-up-1", 
            "braum-bump",
            "braum-spawns-behind-player", 
            "powerup-porosnacks",
            "boss-lands-on-ground",
            "boss-gets-up",
            "boss-summons-poros",     
            "boss-title-card-exit",    
            "karma-death-3-wet",    
            "lulu-dying-2-wet",   
            "blitz-chomper-hit",
            "blitz-stun-gun-hit",
            "jinx-catch", 
            "jinx-chompers-toss",
            "jinx-stun-gun",  
            "jinx-zaap", 
            "jinx-title-card-entrance (beginning only)",
            "jinx-gun-charge", 
            "jinx-rocket-intro",
            "lissandra-title-card-freeze",   
            "blitz-frozen", 
            "blitz-ice-break-small",
            "blitz-ice-break-large",
            "ice-claw-hit-blitz",
            "ice-claw-move", 
            "lissandra-cast-ice-claw",  
            "lissandra-cast-ice-shard", 
            "lissandra-charge-ice-shard", 
            "lissandra-ground-freeze",
            "lissandra-ice-break", 
            "lissandra-shatter",   
            "lulu-laugh-1", 
            "blitz-run-cupcake",  
            "lulu-cast-whimsy", 
            "lulu-transmogulate",  
            "pix-slowing", 
            "lulu-title-card-enter",                 
            "annie-tibbers (SnS)", 
            "annie-beaten-by-a-little-girl",  
            "annie-you-smell-like-burning", 
            "annie-take-that", 
            "annie-this-is-fun", 
            "annie-charges-across-screen",    
            "annie-crashes-into-wall", 
            "annie-disoriented", 
            "annie-prepares-to-run-off-screen-alert",
            "annie-title-card-burn", 
            "annie-warning-siren-start", 
            "annie-warning-siren-end",                                    
            "baron-spits-acid",
            "baron-dies",
            "baron-eats-poro",
            "baron-hurt",
            "baron-title-card-enter",       
            "minion-lands-on-baron",
            "baron-eats-poro-long",    
            "baron-eats-poro-long-burp",      
            "baron-acid-melts-title-card",      
            "baron-eats-champion-no-roar",                
            "gangplank-cannonbarrage",
            "gangplank-cannonbarrage-hits-player",
            "gangplank-death", 
            "gangplank-parrley-click-only",
            "gangplank-parrley-impact",
            "gangplank-title-card", 
            "katarina-death",
            "katarina-intro", 
            "katarina-death-lotus",  
            "katarina-knife-throw", 
            "katarina-shunpo",        
            "singed-death", 
            "singed-intro", 
            "singed-fling-flip-poro", 
            "singed-fling-pick-up-poro", 
            "singed-fling-poro-bounce-first", 
            "singed-fling-poro-bounce-second", 
            "singed-fling-poro-bounce-third",  
            "singed-poison-trail", 
            "singed-poro-poisoned", 
            "singed-shield-crack",    
            "singed-shield-shatter",
           "twitch-death",
           "twitch-intro", 
           "twitch-ambush", 
           "twitch-manhole-attack-grate", 
           "twitch-manhole-attack-shot", 
           "twitch-venom-cask",    
           "veigar-death", 
           "veigar-intro", 
           "veigar-change-poro-type", 
           "veigar-electrical-fence", 
           "veigar-primordial-burst",        
           "velkoz-death", 
           "velkoz-intro", 
           "velkoz-disintigration-ray", 
           "velkoz-plasma-fissure", 
           "velkoz-void-rift",    
            "achievement-complete",
            "champion-unlocked",
            "menu-button-click",    
            "shop-purchase-confirm",
            "score-tally",
            "blitz-boss-end-hit", 
            "blitz-boss-end-hit-sheen",
            "shop-champion-purchase",
            "warning-rumble",
            "doors-close",
            "doors-open",
            "menu-swipe"
        }
    };

    /// <summary>
    /// Totals the names in every group by adding the inner array lengths, so the result is nine
    /// plus the size of the sounds array. Duplicates are not detected, so a name listed twice
    /// counts twice.
    /// </summary>
    public static int NumSounds()
    {
        int toReturn = 0;
        // Loops over audioAssetNames.Length, so a third group added to the table is counted even
        // without a matching title or enum value.
        for (int i = 0; i < audioAssetNames.Length; i++)
        {
            // A null inner array would throw here.
            toReturn += audioAssetNames[i].Length;
        }
        // Nothing is cached, so changes to the public arrays appear in the next call's result.
        return toReturn;
    }
}
