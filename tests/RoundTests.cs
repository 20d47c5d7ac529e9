/*
 * Plays whole rounds and the five round modifiers. It checks scores, round changes, the end of the
 * game, and how each modifier changes energy, firing, dashing, jumping and walls. Modifiers are
 * switched on and off by calling GameManager's Begin and End methods through reflection, in the
 * middle of a plain match. The Begin methods return the banner text.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests
{
    // P1 shoots P2 down, the round's players placed on the floor facing right.
    static string Duel()
    {
        Game.Stand();
        // The 1.1-second wait lets each shot arrive, and the 0.6-second gaps respect the fire
        // rate. Three hits take all 3 of P2's lives.
        return Game.Play("1.1", "0.1 Fire_p1", "0.5", "0.1 Fire_p1", "0.5", "0.1 Fire_p1", "0.4");
    }

    static GameManager Manager => Game.All<GameManager>()[0];

    /// <summary>
    /// Finds the method by name whether it is public or private, and casts its return value to
    /// string.
    /// </summary>
    static string Call(string method) => (string)typeof(GameManager).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Manager, null);

    [Fact]
    public void EnergyTextsFollowEnergyUpToTheCap()
    {
        Game.Match();
        // After 5 seconds energy has reached the cap of 10, and building a wall drops it by 3 to
        // 7.
        Assert.Contains("text: P1 : 10\ntext: P2 : 10\n", Game.Play("5"));
        Assert.Contains("text: P1 : 7\n", Game.Play("0.04 Build_p1"));
    }

    [Fact]
    public void TheLastOneStandingScoresThenTheNextRoundAndTheEnd()
    {
        Game.Start();
        Game.Play("click Play");
        PlayerController[] first = Game.All<PlayerController>();
        string screen = Duel();
        // P1 scores 1 and P2 stays at 0.
        Assert.Contains("text: 1\n", screen);
        Assert.Contains("text: 0\n", screen);
        Game.Play("0.5 Move Horizontal_p1=1");
        // Once the round is won the players can no longer move.
        Assert.Equal(-5, first[0].transform.position.x);
        Assert.Contains("text: Round 1 out of 3\n", Game.Play("1.6"));
        // Unity objects compare false once destroyed, so both old players have been removed and
        // two new ones spawned.
        Assert.False(first[0] || first[1]);
        Assert.Equal(2, Game.All<PlayerController>().Length);
        Assert.False(Manager.finDuJeu);
        Duel();
        Game.Play("2");
        Duel();
        // Three wins end the game: the final score shows, finDuJeu is set and time stops. P2's A
        // button then goes back to the menu with time restored.
        Assert.Contains("text: P1 : 3 / 0 : P2\n", Game.Play("2"));
        Assert.True(Manager.finDuJeu);
        Assert.Equal(0, Time.timeScale);
        Game.Play("0.1 A_2");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RandomRoundModifierIsUndoneAtRoundEnd()
    {
        PlayerController p1 = Game.Match(button: "PlayRandom")[0];
        Assert.True(Manager.AmazingJumpsRound);
        Duel();
        // The round's end clears the modifier flag and restores the jump force to MJumpForce.
        Assert.False(Manager.AmazingJumpsRound);
        Assert.Equal(p1.MJumpForce, p1.CurrentJumpForce);
    }

    [Fact]
    public void DecayEnergyRoundDrainsTheRaisedCapAndCheapensWalls()
    {
        PlayerController p1 = Game.Match()[0];
        EnergyUser energy = p1.GetComponent<EnergyUser>();
        Assert.StartsWith("Perte d'énergie!\n", Call("BeginDecayEnergyRound"));
        // The modifier raises energy to 20, and one second of decay takes it to 17. Walls cost 1
        // instead of 3.
        Assert.Equal(20, energy.Energy);
        Game.Play("1");
        Assert.Equal(17, energy.Energy);
        Assert.Equal(1, p1.GetComponent<WallSpawner>().CreateWallCurrentEnergyCost);
        Call("EndDecayEnergyRound");
        Game.Play("1");
        // After the modifier ends, energy stays at 17 above the restored cap of 10, and walls cost
        // 3 again.
        Assert.Equal(17, energy.Energy);
        Assert.Equal(10, energy.MaxEnergyForTheRound);
        Assert.Equal(3, p1.GetComponent<WallSpawner>().CreateWallCurrentEnergyCost);
    }

    [Fact]
    public void NoGunRoundStopsFireAndShortensTheDashDelay()
    {
        PlayerController p1 = Game.Match()[0];
        Assert.StartsWith("Pas de tir!\n", Call("BeginNoGunRound"));
        Assert.DoesNotContain("sound: Shoot", Game.Play("0.1 Fire_p1"));
        // Firing is off and the dash delay drops from 1 to 0.5 second, and both come back when the
        // modifier ends.
        Assert.Equal(0.5f, p1.GetComponent<PlayerMovement>().CurrentSecondsDashDelay);
        Call("EndNoGunRound");
        Assert.Contains("sound: Shoot", Game.Play("0.02", "0.1 Fire_p1"));
        Assert.Equal(1, p1.GetComponent<PlayerMovement>().CurrentSecondsDashDelay);
    }

    [Fact]
    public void AmazingJumpsRoundRaisesJumpsAndTheGravityFactor()
    {
        PlayerController p1 = Game.Match()[0];
        Rigidbody2D body = p1.GetComponent<Rigidbody2D>();
        Assert.StartsWith("Physique altérée!\n", Call("BeginAmazingJumpsRound"));
        Game.Play("0.02 Jump_p1", "0.02");
        // Jump force 90 times 0.2 gives 18, less one 0.02 s step of gravity at scale 3, 0.59, for
        // 17.41.
        Assert.Equal(0.2f * 90 - 3 * 9.81f * 0.02f, body.velocity.y, 2);
        Game.Play("0.04 Move Vertical_p1=1");
        // Three gravity steps in all (1.77) plus one step of the raised factor 60 (1.2) give 18 -
        // 2.97 = 15.03.
        Assert.Equal(0.2f * 90 - 3 * 3 * 9.81f * 0.02f - 60 * 0.02f, body.velocity.y, 2);
        Call("EndAmazingJumpsRound");
        // Ending the modifier restores the normal jump force of 60 and the gravity factor of 20.
        Assert.Equal(60, p1.CurrentJumpForce);
        Assert.Equal(20, p1.CurrentMultiplicateurDeGravite);
    }

    [Fact]
    public void DeadlyWallsRoundHurtsWhoTouchesAStandingWall()
    {
        PlayerController p1 = Game.Match()[0];
        Killable life = p1.GetComponent<Killable>();
        Assert.StartsWith("Murs mortels!\n", Call("BeginDeadlyWallsRound"));
        // Walking into its own standing wall costs P1 one life while the modifier is on. After it
        // ends, touching the wall again costs nothing.
        Game.Play("0.04 Build_p1", "0.5 Move Horizontal_p1=1");
        Assert.Equal(2, life.CurrentLife);
        Call("EndDeadlyWallsRound");
        Game.Play("0.5 Move Horizontal_p1=-1", "0.5 Move Horizontal_p1=1");
        Assert.Equal(2, life.CurrentLife);
    }

    [Fact]
    public void MachineGunRoundFiresFaster()
    {
        Game.Match();
        Assert.StartsWith("Mode mitraillette!\n", Call("BeginMachineGunRound"));
        // Both shots 0.22 seconds apart fire in machine-gun mode, while after it ends only one of
        // the two does.
        Assert.Equal(2, Game.Play("0.2 Fire_p1", "0.02", "0.2 Fire_p1").Split("sound: Shoot").Length - 1);
        Call("EndMachineGunRound");
        Assert.Equal(1, Game.Play("0.6", "0.2 Fire_p1", "0.02", "0.2 Fire_p1").Split("sound: Shoot").Length - 1);
    }
}
