/*
 * Builds a three-ring burst from the child objects named outer ring, mid ring and inner ring, each
 * driven by a CircleTool. Awake finds the rings and hides them. OnEnable shows them, copies the
 * widths, segment count and radii into them, and registers an early soft-update callback. That
 * callback pushes any later change to segments or radius into the rings. The alpha property fades
 * all three rings together.
 */
using UnityEngine;


public class PowerupExplosionRingBehavior : MonoBehaviour
{
    public float outerWidth;
    public float midWidth;
    public float innerWidth;

    public int segments;
    public float radius;

    /// <summary>
    /// Found by child name in Awake, so these references exist only if the hierarchy has those
    /// exact names.
    /// </summary>
    private CircleTool outer;
    private CircleTool mid;
    private CircleTool inner;

    /// <summary>
    /// Values seen on the previous tick, so SoftUpdate rebuilds the rings only when a value
    /// actually changes. They are not reset in OnEnable, so the first tick after enabling may apply
    /// the current values a second time.
    /// </summary>
    private int lastSegments;
    private float lastRadius;

    /// <summary>
    /// The getter reads only the outer ring and assumes the three rings share one alpha. The setter
    /// keeps each ring's base start and end RGB, swaps in the new alpha, and writes the result to
    /// both the current colours and the line renderer, so the rings fade without drifting in hue.
    /// </summary>
    public float alpha
    {
        get
        {
            return this.outer.currentStartColor.a;
        }
        set
        {
            Color startColor = new Color(this.outer.startColor.r, this.outer.startColor.g, this.outer.startColor.b, value);
            Color endColor = new Color(this.outer.endColor.r, this.outer.endColor.g, this.outer.endColor.b, value);
            this.outer.currentStartColor = startColor;
            this.outer.currentEndColor = endColor;
            this.outer.line.SetColors(startColor, endColor);

            startColor = new Color(this.mid.startColor.r, this.mid.startColor.g, this.mid.startColor.b, value);
            endColor = new Color(this.mid.endColor.r, this.mid.endColor.g, this.mid.endColor.b, value);
            this.mid.currentStartColor = startColor;
            this.mid.currentEndColor = endColor;
            this.mid.line.SetColors(startColor, endColor);

            startColor = new Color(this.inner.startColor.r, this.inner.startColor.g, this.inner.startColor.b, value);
            endColor = new Color(this.inner.endColor.r, this.inner.endColor.g, this.inner.endColor.b, value);
            this.inner.currentStartColor = startColor;
            this.inner.currentEndColor = endColor;
            this.inner.line.SetColors(startColor, endColor);
        }
    }

    void Awake()
    {
        Transform myTransform = this.transform;
        this.outer = myTransform.FindChild("outer ring").GetComponent<CircleTool>();
        this.mid = myTransform.FindChild("mid ring").GetComponent<CircleTool>();
        this.inner = myTransform.FindChild("inner ring").GetComponent<CircleTool>();

        // Hidden until OnEnable runs, so the rings stay invisible while the burst is inactive.
        this.outer.gameObject.SetActive(false);
        this.mid.gameObject.SetActive(false);
        this.inner.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        this.outer.gameObject.SetActive(true);
        this.mid.gameObject.SetActive(true);
        this.inner.gameObject.SetActive(true);

        this.outer.width = this.outerWidth;
        this.mid.width = this.midWidth;
        this.inner.width = this.innerWidth;

        // Widths must be set before SetRadii runs, because the outer radius is computed from
        // outerWidth.
        this.SetSegments();
        this.SetRadii();

        this.outer.enabled = true;
        this.mid.enabled = true;
        this.inner.enabled = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.EarlySoftUpdate, this.SoftUpdate);

        // Each ring is checked on its own, because OnDisable also runs during teardown, when a
        // destroyed Unity object compares equal to null.
        if (this.outer != null)
        {
            this.outer.gameObject.SetActive(false);
            this.outer.enabled = false;
        }
        if (this.mid != null)
        {
            this.mid.gameObject.SetActive(false);
            this.mid.enabled = false;
        }
        if (this.inner != null)
        {
            this.inner.gameObject.SetActive(false);
            this.inner.enabled = false;
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // Segments and radius are compared separately, so a radius change rebuilds only the radii.
        if (this.lastSegments != this.segments)
        {
            this.SetSegments();
        }

        if (this.lastRadius != this.radius)
        {
            this.SetRadii();
        }

        this.lastSegments = this.segments;
        this.lastRadius = this.radius;
    }

    private void SetSegments()
    {
        this.outer.segments = this.segments;
        this.mid.segments = this.segments;
        this.inner.segments = this.segments;
    }

    private void SetRadii()
    {
        // The inner ring sits at the base radius, and the outer ring is pushed out by its own
        // width. For example, radius 10 and outerWidth 2 give an outer radius of 12.
        this.outer.radius = this.radius + this.outerWidth;
        this.mid.radius = this.radius + this.innerWidth;
        this.inner.radius = this.radius;
    }
}
