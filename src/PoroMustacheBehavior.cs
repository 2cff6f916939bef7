using UnityEngine;

/// <summary>
/// Braum's mustache on a poro he bumped; sits on the poro's "mustache" child and shows while
/// enabled.
/// </summary>
public class PoroMustacheBehavior : MonoBehaviour
{
    private MeshRenderer mesh;

    void Awake()
    {
        mesh = GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        mesh.enabled = true;
    }

    void OnDisable()
    {
        if (mesh != null)
        {
            mesh.enabled = false;
        }
    }
}
