/*
 * Builds one background chunk from two halves, each showing an area's sprites, colors, fences,
 * looping animations, weather particles and an optional sign. SetBackground is the entry point: it
 * runs Init for the child lookups, flips the fence variants, then calls SetHalf for the left half
 * and then the right half. While the component is enabled, SoftUpdate runs through the soft-pause
 * handler and waits until a transition chunk comes near the camera. It then lines up the
 * parallaxing "extra top" sprite on every chunk that BackgroundManager lists, and disables itself.
 * That alignment is shared across chunks through BackgroundManager.parallaxSourceChunk, whose
 * extra-top x position SetTopExtraInfoForHalf copies.
 */
using UnityEngine;

public class SetBackgroundChunkBehavior : MonoBehaviour
{
    /// <summary>
    /// When set, Awake enables the component, and the first SoftUpdate applies SetBackground once
    /// with the inspector's halves before clearing this flag.
    /// </summary>
    public bool DEBUG_TEST = false;
    /// <summary>
    /// When true, SetHalf leaves every weather child object as it was, neither switching effects
    /// off nor configuring them.
    /// </summary>
    public bool DEBUG_DISABLE_WEATHER = false;

    /// <summary>
    /// The two halves' areas; when they differ, the chunk counts as a transition and the transition
    /// sprite and clip names are used.
    /// </summary>
    public Enums.BackgroundAreas leftHalf;
    public Enums.BackgroundAreas rightHalf;
    /// <summary>
    /// Overwritten by each SetHalf call, so after SetBackground it holds the right half's mid
    /// color, which is white for Glade.
    /// </summary>
    public Color midColor;
    /// <summary>
    /// Fence variant numbers, either 1 or 2, used only in the non-transition fence sprite and clip
    /// names; top and bottom are kept different from each other.
    /// </summary>
    public int topFence = 0;
    public int bottomFence = 0;

    private Transform myTransform;
    private Transform cameraTransform;

    private Transform leftBackground;
    private Transform rightBackground;
    private Transform leftFence;
    private Transform rightFence;
    /// <summary>
    /// Both come from the "background/ice" child and are driven by SetIceEnabled.
    /// </summary>
    private MeshRenderer iceMesh;
    private tk2dSpriteAnimator iceAnimator;

    /// <summary>
    /// Guards Init so the lookups and the fence randomization happen once, whichever of Awake or
    /// SetBackground calls it first.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// When true, the next SoftUpdate aligns the extra-top sprites without the camera distance
    /// test; OnEnable resets it to false.
    /// </summary>
    public bool shouldSetTopExtraPosition = false;
    /// <summary>
    /// Only reset by Init's single run, so SetHalf's under-construction-sign check happens during
    /// the first SetBackground call only.
    /// </summary>
    private bool hasBeenSetThisGame = false;

    #region Setting background

    /// <summary>
    /// weatherDivisor divides each area's particle counts; for example, a count of 40 with divisor
    /// 2 gives an emission rate of 20. overrideFenceSwitch keeps the current fence variants instead
    /// of flipping them.
    /// </summary>
    public void SetBackground(Enums.BackgroundAreas left, Enums.BackgroundAreas right, int weatherDivisor = 1,
        bool prewarmWeather = true, bool overrideFenceSwitch = false)
    {
        // Init runs here as well, so a call that arrives before Awake still finds the child
        // transforms cached.
        Init();

        leftHalf = left;
        rightHalf = right;

        if (!overrideFenceSwitch)
        {
            // Swaps 1 and 2, so consecutive settings of the same chunk alternate fence variants;
            // for example, top 1 and bottom 2 become top 2 and bottom 1.
            topFence = topFence == 1 ? 2 : 1;
            bottomFence = bottomFence == 1 ? 2 : 1;
        }

        // The left half is set first, so the right half's values win wherever both halves write
        // the same thing, such as midColor and the shared transition sprite.
        SetHalf(true, weatherDivisor, prewarmWeather, overrideFenceSwitch);
        SetHalf(false, weatherDivisor, prewarmWeather, overrideFenceSwitch);

        // This is set only after both halves are done, so both of them still see false and can run
        // the sign check on the first call.
        hasBeenSetThisGame = true;
    }

    private void Awake()
    {
        Init();

        // The component may start disabled, and enabling it is what registers SoftUpdate so the
        // debug setup can run.
        if (DEBUG_TEST)
        {
            enabled = true;
        }
    }

    private void Init()
    {
        if (!initialized)
        {
            myTransform = transform;
            // Camera.main is read once here, so a camera tagged MainCamera has to exist by the
            // first Init.
            cameraTransform = Camera.main.transform;

            leftBackground = myTransform.Find("background/left");
            rightBackground = myTransform.Find("background/right");
            leftFence = myTransform.Find("fence/left");
            rightFence = myTransform.Find("fence/right");
            Transform ice = myTransform.Find("background/ice");
            iceMesh = ice.GetComponent<MeshRenderer>();
            iceAnimator = ice.GetComponent<tk2dSpriteAnimator>();

            initialized = true;
            // The integer overload excludes the upper bound, so this yields 1 or 2, and the bottom
            // fence takes the other value.
            topFence = UnityEngine.Random.Range(1, 3);
            bottomFence = topFence == 1 ? 2 : 1;
            hasBeenSetThisGame = false;
        }
    }

    private void OnEnable()
    {
        shouldSetTopExtraPosition = false;
        // SoftUpdate runs only while this component is enabled, and the registration is undone in
        // OnDisable.
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    /// <summary>
    /// Runs on each soft update while enabled, checking whether the extra-top sprites should be
    /// aligned yet.
    /// </summary>
    private void SoftUpdate(GameObject e)
    {
        if (DEBUG_TEST)
        {
            SetBackground(leftHalf, rightHalf);
            DEBUG_TEST = false;
            enabled = false;
        }
        // Only transition chunks use the camera test. For example, with the camera at x 8 and
        // distanceToAdd 0.45, the threshold is 8 + 1.55 + 0.45 = 10, so a chunk whose local x is
        // 10 triggers it.
        if (shouldSetTopExtraPosition || (leftHalf != rightHalf && myTransform.localPosition.x <= cameraTransform.position.x + 1.55f + GameScreenCameraAspectRatioBehavior.instance.distanceToAdd))
        {
            SetTopExtraPosition();

            // When only the right area parallaxes, this chunk becomes the source whose right-half
            // extra-top position every chunk copies.
            if (BackgroundManager.instance.InfoForArea(leftHalf).topExtraParallaxFactor == 0f
                && BackgroundManager.instance.InfoForArea(rightHalf).topExtraParallaxFactor != 0f)
            {
                BackgroundManager.instance.parallaxSourceChunk = this;
            }
            // Every listed chunk is realigned, so all of them pick up the position of the source
            // chunk that may just have changed.
            for (int i = 0; i < BackgroundManager.instance.backgroundChunks.Length; ++i)
            {
                BackgroundManager.instance.backgroundChunks[i].SetTopExtraPosition();
            }
            // Stops further checks until the component is enabled again, which makes the alignment
            // a one-time event per enabling.
            enabled = false;
        }
    }

    /// <summary>
    /// Names are built from the lowercased area name. For example, a left Glade half in a
    /// transition gets the sprite "background-glade-transition-bottom-left" and the clip
    /// "glade_transition_bottom_extra_left".
    /// </summary>
    private void SetHalf(bool left, int weatherDivisor, bool prewarmWeather, bool overrideFenceSwitch = false)
    {
        Enums.BackgroundAreas area = left ? leftHalf : rightHalf;
        Enums.BackgroundAreas otherArea = left ? rightHalf : leftHalf;
        Transform background = left ? leftBackground : rightBackground;
        Transform fence = left ? leftFence : rightFence;
        bool isTransition = area != otherArea;

        string areaString = string.Format("background-{0}", area.ToString().ToLower());

        string backgroundSide = left ? "left" : "right";
        string transitionString = (isTransition ? "transition-" : string.Empty);
        // Only the left half of a transition whose area is Glade takes its top sprite from the
        // Glade collection; every other case uses the main background collection.
        tk2dSpriteCollectionData debugCollection = (left && isTransition && area == Enums.BackgroundAreas.Glade
            ? BackgroundManager.instance.backgroundGladeCollection
            : BackgroundManager.instance.backgroundCollection);

        background.Find("bottom").GetComponent<tk2dSprite>().SetSprite(string.Format("{0}-{1}bottom-{2}", areaString, transitionString, backgroundSide));
        background.Find("extra bottom").GetComponent<tk2dSprite>().SetSprite(string.Format("{0}-{1}bottom-extra-{2}", areaString, transitionString, backgroundSide));
        background.Find("top").GetComponent<tk2dSprite>().SetSprite(debugCollection, string.Format("{0}-{1}top-{2}", areaString, transitionString, backgroundSide));
        background.Find("mid/flair").GetComponent<tk2dSprite>().SetSprite(string.Format("{0}-markings-{1}", areaString, backgroundSide));

        string extraBottomAnimationClipName = string.Format("{0}_{1}bottom_extra_{2}", area.ToString().ToLower(), (isTransition ? "transition_" : string.Empty), backgroundSide);
        tk2dSpriteAnimationClip extraBottomAnimationClip = BackgroundManager.instance.backgroundAnims.GetClipByName(extraBottomAnimationClipName);
        // Starting at a random time within the clip's length (frame count divided by fps)
        // desynchronizes chunks; for example, 8 frames at 10 fps starts somewhere between 0 and
        // 0.8 seconds.
        background.Find("extra bottom/animation").GetComponent<tk2dSpriteAnimator>().PlayFrom(extraBottomAnimationClip, UnityEngine.Random.Range(0f, (1f / extraBottomAnimationClip.fps) * extraBottomAnimationClip.frames.Length));

        BackgroundInfo info = BackgroundManager.instance.InfoForArea(area);
        // By default the mid layer is a plain square scaled to 15 by 20 and tinted with the area's
        // mid color. Glade uses its gradient sprite at 2.1 by 2 with a white tint, so the sprite's
        // own colors show.
        tk2dSpriteCollectionData sprColl = BackgroundManager.instance.debugCollection;
        string spriteName = "WhiteSquare";
        float midWidth = 15f;
        float midHeight = 20f;

        if (area == Enums.BackgroundAreas.Glade)
        {
            sprColl = BackgroundManager.instance.backgroundGladeCollection;
            spriteName = "background-glade-gradient-half";
            midWidth = 2.1f;
            midHeight = 2f;
        }
        Color topColor = info.topColor;
        midColor = area != Enums.BackgroundAreas.Glade
            ? info.midColor
            : Color.white;
        Color bottomColor = info.bottomColor;

        background.Find("top color").GetComponent<tk2dSprite>().color = topColor;
        background.Find("bottom color").GetComponent<tk2dSprite>().color = bottomColor;
        tk2dSprite mid = background.Find("mid").GetComponent<tk2dSprite>();
        mid.SetSprite(sprColl, spriteName);
        mid.color = midColor;
        mid.scale = new Vector3(midWidth, midHeight, 1f);

        // Assigns this half's extra-top sprite and parallax settings once the area's colors are in
        // place.
        SetTopExtraInfoForHalf(left);

        tk2dSpriteCollectionData transitionMiddleCollection = (area != Enums.BackgroundAreas.Glade
            ? BackgroundManager.instance.backgroundCollection
            : BackgroundManager.instance.backgroundGladeCollection);

        // The transition sprite sits under the background's parent and is shared by both halves,
        // so the second SetHalf call decides which area's middle sprite it shows.
        background.parent.Find("transition").GetComponent<MeshRenderer>().enabled = isTransition;
        background.parent.Find("transition").GetComponent<tk2dSprite>().SetSprite(
            transitionMiddleCollection, string.Format("{0}-transition-middle", areaString));

        // Non-transition fences include the variant number. For example, Freljord on the right
        // with topFence 2 gives "background-freljord-fence-top-2-right" and the clip
        // "freljord_fence_top_2_right"; a transition gives
        // "background-freljord-transition-fence-top-right".
        string fenceString = isTransition
            ? string.Format("{0}-transition-fence", areaString)
            : string.Format("{0}-fence", areaString);
        fence.Find("top").GetComponent<tk2dSprite>().SetSprite(string.Format("{0}-{1}{2}{3}", fenceString, "top-", isTransition? string.Empty : string.Format("{0}-", topFence), backgroundSide));

        string fenceTopClipName = string.Format("{0}_{1}fence_top{2}_{3}", area.ToString().ToLower(), (isTransition ? "transition_" : string.Empty), isTransition ? string.Empty : "_" + topFence, backgroundSide);
        tk2dSpriteAnimationClip fenceTopClip = BackgroundManager.instance.backgroundAnims.GetClipByName(fenceTopClipName);
        fence.Find("top/animation").GetComponent<tk2dSpriteAnimator>().PlayFrom(
            fenceTopClip, UnityEngine.Random.Range(0f, (1f / fenceTopClip.fps) * fenceTopClip.frames.Length));

        fence.Find("bottom").GetComponent<tk2dSprite>().SetSprite(string.Format("{0}-{1}{2}{3}", fenceString, "bottom-", isTransition ? string.Empty : string.Format("{0}-", bottomFence), backgroundSide));

        string fenceBottomClipName = string.Format("{0}_{1}fence_bottom{2}_{3}", area.ToString().ToLower(), (isTransition ? "transition_" : string.Empty), isTransition ? string.Empty : "_" + bottomFence, backgroundSide);
        tk2dSpriteAnimationClip fenceBottomClip = BackgroundManager.instance.backgroundAnims.GetClipByName(fenceBottomClipName);
        fence.Find("bottom/animation").GetComponent<tk2dSpriteAnimator>().PlayFrom(
            fenceBottomClip, UnityEngine.Random.Range(0f, (1f / fenceBottomClip.fps) * fenceBottomClip.frames.Length));
        
        // The last character of the object's name is parsed as the world number, and int.Parse
        // throws if it is not a digit. For world 3, only the right half gets the sign, passed as a
        // transition; above 3, both halves get it as a non-transition; below 3, the sign is left
        // untouched.
        if (!hasBeenSetThisGame && !GameManager.instance.isInfiniteMode)
        {
            int parsedWorld = int.Parse(myTransform.name[(myTransform.name.Length - 1)].ToString());
            int goalWorld = 3;
            if (parsedWorld == goalWorld)
            {
                if (!left)
                {
                    UnderConstructionSignHelper(left, area, background, true);
                }
            }
            else if (parsedWorld > goalWorld)
            {
                UnderConstructionSignHelper(left, area, background, false);
            }
        }

        // All eight weather objects are switched off first, so the previous area's effects never
        // carry over; then only the listed effects are switched back on.
        if (!DEBUG_DISABLE_WEATHER)
        {
            GameObject rain = background.Find("rain").gameObject;
            GameObject snow = background.Find("snow").gameObject;
            GameObject fog = background.Find("fog").gameObject;
            GameObject ash = background.Find("ash").gameObject;
            GameObject glitter = background.Find("glitter").gameObject;
            GameObject sandstorm = background.Find("sandstorm").gameObject;
            GameObject motes = background.Find("motes").gameObject;
            GameObject fumes = background.Find("fumes").gameObject;

            rain.SetActive(false);
            snow.SetActive(false);
            fog.SetActive(false);
            ash.SetActive(false);
            glitter.SetActive(false);
            sandstorm.SetActive(false);
            motes.SetActive(false);
            fumes.SetActive(false);

            // A first entry of None means no weather, and weatherEffects must not be empty. The
            // colors and particle counts are indexed in parallel with the effects.
            if (info.weatherEffects[0] != Enums.WeatherEffects.None)
            {
                for (int i = 0; i < info.weatherEffects.Length; ++i)
                {
                    Enums.WeatherEffects index = info.weatherEffects[i];
                    Color weatherColor = info.weatherColors[i];

                    switch (index)
                    {
                        case Enums.WeatherEffects.Rain:
                            rain.SetActive(true);
                            ParticleSystem drops = rain.transform.Find("drops").GetComponent<ParticleSystem>();
                            drops.startColor = weatherColor;
                            // Rain also reads the particle count at i + 1 for its patter system,
                            // so that array needs an entry after the rain entry.
                            drops.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            ParticleSystem patter = rain.transform.Find("patter").GetComponent<ParticleSystem>();
                            patter.startColor = weatherColor;
                            patter.emissionRate = info.weatherParticleCounts[i + 1] / weatherDivisor;
                            float rainTime = drops.startLifetime;
                            // Simulating one full start lifetime before Play makes the effect
                            // appear already in progress instead of building up from an empty
                            // screen.
                            drops.Simulate(rainTime);
                            drops.Play();
                            patter.Simulate(patter.startLifetime);
                            patter.Play();
                            break;
                        case Enums.WeatherEffects.Snow:
                            snow.SetActive(true);
                            ParticleSystem flakes = snow.transform.Find("flakes").GetComponent<ParticleSystem>();
                            flakes.startColor = weatherColor;
                            flakes.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            float snowTime = flakes.startLifetime;
                            flakes.Simulate(snowTime);
                            flakes.Play();
                            break;
                        case Enums.WeatherEffects.Fog:
                            fog.SetActive(true);
                            ParticleSystem fogPart = fog.transform.Find("particles").GetComponent<ParticleSystem>();
                            fogPart.startColor = weatherColor;
                            fogPart.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            float fogTime = fogPart.startLifetime;
                            fogPart.Simulate(fogTime);
                            fogPart.Play();
                            tk2dSprite fogOverlay = fog.transform.Find("overlay").GetComponent<tk2dSprite>();
                            float fogOverlayAlpha = 0.4f;
                            // The overlay's alpha is the weather color's alpha scaled down; for
                            // example, an alpha of 0.5 times 0.4 gives 0.2.
                            float fogOverlayFinalAlpha = weatherColor.a * fogOverlayAlpha;
                            fogOverlay.color = new Color(weatherColor.r, weatherColor.g, weatherColor.b, fogOverlayFinalAlpha);
                            // A transition half uses the fading square at 2 by 2, with x mirrored
                            // to -2 on the left half; a full half uses the plain square at 15 by
                            // 20, which matches the default mid-layer size.
                            if (isTransition)
                            {
                                fogOverlay.SetSprite("WhiteSquareFade");
                                fogOverlay.scale = new Vector3(2 * (left ? -1 : 1), 2f, fogOverlay.scale.z);
                            }
                            else
                            {
                                fogOverlay.SetSprite("WhiteSquare");
                                fogOverlay.scale = new Vector3(
                                    15f,
                                    20f,
                                    fogOverlay.scale.z);
                            }
                            break;
                        case Enums.WeatherEffects.Ash:
                            ash.SetActive(true);
                            ParticleSystem ashPart = ash.transform.Find("particles").GetComponent<ParticleSystem>();
                            ashPart.startColor = weatherColor;
                            ashPart.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            float ashTime = ashPart.startLifetime;
                            ashPart.Simulate(ashTime);
                            ashPart.Play();
                            break;
                        case Enums.WeatherEffects.Glitter:
                            glitter.SetActive(true);
                            ParticleSystem glitterPart = glitter.transform.Find("particles").GetComponent<ParticleSystem>();
                            glitterPart.startColor = weatherColor;
                            glitterPart.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            float glitterTime = glitterPart.startLifetime;
                            glitterPart.Simulate(glitterTime);
                            glitterPart.Play();
                            break;
                        case Enums.WeatherEffects.Sandstorm:
                            sandstorm.SetActive(true);
                            ParticleSystem fog2 = sandstorm.transform.Find("fog").GetComponent<ParticleSystem>();
                            fog2.startColor = weatherColor;
                            fog2.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            // Emission on the sandstorm fog is switched on explicitly before the
                            // system is simulated and played.
                            fog2.enableEmission = true;
                            tk2dSprite sandstormOverlay = sandstorm.transform.Find("overlay").GetComponent<tk2dSprite>();
                            float sandstormOverlayAlpha = 0.4f;
                            float sandstormOverlayFinalAlpha = weatherColor.a * sandstormOverlayAlpha;
                            sandstormOverlay.color = new Color(weatherColor.r, weatherColor.g, weatherColor.b, sandstormOverlayFinalAlpha);
                            if (isTransition)
                            {
                                sandstormOverlay.SetSprite("WhiteSquareFade");
                                sandstormOverlay.scale = new Vector3(2 * (left ? -1 : 1), 2f, sandstormOverlay.scale.z);
                            }
                            else
                            {
                                sandstormOverlay.SetSprite("WhiteSquare");
                                sandstormOverlay.scale = new Vector3(
                                    15f,
                                    20f,
                                    sandstormOverlay.scale.z);
                            }
                            ParticleSystem grit = sandstorm.transform.Find("grit").GetComponent<ParticleSystem>();
                            // The grit system takes both its color and its count from the entry
                            // after the sandstorm entry, so both arrays need an element at i + 1.
                            grit.startColor = info.weatherColors[i + 1];
                            grit.emissionRate = info.weatherParticleCounts[i + 1] / weatherDivisor;
                            float sandstormTime = fog2.startLifetime;
                            fog2.Simulate(sandstormTime);
                            fog2.Play();
                            grit.Simulate(grit.startLifetime);
                            grit.Play();
                            break;
                        case Enums.WeatherEffects.Motes:
                            motes.SetActive(true);
                            ParticleSystem motesPart = motes.transform.Find("particles").GetComponent<ParticleSystem>();
                            motesPart.startColor = weatherColor;
                            motesPart.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            float motesTime = motesPart.startLifetime;
                            motesPart.Simulate(motesTime);
                            motesPart.Play();
                            break;
                        case Enums.WeatherEffects.Fumes:
                            fumes.SetActive(true);
                            ParticleSystem fumesPart = fumes.transform.Find("particles").GetComponent<ParticleSystem>();
                            fumesPart.startColor = weatherColor;
                            fumesPart.emissionRate = info.weatherParticleCounts[i] / weatherDivisor;
                            float fumesTime = fumesPart.startLifetime;
                            fumesPart.Simulate(fumesTime);
                            fumesPart.Play();
                            tk2dSprite fumesOverlay = fumes.transform.Find("overlay").GetComponent<tk2dSprite>();
                            // The fumes overlay is scaled to 0.2 of the color's alpha, half of the
                            // fog and sandstorm factor, and uses the same transition and
                            // non-transition sprite rules.
                            float fumesOverlayAlpha = 0.2f;
                            float fumesOverlayFinalAlpha = weatherColor.a * fumesOverlayAlpha;
                            fumesOverlay.color = new Color(weatherColor.r, weatherColor.g, weatherColor.b, fumesOverlayFinalAlpha);
                            if (isTransition)
                            {
                                fumesOverlay.SetSprite("WhiteSquareFade");
                                fumesOverlay.scale = new Vector3(2 * (left ? -1 : 1), 2f, fumesOverlay.scale.z);
                            }
                            else
                            {
                                fumesOverlay.SetSprite("WhiteSquare");
                                fumesOverlay.scale = new Vector3(
                                    15f,
                                    20f,
                                    fumesOverlay.scale.z);
                            }
                            break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Disabling plays the disappear clip and hides the mesh only when it completes. The handler is
    /// subscribed at most once and is removed when it runs or when ice is enabled again.
    /// </summary>
    public void SetIceEnabled(bool enabled)
    {
        if (enabled)
        {
            // The handler ignores which clip finished, so if it stayed subscribed, the end of the
            // appear clip would hide the ice that is being shown here.
            iceAnimator.AnimationCompleted -= OnIceDisappearComplete;
            iceMesh.enabled = enabled;
            iceAnimator.PlayFromFrame("ice_appear", 0);
        }
        else
        {
            iceAnimator.PlayFromFrame("ice_disappear", 0);
            iceAnimator.AnimationCompleted -= OnIceDisappearComplete;
            iceAnimator.AnimationCompleted += OnIceDisappearComplete;
        }
    }
    /// <summary>
    /// Runs when any clip on the ice animator completes, then unsubscribes itself and hides the ice
    /// mesh.
    /// </summary>
    private void OnIceDisappearComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        animator.AnimationCompleted -= OnIceDisappearComplete;
        iceMesh.enabled = false;
    }

    #region Parallaxing background extra top sprite

    /// <summary>
    /// Realigns both halves; offset is added to the final x position that SetTopExtraInfoForHalf
    /// computes.
    /// </summary>
    public void SetTopExtraPosition(float offset = 0f)
    {
        SetTopExtraInfoForHalf(true, offset);
        SetTopExtraInfoForHalf(false, offset);
    }
    /// <summary>
    /// Puts both halves' extra-top sprites back at local x 0 and keeps their y and z.
    /// </summary>
    private void SoftSetTopExtraPosition()
    {
        Transform leftAlteredBg = leftBackground.Find("extra top");
        leftAlteredBg.localPosition = new Vector3(0f, leftAlteredBg.localPosition.y, leftAlteredBg.localPosition.z);

        Transform rightAlteredBg = rightBackground.Find("extra top");
        rightAlteredBg.localPosition = new Vector3(0f, rightAlteredBg.localPosition.y, rightAlteredBg.localPosition.z);
    }
    /// <summary>
    /// Assigns the half's extra-top sprite, x position and parallax. In a transition where only the
    /// left area parallaxes, the right half reuses the left area, so both halves show and move the
    /// same sprite.
    /// </summary>
    private void SetTopExtraInfoForHalf(bool left, float offset = 0f)
    {
        Enums.BackgroundAreas area = (left ? leftHalf : rightHalf);
        Transform background = (left ? leftBackground : rightBackground);

        if (!left //use the left area if only left has a parallax factor
            && leftHalf != rightHalf
            && BackgroundManager.instance.InfoForArea(leftHalf).topExtraParallaxFactor != 0f
            && BackgroundManager.instance.InfoForArea(rightHalf).topExtraParallaxFactor == 0f)
        {
            area = leftHalf;
        }

        BackgroundInfo info = BackgroundManager.instance.InfoForArea(area);

        string areaString = string.Format("background-{0}", area.ToString().ToLower());

        Transform extraBg = background.Find("extra top");
        extraBg.GetComponent<tk2dSprite>().SetSprite(string.Format("{0}-top-extra", areaString));

        // A parallaxing area steps the sprite 3 units left of its current x, and other areas reset
        // it to 0. The step is cancelled below -6, or below -3 when only the left area parallaxes;
        // for example, from x -4 the result -7 is under -6, so x stays at -4.
        float newXPos = info.topExtraParallaxFactor != 0f
            ? extraBg.localPosition.x - 3f
            : 0f;

        float minTranslation = -6f;
        if (BackgroundManager.instance.InfoForArea(leftHalf).topExtraParallaxFactor != 0f
            && BackgroundManager.instance.InfoForArea(rightHalf).topExtraParallaxFactor == 0f)
        {
            minTranslation = -3f;
        }
        if (newXPos < minTranslation)
        {
            newXPos = extraBg.localPosition.x;
        }
        // When a source chunk exists, its extra-top x overrides the stepped value so that all
        // chunks line up. The source's right half is used if its right area parallaxes, and its
        // left half otherwise.
        if (BackgroundManager.instance.parallaxSourceChunk != null)
        {
            Transform parallaxExtraBg = BackgroundManager.instance.parallaxSourceChunk.leftBackground;
            if (BackgroundManager.instance.InfoForArea(BackgroundManager.instance.parallaxSourceChunk.rightHalf)
                .topExtraParallaxFactor != 0f)
            {
                parallaxExtraBg = BackgroundManager.instance.parallaxSourceChunk.rightBackground;
            }
            Vector3 newPos = parallaxExtraBg.Find("extra top").localPosition;
            newXPos = newPos.x;
        }
        extraBg.localPosition = new Vector3(newXPos + offset, extraBg.localPosition.y, extraBg.localPosition.z);
        RunAlongTrackBehavior parallax = extraBg.GetComponent<RunAlongTrackBehavior>();

        // The track-following script runs only for parallaxing areas and receives the area's
        // factor as its individualFactor.
        if (info.topExtraParallaxFactor != 0f)
        {
            parallax.individualFactor = info.topExtraParallaxFactor;
            parallax.enabled = true;
        }
        else
        {
            parallax.enabled = false;
        }
    }

    #endregion

    /// <summary>
    /// Unlike the call in SetHalf, this treats the half as a transition whenever the two areas
    /// differ.
    /// </summary>
    public void SetUnderConstructionSign(bool left)
    {
        Enums.BackgroundAreas area = (left ? leftHalf : rightHalf);
        Transform background = (left ? leftBackground : rightBackground);
        bool isTransition = leftHalf != rightHalf;
        UnderConstructionSignHelper(left, area, background, isTransition);
    }
    /// <summary>
    /// Shows the sign only for SummonersRift outside infinite mode, with a sprite suffix of "back"
    /// for a left transition half, "front" for a right transition half and "mid" otherwise; in
    /// every other case it hides the mesh.
    /// </summary>
    private void UnderConstructionSignHelper(bool left, Enums.BackgroundAreas area, Transform background, bool isTransition)
    {
        Transform sign = background.Find("underConstructionSign");
        if (area == Enums.BackgroundAreas.SummonersRift && !GameManager.instance.isInfiniteMode)
        {
            string middleString = isTransition ? (left ? "back" : "front") : "mid";
            sign.GetComponent<tk2dSprite>().SetSprite(string.Format("summonersrift-secondfence-{0}", middleString));
            sign.GetComponent<MeshRenderer>().enabled = true;
        }
        else
        {
            sign.GetComponent<MeshRenderer>().enabled = false;
        }
    }
    #endregion
}
