using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collect phase of the teleport powerup, on the player's "powerup wave" child after the wave
/// has swept. After timeToTeleport it beams away every poro and minion the wave lit, pays them into
/// the powerup combo, ends the combo and refills the emptied lanes. Rows do not spawn while enabled.
/// </summary>
public class ActivatePowerupBehavior : MonoBehaviour
{
    public float timeToTeleport;

    private float currentTime;

    void OnEnable()
    {
        currentTime = 0f;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        currentTime += Time.deltaTime;
        if (currentTime >= timeToTeleport)
        {
            Teleport();
        }
    }

    private void Teleport()
    {
        for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
        {
            // A copy, since each teleport removes its object from the lane.
            List<GameObject> contents = new List<GameObject>(LaneManager.instance.spawns[i].laneContents);
            for (int j = 0; j < contents.Count; j++)
            {
                Transform beam = contents[j].transform.Find("teleport beam");
                if (beam != null && beam.GetComponent<MeshRenderer>().enabled)
                {
                    PoroCollisionBehavior poro = contents[j].GetComponent<PoroCollisionBehavior>();
                    if (poro != null)
                    {
                        poro.PowerupDestruction();
                    }
                    else
                    {
                        contents[j].GetComponent<MinionInPoroSuitCollisionBehavior>().PowerupDestruction();
                    }
                }
            }
        }

        PowerupComboManager.instance.ResetCombo(false);

        // Off first, or the lanes would still refuse to spawn.
        enabled = false;

        for (int i = 1; i <= Constants.instance.NUM_LANES; i++)
        {
            SpawnManager spawn = LaneManager.instance.spawns[i];
            if (spawn.laneContents.Count <= 0)
            {
                spawn.justFinishedPowerup = true;
                spawn.SpawnNewRow(false, true, false);
            }
        }
    }
}
