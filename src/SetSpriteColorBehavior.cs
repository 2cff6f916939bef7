/*
 * Applies a set colour to the sprite on each enable, then disables itself so the colour is
 * reapplied on the next enable.
 */
using UnityEngine;


public class SetSpriteColorBehavior : MonoBehaviour
{
    public Color color;

    private tk2dSprite sprite;

    void Awake()
    {
        this.sprite = this.GetComponent<tk2dSprite>();
    }

    void OnEnable()
    {
        this.sprite.color = this.color;
        this.enabled = false;
    }
}
