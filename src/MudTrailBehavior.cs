/*
 * Stretches a trail between its "front" and "back" children by resizing the tiled "middle" sprite
 * every FinalSoftUpdate. The front piece is never allowed to sit right of the local x it had in
 * Awake, and OnEnable puts it back there and resets the middle width to 1.
 */
using UnityEngine;

public class MudTrailBehavior : MonoBehaviour
{
    private Transform leftTransform;
    private tk2dTiledSprite middleSprite;
    private Transform rightTransform;
    private float originalLeft;
    private Camera mainCamera;

    private void Awake()
    {
        var myTransform = transform;
        leftTransform = myTransform.Find("front");
        middleSprite = myTransform.Find("middle").GetComponent<tk2dTiledSprite>();
        rightTransform = myTransform.Find("back");
        // Captured once, so the clamp and the reset on enable both use the front piece's starting
        // position.
        originalLeft = leftTransform.localPosition.x;
        mainCamera = Camera.main;
    }

    private void OnEnable()
    {
        leftTransform.localPosition = new Vector3(originalLeft, leftTransform.localPosition.y, leftTransform.localPosition.z);
        middleSprite.dimensions = new Vector2(1f, middleSprite.dimensions.y);
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.FinalSoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // For example, a front piece that drifts from 0 to 0.3 is pushed back to 0 before the
        // width is measured.
        if (leftTransform.localPosition.x > originalLeft)
        {
            leftTransform.localPosition = new Vector3(originalLeft, leftTransform.localPosition.y, leftTransform.localPosition.z);
        }

        var distance = rightTransform.localPosition.x - leftTransform.localPosition.x;
        var pixelDistance = PixelPerfect.ToPixels(distance, mainCamera);
        // The middle width is half the pixel gap, so a gap of 200 pixels gives a width of 100.
        middleSprite.dimensions = new Vector2(pixelDistance / 2, middleSprite.dimensions.y);
    }
}
