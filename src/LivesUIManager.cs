/*
 * Drives the row of life markers in the game UI; each marker has an "outline" (empty) child, a
 * "fill" (full) child and a ShakeForTimeBehavior. Init hides markers past the starting life count
 * and records that count as maxLives, and UpdateUI then applies a life change one step at a time:
 * gains either reveal a new marker or refill an outlined one, losses empty the rightmost full
 * marker. HealthManager.instance.lives is read as the current count throughout, so it is expected
 * to hold the new value already when UpdateUI runs. The same object also plays the guardian angel
 * burst and particles.
 */
using System;
using UnityEngine;

public class LivesUIManager : MonoBehaviour
{
    private static LivesUIManager mInstance;
    public GameObject[] markers;
    /// <summary>
    /// Count of markers currently shown; only Init and AddLife change it.
    /// </summary>
    public int maxLives;

    private MeshRenderer guardianAngelBurstMesh;
    private tk2dSpriteAnimator guardianAngelBurstAnimator;

    private ParticleSystem glitterParticles;
    private ParticleSystem heartParticles;


    //getters
    public static LivesUIManager instance
    {
        get { return mInstance; }
    }

    void Awake()
    {
        mInstance = this;

        // Expects a sibling named "guardian angel unit" holding "burst", "glitter particles" and
        // "heart particles" children.
        Transform guardianAngelUnit = transform.parent.Find("guardian angel unit");

        Transform burstObj = guardianAngelUnit.Find("burst");
        guardianAngelBurstMesh = burstObj.GetComponent<MeshRenderer>();
        guardianAngelBurstAnimator = burstObj.GetComponent<tk2dSpriteAnimator>();

        glitterParticles = guardianAngelUnit.Find("glitter particles").GetComponent<ParticleSystem>();
        heartParticles = guardianAngelUnit.Find("heart particles").GetComponent<ParticleSystem>();
    }

    //called on game screen's start
    public void Init()
    {
        for (int i = 0; i < markers.Length; i++)
        {
            // Every marker starts full, and markers at or past the current life count are hidden;
            // for example, lives 3 with 5 markers hides indices 3 and 4.
            markers[i].transform.FindChild("outline").gameObject.SetActive(false);

            if (i >= HealthManager.instance.lives)
            {
                markers[i].SetActive(false);
            }
        }
        maxLives = HealthManager.instance.lives;
    }

    //called when enemy hits marble
    public int IndexToLoseLife()
    {
        // Scans shown markers from right to left for the rightmost one still full. Example:
        // maxLives 3 with markers 0 and 1 full and 2 outlined returns 1. Falls back to 0 when none
        // is full.
        for (int i = maxLives - 1; i >= 0; i--)
        {
            if (markers[i].activeSelf)
            {
                GameObject outlineObj = markers[i].transform.Find("outline").gameObject;
                if (!outlineObj.activeSelf)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    //called when hitting checkmark
    public int IndexToRestoreLife(bool addNewLife = true)
    {
        // When the row can still grow and lives already exceed the shown count, the new slot is
        // index maxLives, the first hidden marker.
        if (maxLives < Constants.instance.MAX_LIVES
         && HealthManager.instance.lives > maxLives)
        {

            if (addNewLife)
            {
                return maxLives;
            }
        }

        // Otherwise the leftmost outlined marker is refilled; if none is outlined, the last slot,
        // MAX_LIVES - 1, is returned.
        for (int i = 0; i < markers.Length; i++)
        {
            GameObject outlineObj = markers[i].transform.Find("outline").gameObject;
            if (outlineObj.activeSelf)
            {
                return i;
            }
        }
        return Constants.instance.MAX_LIVES - 1;
    }

    public void UpdateUI(int relativeValue, bool addNewLife = true, bool shakeOnPositive = false)
    {
        if (relativeValue != 0)
        {
            // One life is applied per step, so a change of -2 empties two markers in turn.
            for (int i = 0; i < Mathf.Abs(relativeValue); i++)
            {
                if (relativeValue > 0)
                {
                    if (maxLives < Constants.instance.MAX_LIVES //not maxed already
                     && HealthManager.instance.lives > maxLives //gained lives over the max
                     && addNewLife == true)                     //legit new life
                    {
                        AddLife(shakeOnPositive);

                        //set each marker to appropriate initial life state
                        int listCounter = 0;
                        // After the new marker appears, every shown marker is resynced from left
                        // to right: the first lives markers are filled and the rest outlined.
                        // Example: MAX_LIVES 5, maxLives 3 and lives 4 make AddLife show marker 3
                        // and raise maxLives to 4, then all four markers are filled.
                        for (int j = 0; j < markers.Length; j++)
                        {
                            if (markers[j].activeSelf)
                            {
                                //markers have been added from left to right at this point
                                if (listCounter < HealthManager.instance.lives)
                                {
                                    //we're in the range for full markers
                                    SetMarkerFull(markers[j].transform, true);
                                    listCounter++;
                                }
                                else
                                {
                                    //false lives
                                    SetMarkerFull(markers[j].transform, false);
                                }
                            }
                        }
                    }
                    else
                    {
                        RestoreLife(addNewLife, shakeOnPositive);
                    }


                    // One LifeCollectedEvent is queued for each gained life, whichever branch ran.
                    EventManager.instance.QueueEvent(new LifeCollectedEvent());
                }
                else if (relativeValue < 0)
                {
                    LoseLife();
                }
            }
        }
    }

    //change one life from using outline to fill state
    void LoseLife()
    {
        int index = IndexToLoseLife();

        SetMarkerFull(markers[index].transform, false);

        markers[index].GetComponent<ShakeForTimeBehavior>().enabled = true;

        // The top UI bar tweens only when the emptied marker is the leftmost and no lives remain.
        if (index <= 0
         && HealthManager.instance.lives <= 0)
        {
            UIVisibilityManager.instance.TweenUIBar();
        }
    }
    void RestoreLife(bool addNewLife = true, bool shakeOnPositive = false)
    {
        int index = IndexToRestoreLife(addNewLife);

        SetMarkerFull(markers[index].transform, true);

        // Shaking is turned off when not requested, overriding any shake still enabled on that
        // marker.
        markers[index].GetComponent<ShakeForTimeBehavior>().enabled = shakeOnPositive;
    }
    void AddLife(bool shakeOnPositive = false)
    {
        // Must run before maxLives is incremented, because IndexToRestoreLife returns the old
        // maxLives as the new slot.
        int index = IndexToRestoreLife(true);

        markers[index].SetActive(true);
        markers[index].GetComponent<ShakeForTimeBehavior>().enabled = shakeOnPositive;

        maxLives++;
    }


    void SetMarkerFull(Transform marker, bool full)
    {
        // Outline and fill are always set opposite, so a marker is either full or empty.
        marker.Find("outline").gameObject.SetActive(!full);
        marker.Find("fill").gameObject.SetActive(full);
    }

    public void PlayGuardianAngelSequence()
    {
        guardianAngelBurstMesh.enabled = true;
        guardianAngelBurstAnimator.PlayFrom("guardian_angel_burst", 0f);
        // The handler is added on every play and removes itself on the first completion it
        // receives.
        guardianAngelBurstAnimator.AnimationCompleted += OnBurstAnimationComplete;

        glitterParticles.Emit(25);
        heartParticles.Emit(25);
    }

    void OnBurstAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        guardianAngelBurstAnimator.AnimationCompleted -= OnBurstAnimationComplete;

        // The mesh is hidden only when the finished clip was the burst; the handler is removed
        // either way.
        if (clip.name.Contains("guardian_angel_burst"))
        {
            guardianAngelBurstMesh.enabled = false;
        }
    }
}
