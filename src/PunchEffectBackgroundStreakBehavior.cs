/*
 * Drops a tinted, resized streak sprite down across the camera view and repeats it. It waits
 * timeToDelayStart, then moves from just above to just below a band two units tall around the
 * camera's y. It waits timeToDelayLoop below the band, then jumps back to the top. It advances
 * only on the soft-pause callback.
 */
using UnityEngine;


public class PunchEffectBackgroundStreakBehavior : MonoBehaviour
{
    public float timeToCrossScreen;
    /// <summary>
    /// 1 tints the blue channel to 0.75 and 2 tints it to 0.5. Any other value leaves the sprite
    /// white.
    /// </summary>
    public int color;
    public float relativeSize;

    public float timeToDelayStart;
    public float timeToDelayLoop;

    private tk2dSprite sprite;
    private float spriteHeight = 0.92f;
    private Transform myTransform;
    private Transform cameraTransform;
    private float speed;
    private bool hasStarted;
    /// <summary>
    /// Counts the start delay first, then is reused to count each loop delay.
    /// </summary>
    private float currentTime;
    private MeshRenderer mesh;
    private Vector3 originalScale;

    void Awake()
    {
        this.myTransform = this.transform;
        this.cameraTransform = Camera.main.transform;
        this.sprite = this.GetComponent<tk2dSprite>();
        this.mesh = this.GetComponent<MeshRenderer>();
        this.originalScale = this.sprite.scale;
    }

    void OnEnable()
    {
        float colorValue = 1f;
        switch (color)
        {
            case 1:
                colorValue = 0.75f;
                break;
            case 2:
                colorValue = 0.5f;
                break;
        }
        this.sprite.color = new Color(1f, 1f, colorValue, 1f);

        this.sprite.scale = new Vector3(this.originalScale.x * relativeSize, this.originalScale.y * relativeSize, 1f);
        // The distance covered is the two-unit band plus one scaled sprite height, because the
        // sprite starts fully above the band and ends fully below it. For example, relativeSize 1
        // and timeToCrossScreen 0.5 give (2 + 0.92) / 0.5 = 5.84 units per second.
        this.speed = (2f + this.spriteHeight * relativeSize) / timeToCrossScreen;
        // The half-height offset places the sprite's centre so that its bottom edge sits one unit
        // above the camera.
        this.myTransform.position = new Vector3(this.myTransform.position.x, this.cameraTransform.position.y + 1 + (this.spriteHeight * relativeSize / 2), this.myTransform.position.z);
        this.hasStarted = false;
        this.currentTime = 0f;
        this.mesh.enabled = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);

        if (this.mesh != null)
        {
            this.mesh.enabled = false;
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (!hasStarted)
        {
            this.currentTime += Time.deltaTime;
            if (this.currentTime >= this.timeToDelayStart)
            {
                this.currentTime = 0f;
                this.hasStarted = true;
            }
        }
        else
        {
            this.myTransform.Translate(0f, -this.speed * Time.deltaTime, 0f);
            var position = this.myTransform.position;
            // Once past the bottom, the streak keeps moving down while the loop delay counts up,
            // then snaps back to the same top position used in OnEnable.
            if (position.y <= this.cameraTransform.position.y - 1 - (this.spriteHeight * relativeSize / 2))
            {
                this.currentTime += Time.deltaTime;
                if (this.currentTime >= this.timeToDelayLoop)
                {
                    this.currentTime = 0f;
                    this.myTransform.position = new Vector3(this.myTransform.position.x, this.cameraTransform.position.y + 1 + (this.spriteHeight * relativeSize / 2), this.myTransform.position.z);
                }
            }
        }
    }
}
