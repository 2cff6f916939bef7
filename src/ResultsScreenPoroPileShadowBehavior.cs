/*
 * Fits a shadow sprite under the pile shown on the results screen. It uses the list of pile
 * transforms, or the single urf transform when the list is empty, and hides when neither is set.
 * OnEnable clears both, so other code must fill them after enabling. The shadow is recomputed on
 * every final soft-pause tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ResultsScreenPoroPileShadowBehavior : MonoBehaviour
{
    public List<Transform> poros;
    public Transform urf;
    private Transform myTransform;
    private tk2dSprite sprite;
    private MeshRenderer mesh;

    void Awake()
    {
        this.myTransform = this.transform;
        this.sprite = this.GetComponent<tk2dSprite>();
        this.mesh = this.GetComponent<MeshRenderer>();
    }

    void OnEnable()
    {
        this.poros = new List<Transform>();
        this.urf = null;
        this.mesh.enabled = false;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftPause, this.SoftUpdate);
    }

    void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftPause, this.SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (this.poros.Count > 0)
        {
            this.mesh.enabled = true;

            // Min and max start at the first element, so the else-if is enough for a single pass.
            float minX = this.poros[0].localPosition.x;
            float maxX = this.poros[0].localPosition.x;
            for (int i = 1; i < this.poros.Count; i++)
            {
                if (this.poros[i].localPosition.x < minX)
                {
                    minX = this.poros[i].localPosition.x;
                }
                else if (this.poros[i].localPosition.x > maxX)
                {
                    maxX = this.poros[i].localPosition.x;
                }
            }

            float maxExtension = 22.75f;
            // Padding shrinks linearly as the pile grows and is zero from 25 entries up. For
            // example, 5 entries give 22.75 × 20 / 25 = 18.2 units on each side.
            float extension = maxExtension * Mathf.Max(0f, (25f - poros.Count) / 25f);
            float extensionToApply = Mathf.Clamp(extension, 0f, maxExtension);

            minX -= extensionToApply;
            maxX += extensionToApply;

            this.myTransform.localPosition = new Vector3((minX + maxX) / 2, this.myTransform.localPosition.y, this.myTransform.localPosition.z);
            // Width and height scale with the padded span and never drop below 240. For example,
            // items at -10 and 10 with 5 entries pad out to -28.2 and 28.2, a span of 56.4. That
            // gives 197.4 and 79.0, so both are raised to 240, centred at 0.
            this.sprite.scale = new Vector3(Mathf.Max(240f, (maxX - minX) * 3.5f), Mathf.Max(240f, (maxX - minX) * 1.4f), 1f);
        }
        else if (urf != null)
        {
            this.mesh.enabled = true;
            // With no pile, a fixed-size shadow sits 15 units left of urf.
            this.myTransform.localPosition = new Vector3(urf.localPosition.x - 15f, this.myTransform.localPosition.y, this.myTransform.localPosition.z);
            this.sprite.scale = new Vector3(640f, 320f, 1f);
        }
        else
        {
            this.mesh.enabled = false;
        }
    }
}
