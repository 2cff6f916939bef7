/*
 * Shows a sprite at full alpha and plays the named clip from frame 0 when enabled. When the
 * animator reports the clip complete, it disables itself, which sets the sprite's alpha to zero.
 */
using UnityEngine;


public class SetInvisibleAfterAnimationCompleteBehavior : MonoBehaviour
{
    public string clip;

    private tk2dSprite sprite;
    private tk2dSpriteAnimator animator;

    void Awake()
    {
        this.sprite = this.GetComponent<tk2dSprite>();
        this.animator = this.GetComponent<tk2dSpriteAnimator>();
    }

    void OnEnable()
    {
        // The handler is subscribed here on every enable.
        this.animator.AnimationCompleted += OnAnimationComplete;

        this.sprite.color = new Color(this.sprite.color.r, this.sprite.color.g, this.sprite.color.b, 1f);
        this.animator.PlayFromFrame(this.clip, 0);
    }

    void OnDisable()
    {
        this.sprite.color = new Color(this.sprite.color.r, this.sprite.color.g, this.sprite.color.b, 0f);
    }

    private void OnAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        this.enabled = false;
    }
}
