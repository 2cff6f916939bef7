/*
 * Draws a tiled beam from position1 toward position2, with each end pulled back along the line
 * between them by its own radius. The end radius starts at five times radius2 and shrinks to
 * radius2 over timeToReachPoro, so the far end grows toward its target, and
 * mage.canActivateBarriers stays false until it arrives. The update runs in LateSoftUpdate and
 * sets the position, rotation and pixel width of the beam, and places the "sputter 2" child at its
 * far end.
 */
using UnityEngine;

public class MagePoroBeamBehavior : MonoBehaviour
{
    public Vector3 position1;
    public Vector3 position2;
    public float timeToReachPoro;
    public MagePoroBehavior mage;
    private Transform myTransform;
    private Transform sputter2Transform;
    private tk2dTiledSprite beam;
    private Camera mainCamera;
    private float radius1 = 36f;
    private float radius2 = 44f;
    private float currentTime;
    public int targetID;

    private void Awake()
    {
        myTransform = transform;
        sputter2Transform = myTransform.FindChild("sputter 2");
        beam = GetComponent<tk2dTiledSprite>();
        mainCamera = CameraManager.instance.main;
        // The radius fields start in pixels and are converted to world units for the main camera
        // here, once per instance.
        radius1 = PixelPerfect.ToUnityUnits(radius1, mainCamera);
        radius2 = PixelPerfect.ToUnityUnits(radius2, mainCamera);
    }

    private void OnEnable()
    {
        // Restarting the timer makes each enable replay the growth from five times radius2.
        currentTime = 0f;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    private void OnDisable()
    {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, SoftUpdate);
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        // calculate position1 with a new radius
        var angleBetween = Mathf.Atan2(position2.y - position1.y, position2.x - position1.x);
        var beamStartX = radius1 * Mathf.Cos(angleBetween);
        var beamStartY = radius1 * Mathf.Sin(angleBetween);
        var newPosition1 = new Vector3(position1.x + beamStartX, position1.y + beamStartY, position1.z);

        // calculate position2 with a new radius
        var radius = radius2;
        currentTime += Time.deltaTime;
        if (currentTime < timeToReachPoro)
        {
            // At half of timeToReachPoro the radius is Lerp(5r, r, 0.5) = 3r.
            radius = Mathf.Lerp(radius2 * 5, radius2 * 1, currentTime / timeToReachPoro);
            mage.canActivateBarriers = false;
        }
        else
        {
            mage.canActivateBarriers = true;
        }

        var bekStartX = radius * Mathf.Cos(angleBetween);
        // Subtracting the offset pulls the far end back toward position1.
        var newPosition2 = new Vector3(position2.x - bekStartX, position2.y - radius * Mathf.Sin(angleBetween), position2.z);

        // update transform
        myTransform.position = newPosition1;

        var distance = Vector3.Distance(newPosition1, newPosition2);
        // The tiled sprite's width is set in pixels to match the world distance; its height is
        // kept.
        beam.dimensions = new Vector2(PixelPerfect.ToPixels(distance, mainCamera), beam.dimensions.y);
        // The child sits at local x equal to the world length, which lines it up with the beam's
        // far end once the rotation below is applied.
        sputter2Transform.localPosition = new Vector3(distance, sputter2Transform.localPosition.y, sputter2Transform.localPosition.z);

        // Rotating about z by the angle points local x from position1 toward position2.
        myTransform.eulerAngles = new Vector3(0f, 0f, angleBetween * Mathf.Rad2Deg);
    }
}
