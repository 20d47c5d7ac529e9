/*
 * Keeps a wall's health and its two states, standing and broken. Breaking makes the collider a
 * trigger, retags the wall "Debris", greys it and shrinks it downward; repairing reverses each of
 * these and restores full life. The wall's creation and every state change restart timerWall,
 * which Update counts down and WallSpawner checks before allowing another repair or destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerWall : MonoBehaviour
{
    /// <summary>
    /// Shared with WallSpawner so that a selection tint can be undone to the color that matches the
    /// wall's state.
    /// </summary>
    public static Color BrokenWallColor = new Color(100 / 255f, 100 / 255f, 100 / 255f, 0.5f);
    public static Color StandingWallColor = Color.blue;

    public int maxLife = 3;
    [SerializeField]
    private int curlife;
    [SerializeField]
    private bool brokenWall;
    public bool IsBroken
    {
        get { return brokenWall; }
    }
    public bool BrokenWall
    {
        get { return brokenWall; }
    }
    private float timerWall;
    public float TimerWall
    {
        get { return timerWall; }
    }
    [SerializeField]
    private float tempsIncassable;

    /// <summary>
    /// curlife may fall below zero; the brokenWall check keeps further damage from breaking an
    /// already broken wall again.
    /// </summary>
    public void TakeDamage(int d)
    {
        curlife -= d;
        if (curlife <= 0 && !brokenWall)
        {
            BreakWall();
        }
    }

    public void BreakWall()
    {
        SoundManager.PlaySound("DestroyWall");
        //fonction permettant de faire apparaitre le mur brisé
        GetComponent<Collider2D>().isTrigger = true;
        brokenWall = true;
        timerWall = tempsIncassable;
        //animate mur qui descend et disparait
        tag = "Debris";
        GetComponentInChildren<SpriteRenderer>().color = BrokenWallColor;
        // Targets are taken from the current transform before animating: 2 units less height and
        // 1.1 lower, which RepairWall's matching offsets reverse.
        Vector3 finalScale = transform.localScale;
        Vector3 finalPosition = transform.position;
        finalScale -= new Vector3(0, 2f, 0);
        finalPosition -= new Vector3(0, 1.1f, 0);
        StartCoroutine(AnimateWallDestruction(0.005f, finalScale, finalPosition));
    }

    public void RepairWall()
    {
        SoundManager.PlaySound("RepairWall");
        GetComponent<Collider2D>().isTrigger = false;
        curlife = maxLife;
        brokenWall = false;
        timerWall = tempsIncassable;
        tag = "PlayerWall";
        GetComponentInChildren<SpriteRenderer>().color = Color.blue;
        Vector3 finalScale = transform.localScale;
        Vector3 finalPosition = transform.position;
        finalScale += new Vector3(0, 2f, 0);
        finalPosition += new Vector3(0, 1.1f, 0);
        StartCoroutine(AnimateWallCreation(0.005f, finalScale, finalPosition));
    }

    void Start()
    {
        SoundManager.PlaySound("BuildWall");
        curlife = maxLife;
        timerWall = tempsIncassable;
    }

    /// <summary>
    /// Eight steps each add one ninth of the 2-unit height and of the 1.1 rise, about 1.78 units in
    /// total, then the transform snaps to the target values so the end state is exact.
    /// </summary>
    public IEnumerator AnimateWallCreation(float seconds, Vector3 finalScale, Vector3 finalPosition)
    {
        int count = 8;
        for (int i = 0; i != count; ++i)
        {
            transform.localScale += new Vector3(0, 2f / (count+1), 0);
            transform.position += new Vector3(0, 1.1f / (count + 1), 0);
            yield return new WaitForSeconds(seconds);
        }
        transform.localScale = finalScale;
        transform.position = finalPosition;
    }

    public IEnumerator AnimateWallDestruction(float seconds, Vector3 finalScale, Vector3 finalPosition)
    {
        int count = 8;
        for (int i = 0; i != count; ++i)
        {
            transform.localScale -= new Vector3(0, finalScale.y / count, 0);
            transform.position -= new Vector3(0, 1.1f / (count), 0);
            yield return new WaitForSeconds(seconds);
        }
        transform.localScale = finalScale;
        transform.position = finalPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down only while positive, so it stops at or just below zero.
        if (timerWall > 0)
            timerWall -= Time.deltaTime;
    }
}
