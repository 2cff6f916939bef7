/*
 * Animates a head that stretches out to a poro, eats it and pulls back: the head child slides
 * along local x while the tiled body child is resized to span the gap. SoftUpdate runs three
 * stages on one timer: reach for timeToArriveAtPoro, wait for timeToWaitAfterHit, then retract for
 * timeToArriveBackAtNashor, after which it disables the component. OnEnable measures the distance
 * and stores the head position and body size that OnDisable restores, so poroToEat must be set
 * before enabling.
 */
using UnityEngine;

public class BaronNashorSmallHeadEatPoroBehavior : MonoBehaviour {
    public Transform poroToEat;
    public float timeToArriveAtPoro;
    public float timeToWaitAfterHit;
    public float timeToArriveBackAtNashor;
    /// <summary>
    /// When set, the parent sprite is made transparent while this head is out and opaque again on
    /// disable.
    /// </summary>
    public bool isBottomHead;

    //Local variables
    private Transform myTransform;
    private Transform bodyTransform;
    private Transform headTransform;
    private MeshRenderer bodyMesh;
    private MeshRenderer headMesh;

    private tk2dTiledSprite body;
    private tk2dSprite head;
    private tk2dSprite smallHead;
    private bool hasEaten;
    private bool hasWaited;
    private float currentTime;
    private float downSpeed;
    private float upSpeed;

    private Vector3 defaultHeadPosition;
    private Vector2 defaultBodySize;

    //Cache components
    private void Awake (){
        myTransform = transform;
        bodyTransform = myTransform.FindChild("body");
        headTransform = myTransform.FindChild("head");
        bodyMesh = bodyTransform.GetComponent<MeshRenderer>();
        headMesh = headTransform.GetComponent<MeshRenderer>();
        // A parent is required, because its sprite is cached here.
        smallHead = myTransform.parent.GetComponent<tk2dSprite>();
        body = bodyTransform.GetComponent<tk2dTiledSprite>();
        head = headTransform.GetComponent<tk2dSprite>();
    }
    private void OnEnable (){
        bodyMesh.enabled = true;
        headMesh.enabled = true;
        if (isBottomHead){
            smallHead.color = new Color(smallHead.color.r, smallHead.color.g, smallHead.color.b, 0f);
        }
        this.hasEaten = false;
        this.hasWaited = false;
        this.currentTime = 0f;
        this.head.SetSprite("baron-eat-poro-head-01");
        // Straight-line distance to the poro minus 0.2, so the head stops short of the poro's
        // centre. Example: a distance of 2.2 with timeToArriveAtPoro 0.5 gives downSpeed (2.2 -
        // 0.2) / 0.5 = 4 units per second.
        float dyFromNashorHeadToPoro = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(this.poroToEat.position.y - this.myTransform.position.y), 2) +
            Mathf.Pow(Mathf.Abs(this.poroToEat.position.x - this.myTransform.position.x), 2));
        dyFromNashorHeadToPoro -= 0.2f;
        this.downSpeed = dyFromNashorHeadToPoro / this.timeToArriveAtPoro;
        this.upSpeed = dyFromNashorHeadToPoro / this.timeToArriveBackAtNashor;

        // Captured on each enable, before any movement, for OnDisable to restore.
        this.defaultHeadPosition = this.headTransform.localPosition;
        this.defaultBodySize = this.body.dimensions;

        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
    }
    private void OnDisable() {
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.SoftUpdate, new SoftPauseScript.EventHandler(SoftUpdate));
        if (this.bodyMesh != null) {
            this.bodyMesh.enabled = false;
        }
        if (this.headMesh != null) {
            this.headMesh.enabled = false;
        }

        if (isBottomHead && smallHead != null){
            smallHead.color = new Color(smallHead.color.r, smallHead.color.g, smallHead.color.b, 1f);
        }

        if (this.headTransform != null){
            this.headTransform.localPosition = this.defaultHeadPosition;
        }
        if (this.body != null){
            this.body.dimensions = this.defaultBodySize;
        }
    }
    private void SoftUpdate(GameObject dispatcher){
        currentTime += Time.deltaTime;
        
        if (!this.hasEaten) {
            // Using the absolute x difference keeps the angle between -90 and 90 degrees; a poro 1
            // below and 1 to either side gives -45.
            float angle = Mathf.Atan2(this.poroToEat.position.y - this.myTransform.position.y, Mathf.Abs(this.poroToEat.position.x - this.myTransform.position.x)) * Mathf.Rad2Deg;
            this.myTransform.rotation = Quaternion.Euler(0f, 0f, angle);

            float dyFromNashorHeadToPoro = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(this.poroToEat.position.y - this.myTransform.position.y), 2) +
                Mathf.Pow(Mathf.Abs(this.poroToEat.position.x - this.myTransform.position.x), 2));
            dyFromNashorHeadToPoro -= 0.2f;

            // The head moves at downSpeed but never past the current distance, so a poro that
            // comes closer still caps the reach.
            this.headTransform.localPosition = new Vector3(Mathf.Min(this.headTransform.localPosition.x + (this.downSpeed * Time.deltaTime), dyFromNashorHeadToPoro), this.headTransform.localPosition.y, this.headTransform.localPosition.z);
            // The bite is triggered by elapsed time, not by the head reaching the poro.
            if (currentTime >= this.timeToArriveAtPoro) {
                hasEaten = true;
                currentTime = 0f;

                //Make poro do whatever it needs to do when it's been hit
                poroToEat.GetComponent<RemovePastBoundaryBehavior>().RemoveObject(false);

                this.head.SetSprite("baron-eat-poro-head-02");
            }
        } else if (!this.hasWaited) {
            if (currentTime >= this.timeToWaitAfterHit) {
                hasWaited = true;
                currentTime = 0f;
            }
        } else {
            // Retracts at upSpeed with no lower bound; OnDisable puts the default position back
            // afterwards.
            this.headTransform.localPosition = new Vector3(this.headTransform.localPosition.x - (this.upSpeed * Time.deltaTime), this.headTransform.localPosition.y, this.headTransform.localPosition.z);
        }

        float dx = this.headTransform.localPosition.x;
        float dPixels = PixelPerfect.ToPixels(dx, CameraManager.instance.main);
        // Body length follows the head: half the pixel count from PixelPerfect.ToPixels, rounded,
        // plus 2, never below 2. For example, 40 pixels gives 22, and 0 or a negative count gives
        // 2.
        this.body.dimensions = new Vector2(Mathf.Max(2, Mathf.RoundToInt(dPixels / 2f) + 2), this.body.dimensions.y);

        if (this.hasEaten && this.hasWaited){
            // After the wait, currentTime measures the retraction, and the component disables
            // itself once it reaches timeToArriveBackAtNashor.
            if (currentTime >= this.timeToArriveBackAtNashor) {
                this.enabled = false;
            }
        }
    }
}
