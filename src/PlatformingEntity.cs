/*
 * Moves a character with a CharacterController. FixedUpdate turns gravity and horizontal input
 * into an accumulated moveDelta, and Update applies it with Move and reads the collision flags.
 * From those flags it tracks ground state, raises wall and ground events, and hands control back
 * on landing. CanChangeDirection gates jump, drop and direction input: knockback and throws clear
 * it, and landing or the end of the knockback delay restores it. While another entity holds this
 * one, physics is skipped and the entity follows the holder's PickupOffset.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Each event passes the entity that raised it.
/// </summary>
public delegate void HitWallHandler(PlatformingEntity e);
public delegate void TouchGroundHandler(PlatformingEntity e);
public delegate void LeftGroundHandler(PlatformingEntity e);
public delegate void PickedUpHandler(PlatformingEntity e);
public delegate void ThrownHandler(PlatformingEntity e);

public class PlatformingEntity : MonoBehaviour
{
    [SerializeField]
    private AudioClip jumpSound;
    [SerializeField]
    private AudioClip hitSound;

    #region Public fields

    public bool CanBePickedUp = true;

    public float JumpForce = 30;
    public float JumpCancelMultiplier;
    public float HorizontalSpeed = 10;
    public float AirSpeedPercentage = 1.0f;
    public float Gravity = 50;
    /// <summary>
    /// Maximum ray length below the pivot when looking for a one-way platform to drop through.
    /// </summary>
    public float DropThroughDistance = 0.1f;
    public Transform PickupOffset;
    public bool isOnGround = false;

    #endregion

    #region Private fields

    private float viewDirection = 1;
    private float direction;
    /// <summary>
    /// Vertical speed in units per second, integrated each fixed step.
    /// </summary>
    public float velocityY;
    /// <summary>
    /// Displacement summed over fixed steps and cleared when Update applies it. Two FixedUpdates
    /// before one Update therefore move the entity twice as far in a single Move.
    /// </summary>
    private Vector2 moveDelta;
    private CharacterController characterController;
    public bool CanChangeDirection;
    public PlatformingEntity playerHoldingThisEntity;
    private bool isThrown = false;

    #endregion

    #region Properties

    public bool IsOnGround
    {
        get { return isOnGround; }
    }
    /// <summary>
    /// Events fire only on a change of state, so repeated calls with the same value are silent.
    /// </summary>
    private void setOnGround(bool value)
    {
        if (isOnGround && !value)
            OnLeftGround(this);

        if (!isOnGround && value)
            OnTouchGround(this);

        isOnGround = value;
    }

    public float Direction
    {
        get { return direction; }
        set
        {
            // While control is locked, assignments are silently dropped. Code that must set
            // direction anyway writes the field directly.
            if (CanChangeDirection)
            {
                direction = value;
                if (direction != 0)
                {
                    // Facing keeps the last nonzero sign, so -0.3 gives -1 and a later 0 keeps -1.
                    viewDirection = Mathf.Sign(direction);
                }
            }
        }
    }

    [HideInInspector]
    public float ViewDirection
    {
        get
        {
            return viewDirection;
        }
    }

    public bool IsThrown
    {
        get
        {
            return isThrown;
        }
    }

    #endregion

    #region Event handling

    /// <summary>
    /// The empty delegate means raising an event never needs a null check.
    /// </summary>
    public event HitWallHandler OnHitWall = delegate { };
    public event TouchGroundHandler OnTouchGround = delegate { };
    public event LeftGroundHandler OnLeftGround = delegate { };
    public event PickedUpHandler OnPickedUp = delegate { };
    public event ThrownHandler OnThrown = delegate { };

    #endregion

    #region Public methods
    
    public void Jump()
    {
        if (!CanChangeDirection)
            return;

        if (isOnGround)
        {
            velocityY = JumpForce;
            // Discards downward movement accumulated but not yet applied this frame, so it cannot
            // eat into the first frame of the jump.
            moveDelta.y = 0;
            setOnGround(false);
            if (jumpSound != null) {
                audio.PlayOneShot(jumpSound);
            }
        }
    }

    public void JumpCancelled()
    {
        if (!CanChangeDirection)
            return;

        if (velocityY > 0)
        {
            // Only a rising jump is shortened. A multiplier of 0.5 turns 20 into 10, and falling
            // speed is left alone.
            velocityY *= JumpCancelMultiplier;
        }
    }

    public void DropThroughPlatform()
    {
        if (!CanChangeDirection)
            return;

        RaycastHit hit = new RaycastHit();
        var layerMask = 1 << SingletonMonoBehaviour<Constants>.Instance.OneWayPlatformLayer;

        if (Physics.Raycast(transform.position, Vector3.down, out hit, DropThroughDistance, layerMask))
        {
            // The ignore stays in place until something re-enables it, for example the platform
            // trigger's exit handler.
            Physics.IgnoreCollision(hit.collider, collider);
        }
    }

    public void Knockback(Vector2 knockbackDirection, float stunDuration)
    {
        StartCoroutine(knockback(knockbackDirection, stunDuration));
    }

    /// <summary>
    /// Locks control, then sets direction from x and vertical speed from y times HorizontalSpeed.
    /// (1, 0.5) with speed 10 gives direction 1 and velocityY 5. Control comes back after the
    /// delay, or earlier if Update sees a landing.
    /// </summary>
    IEnumerator knockback(Vector2 knockbackDirection, float duration)
    {
        CanChangeDirection = false;
        // Written to the field because the Direction setter would reject the value now that
        // control is locked.
        direction = knockbackDirection.x;
        velocityY = knockbackDirection.y * HorizontalSpeed;
        if (hitSound != null) {
            audio.PlayOneShot(hitSound);
        }
        yield return new WaitForSeconds(duration);
        CanChangeDirection = true;
    }
    #endregion

    #region Pickup

    public void PickedUpBy(PlatformingEntity other)
    {
        Debug.Log(other.name + " picked up " + name);
        if (!CanBePickedUp)
        {
            Debug.LogError(other.name + " picked up " + name + ", which it is not allowed to!");
        }
        // The error above is only logged; the holder is still assigned.
        playerHoldingThisEntity = other;
        OnPickedUp(this);
    }

    /// <summary>
    /// Unlike knockback, y is used as the vertical speed unscaled. isThrown stays set until a
    /// downward landing in Update.
    /// </summary>
    public void Throw(Vector2 throwDirection)
    {
        Debug.Log("Throwing " + name + " in dir " + throwDirection);
        playerHoldingThisEntity = null;
        CanChangeDirection = false;
        isThrown = true;
        direction = throwDirection.x;
        velocityY = throwDirection.y;
        OnThrown(this);
    }

    #endregion

    void Awake()
    {
        characterController = GetComponent<CharacterController>();
        velocityY = 0;
        CanChangeDirection = true;
    }

    void Start()
    {
    }

    void FixedUpdate()
    {
        //if not picked up
        if (playerHoldingThisEntity == null)
        {
            // In FixedUpdate, Time.deltaTime is the fixed step, so Gravity 50 with a 0.02 step
            // removes 1 unit/s per step.
            velocityY -= Gravity * Time.deltaTime;
            //apply movement
            var speedX = HorizontalSpeed * Direction;
            if (!isOnGround)
                speedX *= AirSpeedPercentage;
            moveDelta.x += speedX * Time.deltaTime;
            moveDelta.y += velocityY * Time.deltaTime;
        }
    }

    void Update()
    {
        if (playerHoldingThisEntity != null)
        {
            // Snaps to the holder every frame. FixedUpdate adds nothing to moveDelta meanwhile.
            transform.position = playerHoldingThisEntity.PickupOffset.position;
        }
        else if (moveDelta.sqrMagnitude > 0)
        {
            var collisionFlags = characterController.Move(moveDelta);
            moveDelta.Set(0, 0);

            // Both flag checks require the full bit, which is enough here because each side flag
            // is a single bit.
            if ((collisionFlags & CollisionFlags.Sides) == CollisionFlags.Sides)
            {
                OnHitWall(this);
            }

            if ((collisionFlags & CollisionFlags.Below) == CollisionFlags.Below)
            {
                // Any ground contact ends knockback or throw lockout, even before the coroutine's
                // delay runs out.
                if (!CanChangeDirection)
                {
                    CanChangeDirection = true;
                    Debug.Log("Gave control back to " + name);
                }
                // Touching ground while still rising does not count as landing, for example when
                // clipping a ledge corner mid-jump.
                if (velocityY <= 0)
                {
                    setOnGround(true);
                    velocityY = 0;
                    isThrown = false;
                }
            }
            else
            {
                // A move without a Below contact means airborne. Frames with no movement leave the
                // ground state unchanged.
                setOnGround(false);
            }

            if ((collisionFlags & CollisionFlags.Above) == CollisionFlags.Above)
            {
                // A ceiling hit removes upward speed so gravity starts the fall at once.
                if (velocityY > 0)
                {
                    velocityY = 0;
                }
            }
        }
    }
}
