using UnityEngine;

/// <summary>
/// Draws a ring of the given radius and width with the LineRenderer beside it, as segments straight
/// pieces around the object's centre, and redraws it on the frames where radius, width or segments
/// changed. currentStartColor and currentEndColor are the colours in use, startColor and endColor
/// the authored ones.
/// </summary>
public class CircleTool : MonoBehaviour
{
    public float radius;
    public float width;
    public int segments;
    public Color startColor;
    public Color endColor;

    [HideInInspector]
    public Color currentStartColor;
    [HideInInspector]
    public Color currentEndColor;
    [HideInInspector]
    public LineRenderer line;

    private float lastRadius;
    private float lastWidth;
    private int lastSegments;

    void Awake()
    {
        line = GetComponent<LineRenderer>();
        currentStartColor = startColor;
        currentEndColor = endColor;
    }

    void OnEnable()
    {
        line.SetColors(currentStartColor, currentEndColor);
        Draw();

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    void SoftUpdate(GameObject dispatcher)
    {
        if (radius != lastRadius || width != lastWidth || segments != lastSegments)
        {
            Draw();
        }
    }

    private void Draw()
    {
        line.SetWidth(width, width);
        // The last point repeats the first to close the ring.
        line.SetVertexCount(segments + 1);
        for (int i = 0; i <= segments; i++)
        {
            float angle = 2f * Mathf.PI * i / segments;
            line.SetPosition(i, new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0f));
        }

        lastRadius = radius;
        lastWidth = width;
        lastSegments = segments;
    }
}
