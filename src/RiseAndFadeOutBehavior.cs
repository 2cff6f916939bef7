/*
 * Floats a pooled sprite upward and fades it out. It starts at full alpha and moves by xSpeed and
 * ySpeed every tick. After fadeDelay it adds a second movement step with a scaled y, and lowers
 * alpha by fadeSpeed per second. At zero alpha it returns the object to its pool, or destroys it
 * when no pool matches. It also turns on a scale component on enable.
 */
using System;
using UnityEngine;


public class RiseAndFadeOutBehavior : MonoBehaviour
{
    /// <summary>
    /// When true, the motion also runs during soft pause. The same flag gates registration and
    /// removal, so it should not change while the object is enabled.
    /// </summary>
    public bool useSoftPause;
    public float xSpeed;
    public float ySpeed;
    public float fadeSpeed;
    public float fadeDelay;
    public float fadeSpeedMultiplier;
    public tk2dSprite sprite;

    private float currentDelay;
    private Transform myTransform;
    private ScaleSpriteUpOrDownBehavior scale;

    void Awake()
    {
        this.myTransform = this.transform;
        this.scale = this.GetComponent<ScaleSpriteUpOrDownBehavior>();
    }

    void OnEnable()
    {
        this.sprite.color = new Color(this.sprite.color.r, this.sprite.color.g, this.sprite.color.b, 1f);
        this.currentDelay = this.fadeDelay;
        this.scale.enabled = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        if (this.useSoftPause)
        {
            SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
        }
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
        if (this.useSoftPause)
        {
            SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftPause, this.SoftUpdate);
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        this.myTransform.Translate(new Vector3(this.xSpeed * Time.deltaTime, this.ySpeed * Time.deltaTime, 0f));

        if (this.currentDelay > 0f)
        {
            this.currentDelay = Mathf.Max(0f, this.currentDelay - Time.deltaTime);
        }
        else
        {
            // This is added to the translation at the top of the method. For example, ySpeed 2 and
            // a multiplier of 1.5 move the sprite 2 + 3 = 5 units per second once fading.
            this.myTransform.Translate(new Vector3(this.xSpeed * Time.deltaTime, this.ySpeed * this.fadeSpeedMultiplier * Time.deltaTime, 0f));
            this.sprite.color = new Color(this.sprite.color.r, this.sprite.color.g, this.sprite.color.b, this.sprite.color.a - this.fadeSpeed * Time.deltaTime);
            if (this.sprite.color.a <= 0f)
            {
                this.sprite.color = new Color(this.sprite.color.r, this.sprite.color.g, this.sprite.color.b, 0f);
                this.enabled = false;
                // Instances carry the "(Clone)" suffix in their names, so it is stripped to find
                // the pool keyed by the prefab name.
                GameObjectPool pool = PrefabManager.instance.ObjectPool(this.gameObject.name.Replace("(Clone)", string.Empty));
                if (pool == null)
                {
                    GameObject.Destroy(this.gameObject);
                }
                else
                {
                    pool.Unspawn(this.gameObject);
                }
            }
        }
    }
}
