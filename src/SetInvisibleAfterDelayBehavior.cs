/*
 * Shows the mesh when enabled and hides it again after timeToDelay seconds of soft-update time.
 * Hiding happens through OnDisable.
 */
using UnityEngine;


public class SetInvisibleAfterDelayBehavior : MonoBehaviour
{
    public float timeToDelay;

    private MeshRenderer mesh;
    private float timeToEnd;

    void Awake()
    {
        this.mesh = this.GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        this.mesh.enabled = true;
        this.timeToEnd = this.timeToDelay;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);

        if (this.mesh != null)
        {
            this.mesh.enabled = false;
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.timeToEnd -= Time.deltaTime;
        // A delay of zero or less hides the mesh on the first tick.
        if (this.timeToEnd <= 0f)
        {
            this.enabled = false;
        }
    }
}
