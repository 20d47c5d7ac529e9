/*
 * Drives the menu scene through typed input lines and checks the printed screen log, the active
 * scene and the live objects. It covers the Play, PlayRandom and QuitGame buttons, and pausing
 * during a match. Each test starts from Game.Start, so no state carries over from one test to the
 * next.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayStartsRoundZeroWithTwoPlayers()
    {
        Game.Start();
        string screen = Game.Play("click Play");
        Assert.StartsWith("Niveau", SceneManager.GetActiveScene().name);
        Assert.Contains("music: Battle", screen);
        Assert.Contains("text: Round 0 out of 3\n", screen);
        // One score text per player colour, magenta for P1 and yellow for P2, starts at 0.
        Assert.Contains("RGBA(1.00, 0.00, 1.00, 1.00)\ntext: 0\n", screen);
        Assert.Contains("RGBA(1.00, 0.92, 0.02, 1.00)\ntext: 0\n", screen);
        // Players are numbered 1 and 2 and sit on layers 10 and 11, in the order the engine lists
        // them.
        Killable[] players = Game.All<Killable>();
        Assert.Equal(new[] { 1, 2 }, players.Select(p => p.PlayerNumber));
        Assert.Equal(new[] { 10, 11 }, players.Select(p => p.gameObject.layer));
        // Two seconds later the round banner and the score texts are gone, and the energy texts
        // have climbed to 4.
        screen = Game.Play("2");
        Assert.Contains("text: P1 : 4\ntext: P2 : 4\n", screen);
        Assert.DoesNotContain("text: 0\n", screen);
        Assert.DoesNotContain("Round", screen);
    }

    [Fact]
    public void PlayRandomAppliesTheModifierThatTheBannerNames()
    {
        Game.Start();
        // Exactly one printed line carries the modifier name after the fixed round prefix.
        string banner = Game.Play("click PlayRandom").Split('\n').Single(l => l.StartsWith("text: Round 0 out of 3 / "));
        GameManager game = Game.All<GameManager>()[0];
        var modifiers = new[]
        {
            ("Perte d'énergie!", game.DecayEnergyRound), ("Pas de tir!", game.NoGunRound), ("Physique altérée!", game.AmazingJumpsRound),
            ("Murs mortels!", game.DeadlyWallsRound), ("Mode mitraillette!", game.MachineGunRound),
        };
        // The banner prefix "text: Round 0 out of 3 / " is 25 characters, so Substring(25) starts
        // at the modifier name. Exactly one flag on the manager may be true, and its name must
        // match the banner.
        Assert.Equal(banner.Substring(25).Split(" / ")[0], modifiers.Single(m => m.Item2).Item1);
    }

    [Fact]
    public void QuitGameEndsTheRun()
    {
        Game.Start();
        Assert.Equal("quit\n", Game.Play("click QuitGame"));
    }

    [Fact]
    public void PauseFreezesTimeAndA1GoesBackToTheMenu()
    {
        PlayerController[] players = Game.Match();
        // Start_1 pauses and shows the score line, and P1's move input during the pause leaves it
        // at -5.
        string screen = Game.Play("0.1 Start_1", "1 Move Horizontal_p1=1");
        Assert.Contains("text: P1 : 0 / 0 : P2\n", screen);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(-5, players[0].transform.position.x);
        // Start_2 also unpauses, so either player can resume, and movement works again.
        Assert.DoesNotContain("text: P1 : 0 / 0 : P2", Game.Play("0.1 Start_2", "1 Move Horizontal_p1=1"));
        Assert.True(players[0].transform.position.x > -5);
        // Pausing and then pressing A_1 leaves for the menu, restores the time scale and hides the
        // manager's canvas.
        Game.Play("0.1 Start_1", "0.1 A_1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.All<GameManager>()[0].GetComponentInChildren<Canvas>().gameObject.activeInHierarchy);

        // The next match, random this time: A_1 dashes and Start_1 pauses at once.
        Assert.Contains("text: Round 0 out of 3 / ", Game.Play("click PlayRandom"));
        // 3.5 seconds gets past the start of the round before A_1 is pressed in the level.
        Game.Play("3.5", "0.1 A_1");
        Assert.StartsWith("Niveau", SceneManager.GetActiveScene().name);
        Assert.Contains("text: P1 : ", Game.Play("0.1 Start_1").Split("\n").First(l => l.Contains(" : P2")));
    }
}
