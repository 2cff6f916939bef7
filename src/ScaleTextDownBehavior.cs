/*
 * Shrinks the child text named text linearly from initialScale to destinationScale at speed units
 * per second. It stops itself at the target and snaps to it on disable. For example, 1.5 down to 1
 * at speed 2 takes 0.25 s.
 */
using UnityEngine;


public class ScaleTextDownBehavior : MonoBehaviour
{
    public float initialScale;
    public float destinationScale;
    public float speed;

    private tk2dTextMesh text;

    void Awake()
    {
        this.text = this.transform.FindChild("text").GetComponent<tk2dTextMesh>();
    }

    void OnEnable()
    {
        this.text.scale = new Vector3(this.initialScale, this.initialScale, 1f);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        if (this.text != null)
        {
            this.text.scale = new Vector3(this.destinationScale, this.destinationScale, 1f);
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // Each step starts from the text's current x scale, and Max clamps it so it cannot
        // overshoot. If the scale is already below the target, this jumps it up to the target.
        float scale = Mathf.Max(this.destinationScale, this.text.scale.x - this.speed * Time.deltaTime);
        this.text.scale = new Vector3(scale, scale, 1f);
        if (scale <= this.destinationScale)
        {
            this.enabled = false;
        }
    }
}
