/*
 * Fits a pooled hit box's BoxCollider height to the trail particles that overlap it horizontally.
 * OnEnable restores the stored y center and size, then resizes once at once; afterwards SoftUpdate
 * resizes every timeBetweenChecks + checkOffset seconds. trail must be assigned before the
 * component is enabled, because OnEnable reads it.
 */
using UnityEngine;

public class SingedPoisonTrailHitBoxExpansionBehavior : MonoBehaviour {
    public float timeBetweenChecks;
    public float checkOffset;
    public float hitBoxHeightPercentage;
    public float originalYCenter;
    public float originalYSize;

    private Transform myTransform;
    private BoxCollider box;

    public bool isTravellingUpwards;

    [HideInInspector]
    public ParticleSystem trail;

    /// <summary>
    /// currentTime counts the time since the last resize.
    /// </summary>
    float currentTime, nextTimeToCheck;

	// Use this for initialization
	void Awake () {
        myTransform = transform;
        box = GetComponent<BoxCollider>();
    }

    void OnEnable() {
        // Restores the box shape from the stored values, so a reused pooled box does not start
        // with its previous height.
        box.center = new Vector3(box.center.x, originalYCenter, box.center.z);
        box.size = new Vector3(box.size.x, originalYSize, box.size.z);
        currentTime = 0;
        AdjustSize();
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }

    void SoftUpdate(GameObject dispatcher) {
        currentTime += Time.deltaTime;

        // For example, timeBetweenChecks 0.1 with checkOffset 0.04 resizes every 0.14 s;
        // currentTime is reset to 0, dropping any overshoot.
        if (currentTime >= timeBetweenChecks + checkOffset) {
            currentTime = 0;
            AdjustSize();
        }
    }

    void AdjustSize() {
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[trail.particleCount];
        trail.GetParticles(particles);

        float xPos = myTransform.position.x;
        // This is the box's half-width in the x direction.
        float xBounds = box.size.x / 2f;

        // Sentinels; if no particle overlaps, top stays below bottom and the box is left as it is.
        float topMostY = -100000;
        float bottomMostY = 100000;

        for (int i = 0; i < particles.Length; i++) {
            ParticleSystem.Particle currentParticle = particles[i];
            float currentParticleX = currentParticle.position.x;
            float currentParticleSize = currentParticle.size / 2f;

            // Keeps particles whose horizontal span [x − size/2, x + size/2] intersects the box
            // span [xPos − half, xPos + half]. For example, a box at x 5 with half-width 0.5 and a
            // particle at 5.8 with half-size 0.4 overlap, because 5.4 ≤ 5.5.
            if ((currentParticleX + currentParticleSize) >= (xPos - xBounds) && (currentParticleX - currentParticleSize) <= (xPos + xBounds)) {
                float currentParticleY = currentParticle.position.y;
                topMostY = Mathf.Max(topMostY, currentParticleY);
                bottomMostY = Mathf.Min(bottomMostY, currentParticleY);
            }
        }
        if (topMostY < bottomMostY) {
            return;
        }

        // The midpoint of the overlapping particles' y range. For example, top 3 and bottom 1
        // place the object at y 2.
        float yDistance = (topMostY - bottomMostY) / 2f;
        float ypos = yDistance + bottomMostY;

        // Height is the particle y span scaled by hitBoxHeightPercentage; a single overlapping
        // particle gives a height of zero. The transform moves, while box.center keeps its y from
        // OnEnable.
        float ysize = (topMostY - bottomMostY) * hitBoxHeightPercentage;
        myTransform.position = new Vector3(myTransform.position.x, ypos, myTransform.position.z);
        box.size = new Vector3(box.size.x, ysize, box.size.z);
    }
}
