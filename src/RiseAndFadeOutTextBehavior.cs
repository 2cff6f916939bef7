/*
 * Floats a pooled text label upward and fades it out. It starts at full alpha and grows the text
 * with the scale-up component, while keeping the scale-down component off. After fadeDelay it
 * moves faster vertically and loses fadeSpeed alpha per second. At zero alpha it returns to its
 * pool, or is destroyed when there is none. It runs only on the soft-update callback.
 */
using System;
using UnityEngine;


public class RiseAndFadeOutTextBehavior : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;
    public float fadeSpeed;
    public float fadeDelay;
    public float fadeSpeedMultiplier;
    public tk2dTextMesh text;

    private float currentDelay;
    private Transform myTransform;
    private ScaleTextDownBehavior scaleDown;
    private ScaleTextUpBehavior scaleUp;

    void Awake()
    {
        this.myTransform = this.transform;
        this.scaleDown = this.GetComponent<ScaleTextDownBehavior>();
        this.scaleUp = this.GetComponent<ScaleTextUpBehavior>();
    }

    void OnEnable()
    {
        this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, 1f);
        this.currentDelay = this.fadeDelay;
        // The two scale components write the same text scale, so only scale-up runs.
        this.scaleDown.enabled = false;
        this.scaleUp.enabled = true;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, this.SoftUpdate);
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
            // Scale-up disables itself once it reaches its target. Re-enabling it here runs its
            // OnEnable again, which resets the text to its initial scale and grows it once more.
            if (!this.scaleUp.enabled)
            {
                this.scaleUp.enabled = true;
            }

            // An extra step on top of the base translation. The vertical speed becomes ySpeed × (1
            // + fadeSpeedMultiplier) once fading starts.
            this.myTransform.Translate(new Vector3(this.xSpeed * Time.deltaTime, this.ySpeed * this.fadeSpeedMultiplier * Time.deltaTime, 0f));
            this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, this.text.color.a - this.fadeSpeed * Time.deltaTime);
            if (this.text.color.a <= 0f)
            {
                this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, 0f);
                this.enabled = false;
                // The "(Clone)" suffix is stripped to look up the pool named after the prefab.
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
