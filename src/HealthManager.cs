/*
 * Holds the player's remaining lives and whether a hit counts, with one instance reachable through
 * a static property set in Awake. On enable it joins the early soft update. Its first call sets up
 * the lives and the lives UI, then disables the script, which also removes the handler, so setup
 * happens once per enable. LoseLife takes one life, plays reactions and sounds, queues a
 * PlayerLostLifeEvent, and enables EndGameBehavior when lives reach zero.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour
{
    private static HealthManager mInstance;
    public static HealthManager instance { get { return mInstance; } }

    private int _lives;
    public bool canBeHit;

    /*
     * call Awake to initialize this script
     * */
    private void Awake()
    {
        mInstance = this;
    }

    /*
    * Enable this script
    * */
    private void OnEnable()
    {
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject e)
    {
        Initialize();
        this.enabled = false;
    }


    /*
     * called at start of game
     * */
    private void Initialize()
    {
        this.canBeHit = true;

        // A player object whose name contains "urf" starts with MAX_LIVES; any other starts with
        // STARTING_LIVES.
        this.lives = !ChampionManager.instance.player.name.Contains("urf") ? Constants.instance.STARTING_LIVES : Constants.instance.MAX_LIVES;
        LivesUIManager.instance.Init();
    }

    // number of extra lives/chances available to the player.
    public int lives 
    {
        get { return _lives; }
        set
        {
            _lives = value;
        }
    }

    public void LoseLife(bool chooseNewSound = true, bool blink = false)
    {
        if (canBeHit)
        {
            lives--;
            PlayerAnimationController.instance.PlayExpression(Enums.ExpressionType.Sad, Enums.ExpressionPriority.MissedPoro, 2f);

            // An eating sound is played only when none of the three eating sounds is already
            // playing. This flag also gates the final PlaySound call, so a hit that ends the game
            // can still play the regular eating sound, which stays the default choice.
            bool chooseNewRegularSound = !BPRSoundManager.instance.SoundIsPlaying(Constants.instance.BARON_EATING_PORO_SOUND) &&
                                          !BPRSoundManager.instance.SoundIsPlaying(Constants.instance.BARON_EATING_PORO_LONG_SOUND) &&
                                          !BPRSoundManager.instance.SoundIsPlaying(Constants.instance.BARON_EATING_PORO_LONG_BURP_SOUND);
            string newLoseLifeSound = Constants.instance.BARON_EATING_PORO_SOUND;


            
            

            // check if the end game has been triggered
            if (lives <= 0)
            {
                // set it to 0 just to play it safe
                lives = 0;
                EndGameBehavior.instance.enabled = true;
            }

            else if (chooseNewSound)
            {
                if (chooseNewRegularSound) //Ensure the eating noise isn't already playing..
                {
                    // The integer overload excludes 101, so rolls run from 0 to 100. Below 40 (40
                    // of 101 rolls) keeps the regular sound, 40 to 69 picks the long one, and 70
                    // and up picks the long burp; for example, a roll of 55 gives the long sound.
                    int newSoundIndex = Random.Range(0, 101);

                    if (newSoundIndex >= 40)
                    {
                        if (newSoundIndex >= 70)
                        {
                            newLoseLifeSound = Constants.instance.BARON_EATING_PORO_LONG_BURP_SOUND;    
                        }
                        else
                        {
                            newLoseLifeSound = Constants.instance.BARON_EATING_PORO_LONG_SOUND;
                        }
                    }
                }
            }

            if (blink)
            {
                this.canBeHit = false;

                PlayerAnimationController.instance.PlayBlinkingAnimation(0);
            }

            EventManager.instance.QueueEvent(new PlayerLostLifeEvent());

            BPRSoundManager.instance.PlaySound(Constants.instance.BLITZ_LIFE_LOST_SOUND, 2.0f);
            if(chooseNewRegularSound) BPRSoundManager.instance.PlaySound(newLoseLifeSound, 1.0f);
        }
    }

}
