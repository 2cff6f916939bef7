using System;
using UnityEngine;

/// <summary>
/// Look of one area: sky tints, the extra parallax of the top layer, and its weather. Weather i has
/// colour weatherColors[i] and particle count weatherParticleCounts[i]; rain and sandstorm also use
/// entry i + 1.
/// </summary>
[Serializable]
public class BackgroundInfo
{
    public Color topColor;
    public Color midColor;
    public Color bottomColor;
    public float topExtraParallaxFactor;

    public Enums.WeatherEffects[] weatherEffects;
    public Color[] weatherColors;
    public int[] weatherParticleCounts;
}
