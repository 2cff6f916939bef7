/*
 * Lets a mage poro pick other poros, link them to itself with pooled beams and then switch their
 * barriers on. Early soft updates first wait until the mage matches neither the player nor the
 * camera. DeterminePoros then marks eligible poros, two or three in the Shurima background, and
 * tags their barriers with this mage's ID. DrawBeams keeps one beam per chosen poro and drops
 * poros that have died, been parented or been retagged. Once canActivateBarriers is set from
 * outside, the barriers switch on; EndSelf switches them off, returns the beams and disables the
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagePoroBehavior : MonoBehaviour 
{
    public float beamTime;
    /// <summary>
    /// This list is kept index-aligned with barrieredPoros: beam i points at poro i, and DrawBeams
    /// removes entry i from both lists together.
    /// </summary>
    private List<MagePoroBeamBehavior> beams;
    public List<Transform> barrieredPoros;

    private GameObjectPool beamPool;
    private Transform myTransform;
    private bool canSearchForPoros;
    [HideInInspector]
    public bool canActivateBarriers;
    private bool hasActivatedBarriers;
    private bool hasFoundPoros;
    private MeshRenderer bubbleMesh;
    private RunAwayFromPlayerBehavior run;
    private int numPorosToSelect;
    private IAmPoroBehavior iAmPoro;

    void Awake()
    {
        myTransform = transform;
        bubbleMesh = myTransform.Find("mage bubble").GetComponent<MeshRenderer>();
        run = GetComponent<RunAwayFromPlayerBehavior>();
        iAmPoro = GetComponent<IAmPoroBehavior>();
    }

    void OnEnable()
    {
        if (beamPool == null)
        {
            beamPool = PrefabManager.instance.ObjectPool("magePoroBeam");
        }

        beams = null;
        canSearchForPoros = false; // indestructable poro might flip the X on this poro
        canActivateBarriers = false;
        hasActivatedBarriers = false;
        hasFoundPoros = false;
        barrieredPoros = new List<Transform>();
        numPorosToSelect = 2;
        if (BackgroundManager.instance.currentBackground == Enums.BackgroundAreas.Shurima)
        {
            numPorosToSelect = 3;
        }
        
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // activate the barriers
        if (!hasActivatedBarriers)
        {
            // mages might jump forward
            if (!canSearchForPoros)
            {
                // This latches to true on the first tick the mage matches neither the player nor
                // the camera, and it stays true after that.
                canSearchForPoros = !run.matchPlayer && !run.matchCamera;
            }

            // determine poros to barrier
            if (canSearchForPoros && barrieredPoros.Count < numPorosToSelect && !hasFoundPoros)
            {
                DeterminePoros();
            }

            // draw beams to barriered poros
            if (hasFoundPoros || barrieredPoros.Count >= numPorosToSelect)
            {
                // This is latched so that later losses in DrawBeams never start a new search.
                hasFoundPoros = true;
                DrawBeams();

                // mage is throwing the bolt
                if (canActivateBarriers)
                {
                    // ActivateBarriers(true) sets hasActivatedBarriers, so later ticks only keep
                    // the beams updated.
                    ActivateBarriers(true);
                }
            }
        }

        // barriers are active
        else
        {
            DrawBeams();
        }

        
    }

    void DeterminePoros()
    {
        // make sure to always assign new poros
        if (!hasActivatedBarriers)
        {
            GameObject[] poroArray = GameObject.FindGameObjectsWithTag("poro");

            // loop through all poros looking for ones you can barrier
            List<GameObject> validPoros = new List<GameObject>();
            for (int i = 0; i < poroArray.Length; ++i)
            {
                IAmPoroBehavior iAmPoro = poroArray[i].GetComponent<IAmPoroBehavior>();

                // Poros already picked by this mage or flagged by any mage are skipped. Mage,
                // WarMage and Static poros are never chosen.
                if (iAmPoro != null && !barrieredPoros.Contains(poroArray[i].transform) && !iAmPoro.hasBeenBarriered)
                {
                    switch (iAmPoro.poroType)
                    {
                        case Enums.SpecialPoroType.Mage:
                            break;
                        case Enums.SpecialPoroType.WarMage:
                            break;
                        case Enums.SpecialPoroType.Static:
                            break;
                        default:
                            validPoros.Add(poroArray[i]);
                            break;
                    }
                }
            }

            // order by a random pick
            validPoros.ShuffleIntList();

            // get poros
            for (int i = 0; i < validPoros.Count; ++i)
            {
                Transform tr = validPoros[i].transform;

                // enable barrier
                tr.Find("barrier").GetComponent<BarrieredPoroBehavior>().enabled = true;

                IAmPoroBehavior iAmPoro = tr.GetComponent<IAmPoroBehavior>();

                // add to barriered array
                barrieredPoros.Add(tr);
                iAmPoro.hasBeenBarriered = true;

                // enough to barrier
                if (barrieredPoros.Count >= numPorosToSelect)
                {
                    break;
                }
            }

            // assign barriered poros to this mage
            for (int i = 0; i < barrieredPoros.Count; ++i)
            {
                barrieredPoros[i].Find("barrier").GetComponent<BarrieredPoroBehavior>().mageID = iAmPoro.myOwnSpecialID;
            }
        }
    }

    void DrawBeams()
    {
        // The bubble is shown only while at least one poro is linked.
        bubbleMesh.enabled = barrieredPoros.Count > 0;

        // spawn new beams
        if (beams == null || beams.Count <= 0)
        {
            beams = new List<MagePoroBeamBehavior>();

            for (int i = 0; i < barrieredPoros.Count; ++i)
            {
                GameObject beam = beamPool.Spawn(myTransform.position, Quaternion.identity, default(Vector3));
                MagePoroBeamBehavior beamBehavior = beam.GetComponent<MagePoroBeamBehavior>();

                beamBehavior.timeToReachPoro = beamTime;
                beamBehavior.mage = this;

                beams.Add(beamBehavior);
            }
        }

        // update beam
        for (int i = beams.Count - 1; i >= 0; --i)
        {
            BarrieredPoroBehavior barrier = barrieredPoros[i].Find("barrier").GetComponent<BarrieredPoroBehavior>();

            // the poro is still alive
            if (barrieredPoros[i].gameObject.activeSelf && barrieredPoros[i].parent == null && barrier.mageID == iAmPoro.myOwnSpecialID)
            {
                beams[i].position1 = new Vector3(myTransform.position.x, myTransform.position.y, 0);
                beams[i].position2 = new Vector3(barrieredPoros[i].position.x, barrieredPoros[i].position.y, 0);
                beams[i].targetID = barrieredPoros[i].GetComponent<IAmPoroBehavior>().myOwnSpecialID;
            }
            // poro is dead, so remove the beam and the poro
            else
            {
                // remove beam
                beams[i].gameObject.SetActive(false);
                beamPool.Unspawn(beams[i].gameObject);
                beams.RemoveAt(i);

                // barrier poro
                barrier.ActivateSelf(false);

                // remove poro
                barrieredPoros.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Only active, unparented poros are switched. Turning off replaces the list with an empty one,
    /// so later DrawBeams calls find nothing to link.
    /// </summary>
    void ActivateBarriers(bool activated)
    {
        // loop through all barriered poros
        for (int i = 0; i < barrieredPoros.Count; ++i)
        {
            // the poro is still alive
            if (barrieredPoros[i].gameObject.activeSelf && barrieredPoros[i].parent == null)
            {
                BarrieredPoroBehavior barrier = barrieredPoros[i].Find("barrier").GetComponent<BarrieredPoroBehavior>();

                if (activated)
                {
                    barrier.ActivateSelf(true);
                }
                else
                {
                    barrier.ActivateSelf(false);
                }
            }
        }
        
        // all poros are active and loaded
        if (activated)
        {
            hasActivatedBarriers = true;
        }
        // deactvate
        else
        {
            barrieredPoros = new List<Transform>();
        }
    }

    public void DeactivateBeams()
    {
        // The beams go back to the pool and the list is cleared, so a later DrawBeams call would
        // spawn a fresh batch.
        if (beams != null)
        {
            for (int i = 0; i < beams.Count; ++i)
            {
                // remove beam
                beams[i].gameObject.SetActive(false);
                beamPool.Unspawn(beams[i].gameObject);
            }

            beams = null;
        }

        bubbleMesh.enabled = false;
    }

    public void EndSelf()
    {
        if (barrieredPoros != null)
        {
            // The barriers are switched off first, while the list still holds the poros. Then the
            // beams are returned, and the component is disabled last.
            ActivateBarriers(false);
        }

        DeactivateBeams();
        enabled = false;
    }
}
