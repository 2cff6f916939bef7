/*
 * Drops a capped, proportional pile of poro sprites onto the game-over results screen in step with
 * the poros tally, or places a single Urf body when Urf is the champion. OnEnable scales each of
 * the 16 per-type catch counts so their total fits in maxNumberOfPoros, subscribes to the tally
 * and registers SoftUpdate. Each tally tick adds fractional poros to numToBeTallied. SoftUpdate
 * spends one whole poro per update through MakePoro, which asks DetermineColor for the next type
 * that still has quota, cycling round-robin through the types. When the tally ends, EndPile spawns
 * whatever is still missing so the pile reaches totalToPile.
 */
using UnityEngine;

public class ResultsScreenFallingPoroAnimationBehavior : MonoBehaviour
{
    /// <summary>
    /// Cap on the number of poros spawned in the pile; catch counts above it are scaled down
    /// proportionally.
    /// </summary>
    public int maxNumberOfPoros;

    private GameObjectPool poroPool;
    private GameObjectPool urfPool;
    private Transform myTransform;
    private TallyTextBehavior poroTally;
    private int poroType;
    /// <summary>
    /// Poros already spawned per type, indexed like ratioedStats; reset to zero for every type in
    /// OnEnable.
    /// </summary>
    private int[] porosAccountedFor;
    /// <summary>
    /// Per-type spawn quota after scaling by ratio; DetermineColor skips a type once its count in
    /// porosAccountedFor reaches this.
    /// </summary>
    private int[] ratioedStats;
    /// <summary>
    /// Scale from caught poros to spawned poros, never above 1.
    /// </summary>
    private float ratio;
    private float numToBeTallied; // this number keeps track of fractional poros -- after 1.<decimal> accrues, we drop 1 poro (this makes the ratio thing work right)
    private int numPoroTypes = 16;
    /// <summary>
    /// Target pile size, the smaller of the catch count and maxNumberOfPoros; EndPile tops the pile
    /// up to it.
    /// </summary>
    private int totalToPile;
    private ResultsScreenPoroPileShadowBehavior pileShadow;

	private void Awake()
	{
        myTransform = transform;

        poroPool = PrefabManager.instance.ObjectPool("resultsScreenPoro");
        urfPool = PrefabManager.instance.ObjectPool("resultsScreenUrf");

        // The tally is found under the parent's hierarchy, so a descendant of the parent must be
        // named poros.
        poroTally = myTransform.parent.FindChildRecursive("poros").GetComponent<TallyTextBehavior>();

        porosAccountedFor = new int[numPoroTypes];
        ratioedStats = new int[numPoroTypes];

        pileShadow = myTransform.Find("pileShadow").GetComponent<ResultsScreenPoroPileShadowBehavior>();
	}

    private void OnEnable()
    {
        // Only the game-over popup drives the pile; on any other popup nothing is subscribed or
        // spawned.
        if (PopupManager.instance.currentPopup == Enums.PopupType.GameOver)
        {
            if (ChampionManager.instance.currentBaseChampion != Enums.BasePlayableChampions.Urf)
            {
                poroTally.OnTally += DropPoros;
                poroTally.OnEnd += EndPile;

                poroType = 0;
                // Example: maxNumberOfPoros 50 and 200 caught gives 0.25; 30 caught gives 1.67,
                // which the next line clamps to 1 so counts are never scaled up.
                ratio = (float)maxNumberOfPoros / (float)PoroManager.instance.numPorosCaught;
                ratio = Mathf.Min(ratio, 1); // if ratio > 1 then we don't need to normalize the stats!
                totalToPile = Mathf.Min(PoroManager.instance.numPorosCaught, maxNumberOfPoros);

                for (int i = 0; i < numPoroTypes; ++i)
                {
                    porosAccountedFor[i] = 0;

                    // Index order here must match the switch in DetermineColor, since both are
                    // read through poroType.
                    int normalStat = 0;
                    switch (i)
                    {
                        case 0:
                            normalStat = PoroManager.instance.whitePorosCaught;
                            break;
                        case 1:
                            normalStat = PoroManager.instance.tanPorosCaught;
                            break;
                        case 2:
                            normalStat = PoroManager.instance.brownPorosCaught;
                            break;
                        case 3:
                            normalStat = PoroManager.instance.whiteGraffitiPorosCaught;
                            break;
                        case 4:
                            normalStat = PoroManager.instance.tanGraffitiPorosCaught;
                            break;
                        case 5:
                            normalStat = PoroManager.instance.brownGraffitiPorosCaught;
                            break;
                        case 6:
                            normalStat = PoroManager.instance.armoredPorosCaught;
                            break;
                        case 7:
                            normalStat = PoroManager.instance.firePorosCaught;
                            break;
                        case 8:
                            normalStat = PoroManager.instance.magePorosCaught;
                            break;
                        case 9:
                            normalStat = PoroManager.instance.poisonPorosCaught;
                            break;
                        case 10:
                            normalStat = PoroManager.instance.fatPorosCaught;
                            break;
                        case 11:
                            normalStat = PoroManager.instance.trapPorosCaught;
                            break;
                        case 12:
                            normalStat = PoroManager.instance.piratePorosCaught;
                            break;
                        case 13:
                            normalStat = PoroManager.instance.ghostPorosCaught;
                            break;
                        case 14:
                            normalStat = PoroManager.instance.warMagePorosCaught;
                            break;
                        case 15:
                            normalStat = PoroManager.instance.angelPorosCaught;
                            break;
                    }

                    // Example with ratio 0.25: 13 white caught rounds 3.25 to 3; 1 angel caught
                    // rounds 0.25 to 0 and is raised to 1, so any caught type shows at least one
                    // poro.
                    ratioedStats[i] = Mathf.Max(Mathf.RoundToInt(normalStat * ratio), (normalStat == 0 ? 0 : 1)); // assure at least one of each stat if possible
                }

                // Rounding and the minimum of one can push the quotas past totalToPile, so this
                // trims one at a time at the index MaxIndex returns until the sum fits; quotas
                // summing to 52 with 50 allowed take two decrements.
                while (ratioedStats.Sum() > totalToPile)
                {
                    ratioedStats[ratioedStats.MaxIndex()]--;
                }

                numToBeTallied = 0;
                // Registering on both the late soft-update and late soft-pause lists keeps
                // SoftUpdate running whether or not the game is soft paused.
                SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
                SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);
            }
            else
            {
                // Urf gets one body instead of a pile and no tally subscription, so DropPoros and
                // EndPile never run for Urf.
                MakeUrf();
            }
        }
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftPause, SoftUpdate);

        if (poroTally != null)
        {
            poroTally.OnTally -= DropPoros;
            poroTally.OnEnd -= EndPile;
        }
    }

    private void DropPoros(int num)
    {
        // Accumulates scaled, possibly fractional poros; with ratio 0.25 a tally tick of 1 adds
        // 0.25, so every fourth tick yields one poro in SoftUpdate.
        numToBeTallied += (num * ratio);
    }

    private void EndPile(int num)
    {
        // Counts every poro made so far, including those from the Space key, so only the shortfall
        // is spawned; if the pile already met or passed totalToPile, nothing is added.
        int sum = porosAccountedFor.Sum();
        if (sum < totalToPile)
        {
            for (int i = 0; i < totalToPile - sum; ++i)
            {
                MakePoro();
            }
        }
    }

	private void SoftUpdate(GameObject e)
	{
        // Only one poro per update is spent even if several have accrued, so the pile falls in a
        // steady stream and the remainder carries over to later updates.
        if (numToBeTallied >= 1)
        {
            MakePoro();
            numToBeTallied--;
        }

        // Space spawns one more poro on the frame it is pressed, on top of the accrued count.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MakePoro();
        }
	}

    private void MakePoro()
    {
        // DetermineColor may advance poroType past spent types, so the increment below lands on
        // the type it stopped at.
        string stringColor = DetermineColor(0);

        porosAccountedFor[poroType]++;

        GameObject poroObject = poroPool.Spawn(Vector3.zero);
        Transform poroTransform = poroObject.transform;
        poroTransform.parent = myTransform;
        poroTransform.localScale = Vector3.one;
        // Spawn point: local x from -245 to -236 (integer Random.Range excludes the upper bound),
        // y 50, z -0.1.
        int center = -240;
        int limit = 5;
        poroTransform.localPosition = new Vector3(
            center + Random.Range(-limit, limit),
            50,
            -0.1f
        );

        string animationName = stringColor + "_results";
        tk2dSpriteAnimator poroAnimator = poroObject.GetComponent<tk2dSpriteAnimator>();
        // The animation name is the color plus _results; a random start frame from 0 to 47 keeps
        // the poros from animating in sync.
        poroAnimator.PlayFromFrame(animationName, Random.Range(0, 48));

        // Round-robin: the next poro starts its search at the following type, which interleaves
        // colors in the pile.
        IncrementPoroType();

        pileShadow.poros.Add(poroTransform);
    }

    /// <summary>
    /// Returns the color name for the first type, from poroType onward, whose spawned count is
    /// under its quota, and advances poroType past each type it skips. tries bounds the recursion
    /// to one pass over all 16 types; if that pass finds nothing, or the pile has already reached
    /// totalToPile, it returns white.
    /// </summary>
    private string DetermineColor(int tries)
    {
        string stringColor = string.Empty;
        if (tries < numPoroTypes && porosAccountedFor.Sum() < totalToPile)
        {
            switch (poroType)
            {
                case 0:
                    stringColor = "white";
                    break;
                case 1:
                    stringColor = "tan";
                    break;
                case 2:
                    stringColor = "brown";
                    break;
                case 3:
                    stringColor = "white_graffiti";
                    break;
                case 4:
                    stringColor = "tan_graffiti";
                    break;
                case 5:
                    stringColor = "brown_graffiti";
                    break;
                case 6:
                    stringColor = "armor";
                    break;
                case 7:
                    stringColor = "fire";
                    break;
                case 8:
                    stringColor = "mage";
                    break;
                case 9:
                    stringColor = "poison";
                    break;
                case 10:
                    stringColor = "fat";
                    break;
                case 11:
                    stringColor = "brown";
                    break;
                case 12:
                    stringColor = "pirate";
                    break;
                case 13:
                    stringColor = "ghost";
                    break;
                case 14:
                    stringColor = "war_mage";
                    break;
                case 15:
                    stringColor = "angel";
                    break;
            }

            if (porosAccountedFor[poroType] < ratioedStats[poroType])
            {
                return stringColor;
            }
            else
            {
                IncrementPoroType();
                return DetermineColor(tries + 1);
            }
        }

        return "white";
    }

    private void IncrementPoroType()
    {
        poroType++;
        if (poroType >= numPoroTypes)
        {
            poroType = 0;
        }
    }

    /// <summary>
    /// Spawns one Urf body tilted -50 degrees on z at the pile's spawn point, plays its results
    /// sound and hands the transform to the pile shadow. The scene-wide search for an existing
    /// clone prevents a second Urf when the screen is enabled again.
    /// </summary>
    private void MakeUrf()
    {
        // make urf
        if (GameObject.Find("resultsScreenUrf(Clone)") == null)
        {
            GameObject urfObject = urfPool.Spawn(Vector3.zero);
            Transform urfTransform = urfObject.transform;
            urfTransform.parent = myTransform;
            urfTransform.localScale = Vector3.one;
            urfTransform.Rotate(0, 0, -50);
            int center = -240;
            urfTransform.localPosition = new Vector3(
                center,
                50,
                -0.1f
            );

            string animationName = "results_screen_body";
            tk2dSpriteAnimator urfAnimator = urfObject.GetComponent<tk2dSpriteAnimator>();
            urfAnimator.PlayFromFrame(animationName, Random.Range(0, 48));

            BPRSoundManager.instance.PlaySound(Constants.instance.URF_RESULTS_SCREEN_SOUND);

            pileShadow.urf = urfTransform; // this will cause him to lean against the poro pile!
        }
    }
}
