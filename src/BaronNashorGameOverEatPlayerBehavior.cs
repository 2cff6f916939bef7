/*
 * When enabled at game over, the boss lines up with the player's height and eats the player once
 * it has come close enough. If the current boss is not Baron Nashor, it is first shifted left by
 * an amount chosen from the player object's name. Each soft update then checks distance; on
 * contact it plays the eating animation, sets EndGameBehavior.hasBeenEaten, which that class waits
 * on, and disables itself.
 */
using UnityEngine;

public class BaronNashorGameOverEatPlayerBehavior : MonoBehaviour 
{
    public float movingToPlayerYSpeed;

    Transform myTransform;
    Transform playerTransform;

    void Awake()
    {
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
    }

    void OnEnable()
    {
        // The offset is applied again on every enable, since Translate moves relative to the
        // current position.
        if (BossManager.instance.currentBoss != Enums.BossType.BaronNashor)
        {
            if (playerTransform.name.Contains("arcade"))
            {
                myTransform.Translate(-2.5f, 0, 0);
            }
            else if (playerTransform.name.Contains("nautilus"))
            {
                myTransform.Translate(-1.5f, 0, 0);
            }
            else if (playerTransform.name.Contains("urf"))
            {
                myTransform.Translate(-2f, 0, 0);
            }
        }

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // Only y moves here, at movingToPlayerYSpeed units per second; x and z are kept as they
        // are.
        myTransform.position = Vector3.MoveTowards(myTransform.position, new Vector3(myTransform.position.x, playerTransform.position.y, myTransform.position.z), movingToPlayerYSpeed * Time.deltaTime);

        // Contact counts once the boss's x is within 0.8 units to the left of the player, or past
        // it.
        if (myTransform.position.x >= playerTransform.position.x - 0.8f)
        {
            BaronNasherAnimationController.instance.PlayEatingChampionAnimation();
            EndGameBehavior.instance.hasBeenEaten = true;
            this.enabled = false;
        }
    }
}
