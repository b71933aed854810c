/*
 * Runs one fruit enemy from spawn to removal. SetFruit gives it the fruit's hitpoints, each Hit
 * takes one away with a red flash and knockback, and the last Hit knocks it out. A knocked-out
 * enemy raises EventKnockedOut, scores its points and can be picked up. It then greys out over ten
 * seconds and destroys itself, unless Juice removes it first. Juice reports the fruit to the
 * recipe manager unless the mixer pulled the enemy in, then plays a squeeze burst tinted with
 * enemyColor.
 */
using UnityEngine;

public class Enemy : MonoBehaviourBase {

    [SerializeField]
    private int points = 100;

    /// <summary>
    /// Stays zero until SetFruit runs, so Alive is false for an enemy that never received a fruit.
    /// </summary>
    private int hitpoints;

    public GameObject PSSqeezedPrefab;
    public GameObject PSHitPrefab;

    public Color enemyColor;

    private bool isSuckedIntoMixer;

    public bool Alive
    {
        get
        {
            return hitpoints > 0;
        }
    }
    public Fruits fruit { get; private set; }

    private PlatformingEntity platformingEntity;
    private Animator animator;

    private float isRedTimer;
    private SpriteRenderer sr;

    private float isDeadRemoveTimer;
    private float DeadRemoveTime = 10.0f;

    private bool hasBeenKnockedOut;


    public event System.Action EventKnockedOut = ()=>{};

	private void Awake()
    {
        platformingEntity = GetComponent<PlatformingEntity>();
        animator = GetComponentInChildren<Animator>();
        sr = GetComponentInChildren<SpriteRenderer>();

        isRedTimer = 0;

        isDeadRemoveTimer = 0;

        hasBeenKnockedOut = false;
    }
	
    public void Hit(float attackerDirection)
    {
        // Update lerps with isRedTimer * 3, so 0.33 starts at 0.99, almost pure red, and fades to
        // white over a third of a second.
        isRedTimer = 0.33f;

        if (PSHitPrefab != null)
        {
            ChangePSColorToEnemy((GameObject) Instantiate(PSHitPrefab, transform.position, transform.rotation));
        }

		hitpoints--;
		if (hitpoints <= 0) {
			KnockedOut();
		} else {
			// Horizontal push follows the attacker's facing, with an upward push of 3, e.g. facing
			// -1 gives (-1, 3).
			var knockbackDirection = new Vector2(attackerDirection, 3);
            platformingEntity.Knockback(knockbackDirection, 0.3f);
        }
	}

    private void KnockedOut()
    {
        animator.Play("Smackdown");
		      hasBeenKnockedOut = true;
        EventKnockedOut();

        isDeadRemoveTimer = DeadRemoveTime;
        platformingEntity.CanBePickedUp = true;

        var sm = FindObjectOfType<ScoreManager>();
        sm.AddPoints(points);
    }


    public void SetFruit(Fruits fruit)
    {
        this.fruit = fruit;
        hitpoints = fruit.GetHp();
    }

	public void Juice()
    {
        if (!isSuckedIntoMixer)
        {
            // Add fruit to recipemanager
            SingletonMonoBehaviour<RecipeManager>.Instance.FruitCollected(fruit);
        }
        if (PSSqeezedPrefab != null)
        {
            ChangePSColorToEnemy((GameObject) Instantiate(PSSqeezedPrefab, transform.position + Vector3.up * 1.5f, transform.rotation));
        }
		// Destroy itself
		Destroy(this.gameObject);
	}

    public void SuckIntoMixer()
    {
        isSuckedIntoMixer = true;

        // try to reach the middle of the mixer
        platformingEntity.CanChangeDirection = true;

        gameObject.layer = SingletonMonoBehaviour<Constants>.Instance.MixerAttractedEnemy;
    }

	private void Update()
    {
        if (isRedTimer > 0)
        {
            sr.color = Color.Lerp(Color.white, Color.red, isRedTimer * 3);
            isRedTimer -= Time.deltaTime;
        }
        if (hasBeenKnockedOut)
        {
            isDeadRemoveTimer -= Time.deltaTime;
            // Fades from white toward grey as the ratio falls from 1 to 0; it is written after the
            // red flash, so grey wins while both run.
            sr.color = Color.Lerp(Color.grey, Color.white, isDeadRemoveTimer / DeadRemoveTime);
        }
        // The timer starts at 0 and drops below it only after KnockedOut set it to ten seconds, so
        // living enemies are not removed here.
        if (isDeadRemoveTimer < 0)
        {
            Destroy(gameObject);
        }


        if (isSuckedIntoMixer)
        {
            // Steers toward x = 0: an enemy left of it gets a positive direction, one right of it
            // a negative one.
            platformingEntity.Direction = transform.position.x < 0 ? 10 : -10;
        }

        if (platformingEntity.Direction != 0)
        {
            // A positive direction gives a negative x scale; a zero direction keeps the last
            // facing.
            UnityHelper.SetLocalScale(transform, Mathf.Abs(transform.localScale.x) * -Mathf.Sign(platformingEntity.Direction));
        }

        if (Alive)
        {
            if (platformingEntity.isOnGround)
            {
               animator.Play("Walk");
            }
            else
            {
               animator.Play("Fall");
            }
        }
    }

    void ChangePSColorToEnemy(GameObject go)
    {
        ParticleSystem[] particleSystems = go.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.startColor = enemyColor;
        }
    }
}
