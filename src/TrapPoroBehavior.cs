using UnityEngine;

/// <summary>
/// A poro carrying a yordle snap trap: while enabled the trap shows on the poro's "trap" child.
/// When the poro is squeezed the carried trap is hidden and a real trap is dropped in the lane.
/// </summary>
public class TrapPoroBehavior : MonoBehaviour
{
    private MeshRenderer trapMesh;

    void Awake()
    {
        trapMesh = transform.Find("trap").GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        trapMesh.enabled = true;
    }

    void OnDisable()
    {
        if (trapMesh != null)
        {
            trapMesh.enabled = false;
        }
    }

    public void HideTrap()
    {
        trapMesh.enabled = false;
    }
}
