/*
 * Drives a 2D physics character. FixedUpdate first advances any dash, then refreshes the grounded
 * flag by overlapping a circle at m_GroundCheck against m_WhatIsGround. Move, called once per
 * physics step by PlayerMovement, turns horizontal input into a smoothed velocity, crouch
 * handling, facing flips and jumps. A dash is marked by switching the object's tag to
 * "DashingPlayer", which OnCollisionEnter2D on other players reads when deciding damage. Jump
 * force and gravity multiplier are copied into current values in Awake, so the setters can swap
 * them without touching the inspector values, and Fire and the wall actions go to whichever
 * IWeapon and IWallSpawner are held.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private float m_JumpForce;
    public float MJumpForce 
    {
        get { return m_JumpForce;}
    }
    [Range(0, 1)]
    [SerializeField]
    private float m_CrouchSpeed = .36f;
    [Range(0, .3f)]
    [SerializeField]
    private float m_MovementSmoothing = .05f;
    [SerializeField]
    [MaxAttribute(1.5f)]
    private float randomModeJumpForceFactor;
    public float RandomModeJumpForceFactor
    {
        get { return randomModeJumpForceFactor; }
    }
    [SerializeField]
    private bool m_AirControl;
    public LayerMask m_WhatIsGround;
    [SerializeField]
    private Transform m_GroundCheck;
    [SerializeField]
    private Transform m_CeilingCheck;
    [SerializeField]
    private Collider2D m_CrouchDisableCollider;

    [SerializeField]
    private float multiplicateurDeGravite;
    public float MultiplicateurDeGravite
    {
        get { return multiplicateurDeGravite; }
    }

    [SerializeField]
    private float randomModeMultiplicateurDeGravite;
    public float RandomModeMultiplicateurDeGravite
    {
        get { return randomModeMultiplicateurDeGravite; }
    }
    /// <summary>
    /// Used as the force magnitude both for the push along the dash direction in BeDashing and for
    /// RushDown; Awake sets it from multiplicateurDeGravite.
    /// </summary>
    private float currentMultiplicateurDeGravite;
    public float CurrentMultiplicateurDeGravite
    {
        get { return currentMultiplicateurDeGravite; }
        set { currentMultiplicateurDeGravite = value; }
    }
    private float graviteNormale;
    private float currentJumpForce;
    /// <summary>
    /// Awake starts it at m_JumpForce; Move applies ten times this value as an upward force, so 40
    /// here gives a force of 400.
    /// </summary>
    public float CurrentJumpForce
    {
        get { return currentJumpForce; }
        set { currentJumpForce = value; }
    }
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private bool isDashDeadly;

    /// <summary>
    /// Both check radii are in world units around the check transforms; the grounded test skips
    /// this object's own collider, the ceiling test does not.
    /// </summary>
    const float k_GroundedRadius = .2f;
    private bool m_Grounded;
    const float k_CeilingRadius = .2f;
    private Rigidbody2D m_Rigidbody2D;
    private bool m_FacingRight = true;
    private Vector3 m_Velocity = Vector3.zero;
    private IWeapon _currentWeapon;
    private IWallSpawner _currentWallSpawner;
    private EnergyUser energy;

    [Header("Events")]
    [Space]
    public UnityEvent OnLandEvent;

    [System.Serializable]
    public class BoolEvent : UnityEvent<bool> { }
    public BoolEvent OnCrouchEvent;
    private bool m_wasCrouching = false;
    private bool areWallsDeadly;
    public bool AreWallsDeadly
    {
        get { return areWallsDeadly; }
        set { areWallsDeadly = value; }
    }


    public bool IsGrounded()
    {
        return m_Grounded;
    }

    /// <summary>
    /// m_Rigidbody2D must be fetched before its gravityScale is read. The two UnityEvents are
    /// created when the inspector left them null, so later Invoke calls always find an event
    /// object, and dashTime starts full so the first dash runs its whole length.
    /// </summary>
    private void Awake()
    {
        areWallsDeadly = false;
        currentJumpForce = m_JumpForce;
        currentMultiplicateurDeGravite = multiplicateurDeGravite;
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        graviteNormale = m_Rigidbody2D.gravityScale;
        energy = GetComponent<EnergyUser>();

        if (OnLandEvent == null)
            OnLandEvent = new UnityEvent();
        if (OnCrouchEvent == null)
            OnCrouchEvent = new BoolEvent();
        _currentWeapon = GetComponent<IWeapon>();
        _currentWallSpawner = GetComponent<IWallSpawner>();
        //Dash
        dashTime = startDashTime;
    }

    //Dash
    [SerializeField] private float dashSpeed;
    private float dashTime;
    [SerializeField] private float startDashTime;
    private bool dashing;
    Vector2 directionDash;

    /// <summary>
    /// Only arms the dash; the movement happens in BeDashing on the following physics steps, and
    /// the tag swap is what makes collisions with this player count as a dash hit.
    /// </summary>
    public void DashForward(Vector2 dir)
    {
        directionDash = dir;
        dashing = true;
        gameObject.tag = "DashingPlayer";
    }

    /// <summary>
    /// Called every FixedUpdate while dashing. It counts dashTime down by fixedDeltaTime and forces
    /// the velocity to directionDash times dashSpeed; once the time is used up it stops the body,
    /// refills the timer for the next dash and restores the "Player" tag. For example,
    /// startDashTime 0.2 with a 0.02 fixed step gives about ten steps at full dash speed. The extra
    /// force along the direction is added on every call, the stopping one included.
    /// </summary>
    public void BeDashing()
    {
        if (dashTime <= 0)
        {
            dashTime = startDashTime;
            m_Rigidbody2D.velocity = Vector2.zero;
            dashing = false;
            gameObject.tag = "Player";
        }
        else
        {
            dashTime -= Time.fixedDeltaTime;
            m_Rigidbody2D.velocity = directionDash * dashSpeed;
        }
        m_Rigidbody2D.AddForce(directionDash * currentMultiplicateurDeGravite);
    }

    /// <summary>
    /// A "PlayerWall"-tagged wall hurts only while areWallsDeadly is set; broken walls carry the
    /// "Debris" tag and never match. With isDashDeadly, being hit by a dashing player costs one
    /// damage unless this player is dashing too, so a dashing player never takes dash damage.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (areWallsDeadly && other.gameObject.CompareTag("PlayerWall"))
        {
            GetComponent<Killable>().TakeDamage(1);
        }

        if (isDashDeadly)
        {
            if (other.gameObject.CompareTag("DashingPlayer"))
            {
                if (CompareTag("DashingPlayer"))
                    return;
                GetComponent<Killable>().TakeDamage(1);
            }
        }
    }
    /// <summary>
    /// The dash runs before the ground check so its velocity is set for this step; m_Grounded is
    /// cleared and recomputed every step, and the old value serves only to detect landing.
    /// </summary>
    private void FixedUpdate()
    {
        //Dash
        if (dashing)
            BeDashing();

        bool wasGrounded = m_Grounded;
        m_Grounded = false;

        // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        // Overlaps with this object's own collider are skipped; OnLandEvent fires inside the loop,
        // so on the landing step it is invoked once per other ground collider found.
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject != gameObject)
            {
                m_Grounded = true;
                if (!wasGrounded)
                    OnLandEvent.Invoke();
            }
        }
        animator.SetBool("Grounded", m_Grounded);
    }

    public void WeaponChange(IWeapon newWeapon)
    {
        _currentWeapon = newWeapon;
    }


    public void WallSpawnerChange(IWallSpawner newWallSpawner)
    {
        _currentWallSpawner = newWallSpawner;
    }
    
    /// <summary>
    /// The animation trigger is set on every call, whether or not the weapon's own rate limit let a
    /// shot through.
    /// </summary>
    public void Fire()
    {
        _currentWeapon.Fire();
        animator.SetTrigger("Fire");
    }

    public void Spawn()
    {
        _currentWallSpawner.Spawn();
    }

    public void SwitchWallSelectionDescending()
    {
        _currentWallSpawner.SwitchWallSelectionDescending();
    }

    public void SwitchWallSelectionAscending()
    {
        _currentWallSpawner.SwitchWallSelectionAscending();
    }

    public void RepairOrDestroy()
    {
        _currentWallSpawner.RepairOrDestroy();
    }

    /// <summary>
    /// Each call adds a downward force equal to the current gravity multiplier, so holding the
    /// input keeps pushing on every call.
    /// </summary>
    public void RushDown(float inclinaisonJoystick)
    {
        m_Rigidbody2D.AddForce(new Vector2(0, -1f) * currentMultiplicateurDeGravite);
    }

    /// <summary>
    /// The target x velocity is move times ten while y keeps the body's current value, and
    /// SmoothDamp eases toward it with m_Velocity carrying its state between calls; e.g.
    /// PlayerMovement's run speed 40 times a 0.02 fixed step gives move 0.8 and a target of 8.
    /// Horizontal control, crouching and flipping happen only when grounded or when m_AirControl is
    /// set, while a jump always needs grounding.
    /// </summary>
    public void Move(float move, bool crouch, bool jump)
    {
        // If crouching, check to see if the character can stand up
        if (!crouch)
        {
            // If the character has a ceiling preventing them from standing up, keep them crouching
            if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround))
            {
                // Standing up is refused while anything in m_WhatIsGround overlaps the ceiling
                // check, so crouch stays forced on.
                crouch = true;
            }
        }

        //only control the player if grounded or airControl is turned on
        if (m_Grounded || m_AirControl)
        {

            // If crouching
            if (crouch)
            {
                // m_wasCrouching makes OnCrouchEvent fire only on changes: once with true when
                // crouching starts and once with false when it ends.
                if (!m_wasCrouching)
                {
                    m_wasCrouching = true;
                    OnCrouchEvent.Invoke(true);
                }

                // Reduce the speed by the crouchSpeed multiplier
                move *= m_CrouchSpeed;

                // Disable one of the colliders when crouching
                if (m_CrouchDisableCollider != null)
                    m_CrouchDisableCollider.enabled = false;
            }
            else
            {
                // Enable the collider when not crouching
                if (m_CrouchDisableCollider != null)
                    m_CrouchDisableCollider.enabled = true;

                if (m_wasCrouching)
                {
                    m_wasCrouching = false;
                    OnCrouchEvent.Invoke(false);
                }
            }

            // Move the character by finding the target velocity
            Vector3 targetVelocity = new Vector2(move * 10f, m_Rigidbody2D.velocity.y);
            // And then smoothing it out and applying it to the character
            m_Rigidbody2D.velocity = Vector3.SmoothDamp(m_Rigidbody2D.velocity, targetVelocity, ref m_Velocity, m_MovementSmoothing);

            // Run Animation
            if (Mathf.Abs(move)>0.01f)
            {
                // The 0.01 dead zone keeps tiny leftover input from starting the run animation.
                animator.SetBool("Running", true);
            }
            else
            {
                animator.SetBool("Running", false);
            }

            // If the input is moving the player right and the player is facing left...
            if (move > 0 && !m_FacingRight)
            {
                // ... flip the player.
                Flip();
            }
            // Otherwise if the input is moving the player left and the player is facing right...
            else if (move < 0 && m_FacingRight)
            {
                // ... flip the player.
                Flip();
            }
        }
        // If the player should jump...
        if (m_Grounded && jump)
        {
            // Add a vertical force to the player.
            m_Grounded = false;
            // m_Grounded is cleared first so a second call before the next FixedUpdate cannot add
            // the jump force again.
            m_Rigidbody2D.AddForce(new Vector2(0, currentJumpForce * 10));
            animator.SetTrigger("Jump");
        }
    }


    /// <summary>
    /// Rotating 180 degrees about Y, rather than scaling, turns the whole hierarchy, so child
    /// transforms and this object's transform.right follow the new facing.
    /// </summary>
    private void Flip()
    {
        // Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        transform.Rotate(0f, 180f, 0f);
    }
}
