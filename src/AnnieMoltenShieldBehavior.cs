/*
 * The isOn property shows or hides the MeshRenderer found on the descendant named "molten shield";
 * other Annie behaviors flip isOn directly to raise or drop the shield.
 */
using UnityEngine;

public class AnnieMoltenShieldBehavior : MonoBehaviour
{
    public float timeToStayOn;
    public float timeToStayOff;

    private bool _isOn;
    public bool isOn
    {
        get { return _isOn; }
        // The setter dereferences flames, so isOn must not be set before Awake has found the
        // renderer.
        set
        {
            _isOn = value;
            if (value)
            {
                flames.enabled = true;
            }
            else
            {
                flames.enabled = false;
            }
        }
    }

    public bool startsOn;

    private Transform myTransform;
    private MeshRenderer flames;

    void Awake()
    {
        myTransform = transform;
        Transform g = myTransform.FindChildRecursive("molten shield");
        flames = g.GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        isOn = true;
        this.enabled = false;
    }

    void OnDisable()
    {
        isOn = false;
    }
}
