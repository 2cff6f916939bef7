/*
 * Spins a transform on any chosen axes at set degrees-per-second rates. It is driven on both soft
 * update and soft pause. It can use real elapsed time instead of scaled frame time.
 */
using UnityEngine;


public class RotateObjectBehavior : MonoBehaviour
{
    public float xRotationPerSecond;
    public float yRotationPerSecond;
    public float zRotationPerSecond;
    public bool rotateX;
    public bool rotateY;
    public bool rotateZ;
    public bool ignoreTimeScale;

    private Transform myTransform;
    /// <summary>
    /// Real time of the previous tick. OnEnable resets it so the first tick after re-enabling does
    /// not include the time spent disabled.
    /// </summary>
    private float lastTime;

    void Awake()
    {
        this.myTransform = this.transform;
    }

    void OnEnable()
    {
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
        this.lastTime = Time.realtimeSinceStartup;
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // With ignoreTimeScale, the step is the real seconds since the last tick. This keeps the
        // rotation running when the time scale is zero.
        float deltaTime = this.ignoreTimeScale == true ? Time.realtimeSinceStartup - this.lastTime : Time.deltaTime;

        this.myTransform.Rotate(
            !this.rotateX ? 0f : this.xRotationPerSecond * deltaTime,
            !this.rotateY ? 0f : this.yRotationPerSecond * deltaTime,
            !this.rotateZ ? 0f : this.zRotationPerSecond * deltaTime);

        this.lastTime = Time.realtimeSinceStartup;
    }
}
