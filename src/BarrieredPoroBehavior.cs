using UnityEngine;

/// <summary>
/// The magic barrier a mage poro casts; sits on the poro's "barrier" child. A mage enables it when
/// it picks the poro and stamps its id on it, then turns it on with ActivateSelf(true) when the bolt
/// lands. While isActive, grabs and bumps cannot strip or catch the poro unless canGrabMagic.
/// </summary>
public class BarrieredPoroBehavior : MonoBehaviour
{
    [HideInInspector]
    public bool isActive;
    [HideInInspector]
    public int mageID;

    private MeshRenderer mesh;

    void Awake()
    {
        mesh = GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        // A newly picked poro waits for the mage's bolt before the barrier shows.
        isActive = false;
    }

    void OnDisable()
    {
        isActive = false;
        if (mesh != null)
        {
            mesh.enabled = false;
        }
    }

    /// <summary>
    /// Shows or hides the barrier. Turning it off also frees the poro from its mage, so -1 matches
    /// no mage id.
    /// </summary>
    public void ActivateSelf(bool on)
    {
        if (on)
        {
            enabled = true;
            isActive = true;
            mesh.enabled = true;
        }
        else
        {
            mageID = -1;
            enabled = false;
            isActive = false;
            mesh.enabled = false;
        }
    }
}
