/*
 * Tutorial marker that fades in, then sets its visibility from its vertical distance to the
 * player, and after EndSelf fades out and returns to its pool. Every soft update computes one
 * alpha and writes it to both the marker and shadow sprites, keeping their RGB.
 */
using UnityEngine;

public class TutorialMarkerBehavior : MonoBehaviour
{
    public float timeToFadeIn;
    public float distanceFromPlayerToStartAlphaTween;
    public float distanceFromPlayerToBeInvisible;
    public float timeToFadeOut;
    private Transform myTransform;
    private Transform playerTransform;
    private tk2dSprite markerSprite;
    private tk2dSprite shadowSprite;
    private TweenRotation markerRotation;
    private bool isFadingIn;
    private GameObjectPool myPool;
    private bool isBeingDestroyed;
    private float currentTime;
    private float alpha;
    private float startAlpha;

	private void Awake()
	{
        myTransform = transform;
        playerTransform = ChampionManager.instance.playerTransform;
        Transform marker = myTransform.Find("marker");
        markerSprite = marker.GetComponent<tk2dSprite>();
        shadowSprite = myTransform.Find("shadow").GetComponent<tk2dSprite>();
        markerRotation = marker.GetComponent<TweenRotation>();
        // The pool is found from the instance name with (Clone) removed, so the object's name must
        // match its pool's name.
        myPool = PrefabManager.instance.ObjectPool(myTransform.name.Replace("(Clone)", string.Empty));
	}

    private void OnEnable()
    {
        // Pooled markers are re-enabled, so all fade state is reset here and both sprites start
        // fully transparent.
        isFadingIn = true;
        isBeingDestroyed = false;
        currentTime = 0;

        markerSprite.color = new Color(markerSprite.color.r, markerSprite.color.g, markerSprite.color.b, 0);
        shadowSprite.color = new Color(shadowSprite.color.r, shadowSprite.color.g, shadowSprite.color.b, 0);

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, SoftUpdate);
    }

	private void SoftUpdate(GameObject dispatcher)
	{
        alpha = 1;
        if (isFadingIn)
        {
            currentTime += Time.deltaTime;
            alpha = Mathf.Lerp(0, 1, currentTime / timeToFadeIn);
            // Mathf.Lerp clamps its t, so alpha reaches exactly 1 once currentTime passes
            // timeToFadeIn, and the fade-in ends.
            if (alpha == 1)
            {
                isFadingIn = false;
            }
        }
        else if (!isBeingDestroyed)
        {
            float distanceFromPlayer;
            distanceFromPlayer = Mathf.Abs(myTransform.position.y - playerTransform.position.y);

            // Only the y distance counts; with invisible at 1 and full at 3, a distance of 2 gives
            // (2-1)/(3-1) = 0.5.
            if (distanceFromPlayer < distanceFromPlayerToBeInvisible)
            {
                alpha = 0;
            }
            else if (distanceFromPlayer > distanceFromPlayerToStartAlphaTween)
            {
                alpha = 1;
            }
            else
            {
                alpha = Mathf.Lerp(0, 1, (distanceFromPlayer - distanceFromPlayerToBeInvisible) / (distanceFromPlayerToStartAlphaTween - distanceFromPlayerToBeInvisible));
            }
        }
        else
        {
            currentTime += Time.deltaTime;
            // Fades from the alpha captured by EndSelf, so a marker that ends while partly visible
            // does not jump to full.
            alpha = Mathf.Lerp(startAlpha, 0, currentTime / timeToFadeOut);

            if (alpha <= 0)
            {
                myPool.Unspawn(gameObject);
            }
        }

        markerSprite.color = new Color(markerSprite.color.r, markerSprite.color.g, markerSprite.color.b, alpha);
        shadowSprite.color = new Color(shadowSprite.color.r, shadowSprite.color.g, shadowSprite.color.b, alpha);
	}

    public void ResetRotation()
    {
        markerRotation.ResetToBeginning();
        markerRotation.PlayForward();
    }

    /// <summary>
    /// Captures the current alpha and restarts the timer for the fade-out branch of SoftUpdate.
    /// </summary>
    public void EndSelf()
    {
        isBeingDestroyed = true;
        currentTime = 0;
        startAlpha = alpha;
    }
}
