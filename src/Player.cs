/*
 * Controls one player from the gamepad chosen by playerIndex. It moves, jumps and drops through
 * platforms via PlatformingEntity, punches enemies in its hitbox, and picks up, throws or juices
 * entities. A knockout lowers GameManager.PlayersAlive, and being picked up while down revives the
 * player with a short spell of invincibility. While thrown or in MixerMode, touching a living
 * enemy sucks that enemy into the mixer. AnimatorPlay and the blocking list keep a frame's first
 * animation choice from being overridden.
 */
using UnityEngine;
using System;
using System.Linq;

public class Player : MonoBehaviourBase {

	[SerializeField]
	private int playerIndex;
	[SerializeField]
	private string animationFall;
	[SerializeField]
	private string animationJump;
	[SerializeField]
	private string animationLand;
	[SerializeField]
	private string animationPunch;
	[SerializeField]
	private string animationIdle;
	[SerializeField]
	private string animationRun;
	[SerializeField]
	private string animationCarryIdle;
	[SerializeField]
	private string animationCarryRun;
	[SerializeField]
	private string animationPickup;
	[SerializeField]
	private string animationThrow;
	[SerializeField]
	private string animationKnockedOut;
    [SerializeField]
    private string animationKnockedOutWaiting;

    [SerializeField]
    private AudioClip revivalSound;
    [SerializeField]
    private AudioClip attackSound;

    public bool KillsOnTouch
    {
        get
        {
            // Set on OnThrown and cleared on OnTouchGround, so a thrown player stays deadly until
            // it lands; MixerMode keeps it on.
            return killsOnTouch || MixerMode;
        }
    }

    public TriggerContainer hitboxTriggerContainer;
    public TriggerContainer entityCollisionChecker;
    public ParticleSystem DustEffect;

    private bool attackingLastFrame;

    [SerializeField]
    private float standUpInvincibleTime = 1;

    private PlatformingEntity platformingEntity;
	private Animator animator;
	private bool throwing;
	private bool killsOnTouch;

	private bool knockedOut;

	private Countdown standUpInvincibleCountdown;
	private Countdown hittingCountdown;

	private PlatformingEntity entityHeld;

	private System.Collections.Generic.List<string> blockingAnimations;
	private bool animationSet;

	public double specialLandingAnimationDistance = 2.0;

	public float PickupRange = 1.5f;

	private System.Collections.Generic.List<Enemy> hitEnemies;

	public float attackDuration = 0.5f;

	private float zenith = float.MinValue;
	public Vector2 ThrowForce = new Vector2(5, 0);

    public bool MixerMode;

	void Awake()
	{
        knockedOut = false;
		// Both countdowns start empty, so the player is neither invincible nor hitting when the
		// scene begins.
		standUpInvincibleCountdown = new Countdown(standUpInvincibleTime);
		standUpInvincibleCountdown.TimeLeft = 0;
		hittingCountdown = new Countdown(attackDuration);
		hittingCountdown.TimeLeft = 0;

		platformingEntity = GetComponent<PlatformingEntity>(); 
		platformingEntity.OnPickedUp += HandleOnPickedUp;
		platformingEntity.OnThrown += HandleOnThrown;
		platformingEntity.OnTouchGround += HandleOnTouchGround;

		animator = GetComponentInChildren<Animator>();
		// Inspector animation names; while any of these states plays, locomotion animations are
		// not applied.
		blockingAnimations = new System.Collections.Generic.List<string>(new string[] {
			animationFall,
			animationLand,
			animationPunch,
			animationPickup,
			animationThrow,
			animationKnockedOut,
			animationKnockedOutWaiting
		});

		zenith = 0;

		entityCollisionChecker.EventTriggerEnter += OnEntityCollisionCheckerTriggerEnter;

		hitEnemies = new System.Collections.Generic.List<Enemy>();

    }

	void HandleOnThrown(PlatformingEntity e)
	{
		killsOnTouch = true;
	}

	void HandleOnTouchGround(PlatformingEntity e)
	{
		killsOnTouch = false;
	}

	void HandleOnPickedUp(PlatformingEntity e)
	{
		// Being picked up while knocked out is the revival path; StandUp restores the count in
		// GameManager.
		if(knockedOut)
		{
            if (revivalSound != null)
            {
                audio.PlayOneShot(revivalSound);
            }
			StandUp();
		}
	}

	private void OnEntityCollisionCheckerTriggerEnter(TriggerContainer triggerContainer, Collider other) {
		// Knocked-out or invincible players ignore enemy contact unless they kill on touch, e.g. a
		// player who just stood up returns here.
		if (knockedOut || this.IsInvincible) {
			if (!this.KillsOnTouch) {
				return;
			}
		}

		var enemy = other.GetComponent<Enemy>();
		if (enemy != null && enemy.Alive) {
			if (KillsOnTouch) {
				enemy.SuckIntoMixer();
			}
			else {
				KnockedOut();
			}
		}
	}



    public void KnockedOut()
    {
        if (knockedOut)
        {
            return;
        }

        // Drops anything carried with zero force before going down.
        if (entityHeld != null)
        {
            entityHeld.Throw(Vector2.zero);
            entityHeld = null;
        }

        knockedOut = true;
        AnimatorPlay(animationKnockedOut);

        // Each knockout takes one off PlayersAlive, and reaching zero ends the game, so a player
        // already knocked out, as one falling into the Mixer may be, returns above.
        SingletonMonoBehaviour<GameManager>.Instance.PlayersAlive--;
    }

    private void StandUp()
    {
        knockedOut = false;
        AnimatorPlay(animationIdle);
        standUpInvincibleCountdown.Reset();

        SingletonMonoBehaviour<GameManager>.Instance.PlayersAlive++;
    }

	private bool AnimationIsBlocking
	{
		get
		{
			// A choice made earlier this frame through AnimatorPlay wins; so does a running
			// transition or any state listed in blockingAnimations.
			if (animationSet) {
				return true;
			}
            
			if (animator.IsInTransition(0)) {
				return true;
			}

            AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
			return blockingAnimations.Any((string s) => animatorStateInfo.IsName(s));
		}
	}
	public bool IsInvincible {
		get {
			return MixerMode|| standUpInvincibleCountdown.TimeLeft > 0;
		}
	}

    // Use this for initialization
    void Start()
    {
        // Each player adds one at start, so two players in the scene give a count of 2 before any
        // knockout.
        SingletonMonoBehaviour<GameManager>.Instance.PlayersAlive++;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The countdown runs only while time is left, and IsInvincible turns false once it
        // empties.
        if (standUpInvincibleCountdown.TimeLeft > 0)
        {
            standUpInvincibleCountdown.Update();
        }

		// A knocked-out player takes no input and keeps its current animation. It stops running,
		// once a throw lets it, and shows no dust.
		if (knockedOut)
		{
			platformingEntity.Direction = 0;
			DustEffect.enableEmission = false;
			return;
		}

		// Cleared each frame so the blocking check below sees only this frame's choices.
		animationSet = false;

        // Input numbers players from 1, e.g. playerIndex 0 reads pad 1.
        int playerNum = playerIndex + 1;

        GamepadInput input = SingletonMonoBehaviour<ChooseGamepadInput>.Instance.GamepadInput;

        float movementX = input.GetAxis(playerNum, GamepadInput.Axis.PrimaryX);
        float movementY = input.GetAxis(playerNum, GamepadInput.Axis.PrimaryY);

		bool jumpValue = input.GetButtonDown(playerNum, GamepadInput.Button.A);
        bool jumpUp = input.GetButtonUp(playerNum, GamepadInput.Button.A);

        bool punchValue = input.GetButtonDown(playerNum, GamepadInput.Button.X);
        bool throwValue = input.GetButtonDown(playerNum, GamepadInput.Button.B);

		platformingEntity.Direction = movementX;

		// Pressing A jumps unless the stick is held down past the dead zone. With it held, e.g. Y
		// at -0.5 against 0.3, releasing A drops through a one-way platform instead. Any other
		// release cancels the jump.
		if (jumpValue && movementY > -SingletonMonoBehaviour<Constants>.Instance.DropThroughDeadZone)
        {
            platformingEntity.Jump();
        }
        else if (jumpUp && movementY <= -SingletonMonoBehaviour<Constants>.Instance.DropThroughDeadZone)
        {
            platformingEntity.DropThroughPlatform();
        }
        else if (jumpUp)
		{
			platformingEntity.JumpCancelled();
		}

        bool attacking = animator.GetCurrentAnimatorStateInfo(0).IsName(animationPunch);

        // Edge detection on the punch state: the flag follows the animator, and the sound plays on
        // each change.
        if (attackingLastFrame != attacking)
        {
            attackingLastFrame = attacking;
            if (attackSound != null)
            {
                audio.PlayOneShot(attackSound);
            }
        }

		// A punch needs empty hands and no punch already running; clearing hitEnemies lets this
		// punch hit each enemy once.
		if (punchValue && !attacking && entityHeld == null) {
			AnimatorPlay(animationPunch);
			animationSet = true;
			hitEnemies.Clear();
		}
		if (attacking) {
			Attack();
		}

		animator.SetBool("standing", platformingEntity.isOnGround);
		// zenith is the highest y since the last ground contact and is read before this frame's
		// update, e.g. a peak of 5 and y of 2.5 give 2.5 >= 2, so fellFar is true.
		animator.SetBool("fellFar", zenith - transform.position.y >= specialLandingAnimationDistance);

		if (platformingEntity.isOnGround) {
			zenith = transform.position.y;
		} else {
			zenith = Mathf.Max(zenith, transform.position.y);
		}

		// Only one branch of this chain runs per frame. B with empty hands picks up from the
		// hitbox, and X while carrying juices an Enemy and frees the hands. B while carrying
		// throws; a carried entity without an Enemy stays held on X.
		if (throwValue && entityHeld == null) {
			entityHeld = getPickableEntityInFrontOfThis();
			if (entityHeld != null) {
				AnimatorPlay(animationPickup);
				entityHeld.PickedUpBy(this.platformingEntity);
			}
		}
		else if (punchValue && entityHeld != null) {
			var enemy = entityHeld.GetComponent<Enemy>();
			if (enemy != null) {
				enemy.Juice();
				entityHeld = null;
			}
		}
		else if (throwValue && entityHeld != null) {
			AnimatorPlay(animationThrow);
			// Horizontal force follows the facing, e.g. ViewDirection -1 with ThrowForce (5, 0)
			// throws with (-5, 0).
			Vector2 actualForce = new Vector2(platformingEntity.ViewDirection * ThrowForce.x, ThrowForce.y);
			entityHeld.Throw(actualForce);
			entityHeld = null;
			
		}

		// Locomotion animation plays only when nothing blocks: carry poses while holding, idle or
		// run on the ground, jump while rising and fall otherwise.
		if (!AnimationIsBlocking) {
			if (entityHeld != null) {
				if (platformingEntity.Direction == 0) {
					AnimatorPlay(animationCarryIdle);
				}
				else {
					AnimatorPlay(animationCarryRun);
				}
			}
			else if (platformingEntity.isOnGround) {
				if (platformingEntity.Direction == 0) {
					AnimatorPlay(animationIdle);
				}
				else {
					AnimatorPlay(animationRun);
				}
			}
			else if (platformingEntity.velocityY > 0) {
				AnimatorPlay(animationJump);
			}
			else {
				AnimatorPlay(animationFall);
			}
		}

		if (platformingEntity.Direction != 0) {
			UnityHelper.SetLocalScale(transform, Mathf.Abs(transform.localScale.x) * -Mathf.Sign(platformingEntity.Direction));
		}
		DustEffect.enableEmission = platformingEntity.Direction != 0 && platformingEntity.isOnGround && !knockedOut;
            
	}

	private void AnimatorPlay(string s)
	{
		animator.Play(s);
		// Marks the frame's animation as chosen, so AnimationIsBlocking stays true for the rest of
		// this Update.
		animationSet = true;
	}

	void Attack()
	{
		// Finds the Enemy through each collider's parents and hits it, passing this player's
		// facing as the knockback direction.
		foreach(var collider in hitboxTriggerContainer.inside)
		{
			
			var enemy = collider.GetComponentParentHierachy<Enemy>();
            if (enemy != null && !hitEnemies.Contains(enemy) && enemy.Alive)
            {
				hitEnemies.Add(enemy);
                enemy.Hit(platformingEntity.ViewDirection);
            }
		}
	}

	PlatformingEntity getPickableEntityInFrontOfThis()
	{
		// Returns the entity of the first collider that passes the checks below, or null when none
		// does.
		foreach(var collider in hitboxTriggerContainer.inside)
		{
			var pe = collider.GetComponentParentHierachy<PlatformingEntity>();
			// The player's own hitbox contains its body, which is skipped, as is an entity already
			// carried or the one carrying this player.
			if (pe == platformingEntity) { continue; }
			if (pe == null || !pe.CanBePickedUp || pe.playerHoldingThisEntity != null || pe == platformingEntity.playerHoldingThisEntity) { continue; }
			
            if (pe != null)
            {
				return pe;
			}
		}

		return null;
	}
    

    
}
