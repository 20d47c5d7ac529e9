/*
 * Buffers player input for a PlayerController: the move and jump calls only store horiMove and
 * isJumping, and FixedUpdate hands them to controller.Move once per physics step. Dashes are gated
 * by a cooldown coroutine and an EnergyUser balance. MoveDown either pushes an airborne player
 * down or briefly disables the collider to drop through a "Plateforme", and Aim passes the stick
 * direction to the WallSpawner for targeting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    private float runSpeed = 40f;
    public PlayerController controller;
    public bool isJumping;
    private WallSpawner _wallSpawner;
    private bool facingLeft;

    #region Dash
    [SerializeField]
    private float secondsDashDelay;
    public float SecondsDashDelay
    {
        get { return secondsDashDelay; }
    }
    [SerializeField]
    private float randomModeSecondsDashDelay;
    public float RandomModeSecondsDashDelay
    {
        get { return randomModeSecondsDashDelay; }
        set { randomModeSecondsDashDelay = value; }
    }
    private float currentSecondsDashDelay;
    public float CurrentSecondsDashDelay
    {
        get { return currentSecondsDashDelay; }
        set { currentSecondsDashDelay = value; }
    }
    [SerializeField]
    private int dashEnergyCost;
    private EnergyUser _energy;
    #endregion

    private void Awake()
    {
        _wallSpawner = GetComponent<WallSpawner>();
        _jumpOffCoroutineIsRunning = false;
        _canDash = true;
        _energy = GetComponent<EnergyUser>();
        //Dash
        currentSecondsDashDelay = secondsDashDelay;
    }

    private float horiMove = 0;

    public bool IsGrounded()
    {
        return controller.IsGrounded();
    }

    public void Jump()
    {
        isJumping = true;
    }

    public void StopMoving()
    {
        horiMove = 0;
    }

    /// <summary>
    /// Speed scales with stick deflection, e.g. runSpeed 40 at 0.5 gives 20; the sign sets the
    /// direction and facingLeft records it for the dash.
    /// </summary>
    public void MoveRight(float axisWeight)
    {
        horiMove = 1 * runSpeed * axisWeight;
        facingLeft = false;
    }

    public void MoveLeft(float axisWeight)
    {
        horiMove = -1 * runSpeed * axisWeight;
        facingLeft = true;
    }

    public bool IsFacingLeft()
    {
        return facingLeft;
    }

    public void Fire()
    {
        controller.Fire();

    }

    public void Build()
    {
        controller.Spawn();
    }

    public void MoveUp(float axisWeight)
    {
    }

    private bool _jumpOffCoroutineIsRunning;

    public void MoveDown(float axisWeight)
    {
        if (!IsGrounded())
        {
            controller.RushDown(axisWeight);
        }
        else
        {
            PrepareJumpOff();
        }
    }

    /// <summary>
    /// Dropping through needs contact with a "Plateforme", tracked by the collision callbacks
    /// below, and is ignored while a previous drop is still running.
    /// </summary>
    private void PrepareJumpOff()
    {
        if (_jumpOffCoroutineIsRunning)
            return;
        
        if(_canJumpOff)
            StartCoroutine("JumpOff");

        
    }

    /// <summary>
    /// Flips the collider off, waits 0.3 seconds so the player can fall clear, then flips it back.
    /// </summary>
    private IEnumerator JumpOff()
    {
        _jumpOffCoroutineIsRunning = true;
        gameObject.GetComponent<Collider2D>().enabled = !gameObject.GetComponent<Collider2D>().enabled;
        yield return new WaitForSeconds(0.3f);
        gameObject.GetComponent<Collider2D>().enabled = !gameObject.GetComponent<Collider2D>().enabled;
        _jumpOffCoroutineIsRunning = false;
    }

    public void Aim(float horizontalAxisWeight, float verticalAxisWeight)
    {
        _wallSpawner.OrientationX = horizontalAxisWeight;
        _wallSpawner.OrientationY = verticalAxisWeight;
    }

    private bool _canJumpOff;
    private bool _canDash;
    /// <summary>
    /// Refused during cooldown or when energy is below the cost; e.g. 30 energy with cost 20 allows
    /// one dash and leaves 10, and the next must wait until energy is back to 20. Direction comes
    /// from the last horizontal input, not from the current stick.
    /// </summary>
    public void Dash()
    {
        if (!_canDash)
            return;
        if (_energy.Energy < dashEnergyCost)
            return;

        SoundManager.PlaySound("Dash");
        controller.DashForward(IsFacingLeft() ? Vector2.left : Vector2.right);
        StartCoroutine(TimeDash());
        _energy.Energy -= dashEnergyCost;
    }

    public void RepairOrDestroy()
    {
        controller.RepairOrDestroy();
    }

    void FixedUpdate()
    {
        // Time.fixedDeltaTime turns the speed into a per-step value; clearing isJumping afterwards
        // means a jump request is used or dropped on this step and never retried.
        controller.Move(horiMove * Time.fixedDeltaTime, false/*crouch*/, isJumping);
        isJumping = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Plateforme"))
        {
            _canJumpOff = true;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Plateforme"))
        {
            _canJumpOff = false;
        }
    }

        /// <summary>
        /// Blocks further dashes for currentSecondsDashDelay seconds from the start of the dash.
        /// </summary>
        IEnumerator TimeDash()
        {
            _canDash = false;
            yield return new WaitForSeconds(currentSecondsDashDelay);
            _canDash = true;
        }
}
