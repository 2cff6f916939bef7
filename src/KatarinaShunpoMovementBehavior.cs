/*
 * Performs the shunpo leap. OnEnable remembers the boss's offset from the player and its y, shifts
 * it back and up, pins the shadow and spawns smoke; when that smoke's start clip completes,
 * physics and the attack animation begin. Each late update keeps y from dropping below the
 * remembered y and moves x right at horizontalSpeed up to the remembered offset from the player,
 * and the component disables itself once both are met.
 */
using UnityEngine;

public class KatarinaShunpoMovementBehavior : MonoBehaviour
{
    public float distanceAboveToStart;
    public float distanceBehindToStart;
    public float horizontalSpeed;
    private float originalRelativeX;
    private float originalY;
    private Simple2DPhysicsScript physics;
    private Transform playerTransform;
    private ShadowBehavior shadow;
    private bool startMovement;
    private Transform myTransform;

    // Functions
    private void Awake()
    {
        this.myTransform = base.transform;
        this.physics = base.GetComponent<Simple2DPhysicsScript>();
        this.shadow = base.GetComponent<ShadowBehavior>();
        this.playerTransform = ChampionManager.instance.playerTransform;
    }

    private void OnEnable()
    {
        // The shadow stops following and holds the y its child had at enable, so it keeps to that
        // y during the leap.
        this.shadow.followParent = false;
        this.shadow.baseY = this.myTransform.FindChildRecursive("shadow").position.y;
        this.originalRelativeX = this.myTransform.position.x - this.playerTransform.position.x;
        this.originalY = this.myTransform.position.y;
        this.myTransform.Translate(-this.distanceBehindToStart, this.distanceAboveToStart, 0f);
        GameObject shunpoSmoke = KatarinaAnimationController.instance.CreateShunpoSmoke();
        shunpoSmoke.GetComponent<tk2dSpriteAnimator>().AnimationCompleted += new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(this.StartAttack);
        this.startMovement = false;
        SoftPauseScript.instance.AddToHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void OnDisable()
    {
        if (this.physics != null)
        {
            this.physics.enabled = false;
        }
        if (this.myTransform != null)
        {
            // Disabling restores the remembered y, so an interrupted leap leaves the boss at its
            // pre-leap height.
            myTransform.position = new Vector3(this.myTransform.position.x, this.originalY, this.myTransform.position.z);
        }
        SoftPauseScript.instance.RemoveFromHandler(Enums.UpdateType.LateSoftUpdate, new SoftPauseScript.EventHandler(this.SoftUpdate));
    }

    private void StartAttack(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // The handler detaches on the first completed clip; only a clip whose name contains
        // shunpo_smoke_start starts the leap.
        animator.AnimationCompleted -= new System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(this.StartAttack);
        if (clip.name.Contains("shunpo_smoke_start") == true)
        {
            KatarinaAnimationController.instance.PlayShunpoAttackAnimation();
            KatarinaAnimationController.instance.SetVisible(true);
            this.physics.enabled = true;
            this.startMovement = true;
        }
    }

    private void SoftUpdate(GameObject dispatcher)
    {
        if (this.startMovement == true)
        {
            float yPos = this.myTransform.position.y;
            if (this.myTransform.position.y < this.originalY)
            {
                yPos = this.originalY;
                this.physics.enabled = false;
            }
            // Example: remembered offset -0.35 with the player at 10 makes the target x 9.65,
            // tracked as the player moves.
            float destinationX = this.playerTransform.position.x + this.originalRelativeX;
            float xPos = this.myTransform.position.x + (this.horizontalSpeed * Time.deltaTime);
            if (this.myTransform.position.x > destinationX)
            {
                xPos = destinationX;
            }
            this.myTransform.position = new Vector3(xPos, yPos, this.myTransform.position.z);
            // Both coordinates are compared exactly; they match once each has been pinned by its
            // clamp above.
            if (xPos == destinationX && yPos == this.originalY)
            {
                this.enabled = false;
            }
        }
    }
}
