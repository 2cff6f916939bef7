/*
 * Attaches a pooled ice shell to a frozen poro and keeps it lined up with the poro's animation.
 * OnEnable spawns the shell, parents it to the poro, colours its face and plays its appear clip,
 * and the shell's sprite is left alone until that clip completes. Each late soft update then picks
 * an offset, a sprite and the face visibility from the poro's current clip and frame. DestroyIce
 * spawns a break effect, records a statistic and an event, detaches the shell and disables the
 * component, and OnDisable then returns the shell to the pool.
 */
using UnityEngine;

public class IcePoroBehavior : MonoBehaviour 
{
    public GameObject ice;
    public bool iceIsDestroyed;

    private Transform poroTransform;
    private tk2dSprite poroSprite;
    private tk2dSpriteAnimator poroAnimator;
    private PoroRunFramerateBehavior animationBehavior;
    private GameObjectPool icePool;
    private float defaultIceX;
    /// <summary>
    /// This stays false from OnEnable until the appear clip completes, so SoftUpdate does not
    /// overwrite the appear frames with a pose sprite.
    /// </summary>
    private bool canChangeSprite;

    void Awake()
    {
        poroTransform = transform;
        poroSprite = GetComponent<tk2dSprite>();
        poroAnimator = GetComponent<tk2dSpriteAnimator>();
        animationBehavior = GetComponent<PoroRunFramerateBehavior>();
        defaultIceX = 0.006210327f;
    }

    void OnEnable()
    {
        // The pool is looked up once and then kept for later re-enables of a pooled poro.
        if (icePool == null)
        {
            icePool = PrefabManager.instance.ObjectPool("poroIce");
        }

        ice = icePool.Spawn(poroTransform.position, Quaternion.identity, default(Vector3));
        iceIsDestroyed = false;

        Transform iceTr = ice.transform;
        iceTr.parent = poroTransform;
        // The shell's local y is kept, its x is reset to the default offset, and its z is set just
        // below the poro's own z.
        iceTr.localPosition = new Vector3(defaultIceX, iceTr.localPosition.y, -0.00001f);
        iceTr.GetComponent<MeshRenderer>().enabled = true;
        // The renderer and scale are set explicitly because the shell comes from a pool and may
        // still carry state from its previous use.
        iceTr.localScale = Vector3.one;

        canChangeSprite = false;
        // The handler is attached before the clip plays so its completion is caught. The handler
        // removes itself, so it fires once per enable.
        ice.GetComponent<tk2dSpriteAnimator>().AnimationCompleted += OnIceAppearAnimationComplete;
        ice.GetComponent<tk2dSpriteAnimator>().PlayFromFrame("ice_appear", 0);

        Transform faceTr = iceTr.FindChild("face");
        // The face sprite name is built from the poro's colour as reported by
        // PoroRunFramerateBehavior.
        faceTr.GetComponent<tk2dSprite>().SetSprite(
                        string.Format("poro-frozen-face-{0}", animationBehavior.color));
        
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    void OnIceAppearAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.AnimationCompleted -= OnIceAppearAnimationComplete;
        canChangeSprite = true;
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);

        // return to pool
        if (ice != null && icePool != null)
        {
            // The shell is returned only if one was spawned. The field is then cleared so this
            // component stops referring to an object the pool may hand out again.
            icePool.Unspawn(ice);
        }
        ice = null;
    }

    void SoftUpdate(GameObject dispatcher)
    {
        // SoftUpdate is subscribed only while the component is enabled, and ice is set in
        // OnEnable, so ice is expected to exist here.
        Transform iceTr = ice.transform;
        tk2dSprite spr = ice.GetComponent<tk2dSprite>();
        MeshRenderer face = iceTr.FindChild("face").GetComponent<MeshRenderer>();


        // Alignment runs only while the shell's parent has "poro" in its name. Once DestroyIce
        // detaches the shell, nothing here moves it.
        if (iceTr.parent != null && iceTr.parent.name.Contains("poro"))
        {
            float x = defaultIceX;
            float tempY = 0.02822948f;
            // These defaults are the frame 0 run pose with the plain sprite. Any clip not handled
            // below, and any unmatched frame, keeps them.
            string iceSprite = "poro-frozen-3";

            // align sprite with poros
            if (poroAnimator != null && poroAnimator.CurrentClip != null)
            {
                string clipName = poroAnimator.CurrentClip.name;

                // running
                if (clipName.Contains("run") && !clipName.Contains("bump"))
                {
                    // Over the four-frame run cycle the shell drops to its lowest y on frame 2 and
                    // comes back up. Any other frame number keeps the frame 0 height.
                    switch (poroAnimator.CurrentFrame)
                    {
                        case 0: tempY = 0.02822948f; break;
                        case 1: tempY = 0.02195951f; break;
                        case 2: tempY = 0.01499712f; break;
                        case 3: tempY = 0.02195951f; break;
                    }

                    // show face
                    face.enabled = true;
                }
                // jumping
                else if (clipName.Contains("bump_jump"))
                {
                    string curSprite = poroSprite.CurrentSprite.name;
                    // The last two characters of the sprite name are parsed as a number. For
                    // example, a name ending "07" gives 7. Frames 1 and 11 use a lower pose with
                    // the plain sprite, and frames 2 to 10 use the jump sprite.
                    int spriteID = NumberFormatTool.ParseInt(curSprite.Substring(curSprite.Length - 2));

                    switch (spriteID)
                    {
                        case 1:
                        case 11:
                            x = -0.003396988f;
                            tempY = 0.02541201f;
                            break;
                        case 2:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 3:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 4:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 5:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 6:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 7:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 8:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 9:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                        case 10:
                            x = -0.01247215f;
                            tempY = 0.03085625f;
                            iceSprite = "poro-frozen-jumpbump";
                            break;
                    }

                    // dont show face
                    face.enabled = false;
                }
                // attacking
                else if (clipName.Contains("bump_run"))
                {
                    string curSprite = poroSprite.CurrentSprite.name;
                    // Only the last character is parsed here, so this clip gives IDs 1 to 4.
                    // Frames 2 and 4 keep the plain sprite and only move the shell.
                    int spriteID = NumberFormatTool.ParseInt(curSprite.Substring(curSprite.Length - 1));

                    switch (spriteID)
                    {
                        case 1:
                            x = -0.01881027f;
                            tempY = 0.04651281f;
                            iceSprite = "poro-frozen-runbump-1";
                            break;
                        case 2:
                            x = 0.002830505f;
                            tempY = 0.01259674f;
                            break;
                        case 3:
                            x = -0.01784706f;
                            tempY = 0.008983865f;
                            iceSprite = "poro-frozen-runbump-3";
                            break;
                        case 4:
                            x = 0.002830505f;
                            tempY = 0.03118703f;
                            break;
                    }

                    // dont show face
                    face.enabled = false;
                }
            }           

            // update sprite
            if (canChangeSprite)
            {
                spr.SetSprite(iceSprite);
            }

            // update position
            iceTr.localPosition = new Vector3(x, tempY, iceTr.localPosition.z);
        }
    }

    public void DestroyIce()
    {
        iceIsDestroyed = true;

        // instantiate ice explosion
        GameObject iceExplosion = PrefabManager.instance.ObjectPool("poroIceExplosion").
            Spawn(ice.transform.position, Quaternion.identity, default(Vector3));
        iceExplosion.GetComponent<RunAwayFromPlayerBehavior>().SetType(GetComponent<IAmPoroBehavior>().poroType, false); // false so we dont flip on the x axis
        iceExplosion.GetComponent<ParticleSystem>().Emit(20);

        // The explosion comes from a pool, so its delayed removal is switched on explicitly each
        // time it is spawned.
        iceExplosion.GetComponent<DestroyAfterDelayBehavior>().enabled = true;

        StatisticsManager.IncrementStatistic(StatisticsManager.numIceDestroyedKey);
		EventManager.instance.QueueEvent(new IceRemovedEvent());

        // The shell is unparented here, before the component is disabled below, and OnDisable then
        // returns it to the pool.
        if (ice != null)
        {
            ice.transform.parent = null;
        }

        // broke ice sound
        BPRSoundManager.instance.PlaySound(Constants.instance.ICE_BREAK_LARGE);

        // Disabling runs OnDisable straight away, which unsubscribes SoftUpdate and returns the
        // shell to the pool.
        enabled = false;
    }
}
