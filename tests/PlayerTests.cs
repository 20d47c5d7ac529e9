/*
 * Plays full matches from the menu and checks each player action through positions, tags, lives,
 * energy and the printed screen log. The actions are running, jumping, dropping through platforms,
 * firing, dashing, building walls, selecting them, and repairing or destroying them. Game.Match
 * leaves both players standing on the floor at -5 and 5 facing right, past the no-aggression time.
 * Timing checks rely on the gaps between input lines.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static float X(Component c) => c.transform.position.x;
    static float Y(Component c) => c.transform.position.y;

    [Fact]
    public void RunsTurnsAndJumps()
    {
        PlayerController p1 = Game.Match()[0];
        // Half a second of running right takes P1 from -5 past -3. Running left for the same time
        // brings it back below -3.
        Game.Play("0.5 Move Horizontal_p1=1");
        Assert.True(X(p1) > -3);
        Game.Play("0.5 Move Horizontal_p1=-1");
        Assert.True(X(p1) < -3);
        // Running left turns the player, so its right vector points to -x.
        Assert.Equal(-1, p1.transform.right.x, 3);
        Game.Play("0.2 Jump_p1");
        Assert.True(Y(p1) > -8.5f);
    }

    [Fact]
    public void JumpsFromTheGroundOnlyAndDropsThroughPlatforms()
    {
        PlayerController p1 = Game.Match()[0];
        // The second Jump_p1 comes while P1 is in the air, so it must add no height.
        Game.Play("0.1 Jump_p1", "0.1", "0.1 Jump_p1");
        Assert.True(Y(p1) < -7.5f, "no second jump in the air");
        GameObject platform = GameObject.Find("Platform");
        // Dropped 1 unit above the platform, P1 rests 0.75 above the platform's centre after a
        // second.
        Game.Place(p1, platform.transform.position.x, platform.transform.position.y + 1);
        Game.Play("1");
        Assert.Equal(platform.transform.position.y + 0.75f, Y(p1), 3);
        // Holding Vertical at 1 while standing on the platform drops P1 through it to the floor at
        // -9.5.
        Game.Play("0.5 Move Vertical_p1=1");
        Assert.Equal(-9.5f, Y(p1), 3);
        Game.Play("0.1 Jump_p1", "0.1");
        float v = p1.GetComponent<Rigidbody2D>().velocity.y;
        Game.Play("0.1 Move Vertical_p1=1");
        // The bound assumes five 0.02 s physics steps in the 0.1 s window. Gravity at scale 3
        // alone would lower velocity by 5*3*9.81*0.02 = 2.94. The test demands more than
        // 5*(29.43+20)*0.02 = 4.94, which proves an extra downward push of at least 20 per second.
        Assert.True(p1.GetComponent<Rigidbody2D>().velocity.y < v - 5 * (3 * 9.81f + 20) * 0.02f + 0.01f, "pushed down in the air");
    }

    [Fact]
    public void FireSendsABulletThatHurtsWhatItHits()
    {
        PlayerController[] players = Game.Match();
        string screen = Game.Play("0.1 Fire_p1");
        Assert.Contains("sound: Shoot", screen);
        // The bullet appears ahead of P1, at x -1.80 from P1 at -5, and at the same height.
        Assert.Contains("sprite: Bullet(Clone) (-1.80, -9.50)", screen);
        screen = Game.Play("0.4");
        // The hit takes P2 from 3 lives to 2, and the bullet is gone once its impact shows.
        Assert.Equal(2, players[1].GetComponent<Killable>().CurrentLife);
        Assert.Contains("sprite: Impact(Clone)", screen);
        Assert.DoesNotContain("Bullet", screen);
    }

    [Fact]
    public void FireKeepsItsRateAndWaitsForTheNoAggressionTime()
    {
        Game.Start();
        // A shot 0.6 seconds after the level starts falls inside the no-aggression time, and one
        // after 1.1 seconds does not.
        Assert.DoesNotContain("sound: Shoot", Game.Play("click Play", "0.5", "0.1 Fire_p1"));
        Game.Play("0.5");
        Assert.Contains("sound: Shoot", Game.Play("0.1 Fire_p1"));
        // A second shot 0.2 seconds after the first is held back by the fire rate.
        Assert.DoesNotContain("sound: Shoot", Game.Play("0.1", "0.1 Fire_p1"));
    }

    [Fact]
    public void BulletsPassDebrisAndDashingPlayers()
    {
        PlayerController[] players = Game.Match(-10, 0);
        // P2 briefly turns left and builds a wall between the players, which is then broken into
        // debris.
        Game.Play("0.02 Move Horizontal_p2=-1", "0.04 Build_p2");
        Game.All<PlayerWall>()[0].BreakWall();
        // P2 dashes just as the bullet reaches it. The impact lands near x 15, past both the
        // debris and P2, and P2 keeps all 3 lives.
        string screen = Game.Play("1", "0.1 Fire_p1", "0.1 A_2", "0.7");
        Assert.Contains("sprite: Impact(Clone) (15.", screen);
        Assert.Equal(3, players[1].GetComponent<Killable>().CurrentLife);
    }

    [Fact]
    public void DashSpendsEnergyAndHurtsTheOneItTouches()
    {
        // P2 stands 4 units ahead, within reach of P1's dash.
        PlayerController[] players = Game.Match(-3, 1);
        EnergyUser energy = players[0].GetComponent<EnergyUser>();
        int before = energy.Energy;
        Assert.Contains("sound: Dash", Game.Play("0.04 A_1"));
        Assert.Equal("DashingPlayer", players[0].tag);
        // A dash costs 2 energy, and the player is tagged DashingPlayer until the dash ends.
        Assert.Equal(before - 2, energy.Energy);
        Game.Play("0.3");
        Assert.Equal("Player", players[0].tag);
        // After the dash P1 is past -1, and P2 has lost one life to the contact.
        Assert.True(X(players[0]) > -1);
        Assert.Equal(2, players[1].GetComponent<Killable>().CurrentLife);
    }

    [Fact]
    public void DashWaitsForItsCooldownAndEnergy()
    {
        PlayerController p1 = Game.Match()[0];
        Game.Play("0.1 A_1");
        // A second A_1 0.6 seconds after the first does nothing, and one 1.2 seconds after does.
        // The cooldown ends between those two times.
        Assert.DoesNotContain("sound: Dash", Game.Play("0.5", "0.1 A_1"));
        Assert.Contains("sound: Dash", Game.Play("0.5", "0.1 A_1"));
        Game.Play("1");
        p1.GetComponent<EnergyUser>().Energy = 1;
        // With 1 energy, below the dash cost of 2, A_1 gives no dash.
        Assert.DoesNotContain("sound: Dash", Game.Play("0.02 A_1"));
    }

    [Fact]
    public void BuildPutsAWallInFrontWhileWallsAndEnergyLast()
    {
        PlayerController p1 = Game.Match()[0];
        EnergyUser energy = p1.GetComponent<EnergyUser>();
        int before = energy.Energy;
        string screen = Game.Play("0.04 Build_p1");
        // The wall appears 2.3 ahead of P1 and 1 above it, with particles before the build sound,
        // and it costs 3 energy.
        Assert.Contains("particles: WallCreation (-2.70, -8.50)\nsound: BuildWall", screen);
        Assert.Equal(before - 3, energy.Energy);
        Assert.Single(WallsManager.Murs);
        // A second Build 0.06 seconds later is refused.
        Assert.DoesNotContain("BuildWall", Game.Play("0.02", "0.04 Build_p1"));
        Game.Play("2", "0.04 Build_p1", "0.02", "2", "0.04 Build_p1");
        // Two more builds with recovery time in between leave only two walls.
        Assert.Equal(2, WallsManager.Murs.Count);
    }

    [Fact]
    public void AimSelectsTheWallAndSwitchCyclesThroughThem()
    {
        PlayerController[] players = Game.Match();
        players[0].SwitchWallSelectionAscending();
        // Each player builds one wall, so WallsManager.Murs holds P1's at -2.70 first and P2's
        // second.
        Game.Play("1 Build_p1", "0.1", "0.1 Build_p2");
        string screen = Game.Play("0.1 Aim Horizontal_p1=1");
        Assert.Contains("line: Player(Clone) right (1.00, 0.00)", screen);
        // Aiming right draws P1's aim line and tints the selected wall purple. Aiming left turns
        // it blue, and with no aim input the line is gone.
        Assert.Contains("sprite: Wall(Clone) (-2.70, -8.50) RGBA(0.50, 0.00, 1.00, 1.00)", screen);
        screen = Game.Play("0.1 Aim Horizontal_p1=-1");
        Assert.Contains("(-2.70, -8.50) RGBA(0.00, 0.00, 1.00, 1.00)", screen);
        Assert.DoesNotContain("right (1.00, 0.00)", Game.Play("0.1"));
        SpriteRenderer wall1 = WallsManager.Murs[0].GetComponentInChildren<SpriteRenderer>(), wall2 = WallsManager.Murs[1].GetComponentInChildren<SpriteRenderer>();
        // Blue marks the selected wall. Ascending from the first of two walls stays on it, and a
        // frame of play does not move the selection.
        players[0].SwitchWallSelectionAscending();
        Assert.Equal(Color.blue, wall1.color);
        Assert.NotEqual(Color.blue, wall2.color);
        Game.Play("0.1");
        Assert.NotEqual(Color.blue, wall2.color);
        // Descending from the first wall wraps to the last, and descending again comes back to the
        // first.
        players[0].SwitchWallSelectionDescending();
        Assert.NotEqual(Color.blue, wall1.color);
        Assert.Equal(Color.blue, wall2.color);
        players[0].SwitchWallSelectionDescending();
        Assert.Equal(Color.blue, wall1.color);
        Assert.NotEqual(Color.blue, wall2.color);
    }

    [Fact]
    public void RepairOrDestroyTheSelectedWall()
    {
        PlayerController p1 = Game.Match()[0];
        Game.Play("0.1 Build_p1");
        PlayerWall wall = Game.All<PlayerWall>()[0];
        // None of these earlier presses destroys the wall, while the later press below does.
        Assert.DoesNotContain("sound: DestroyWall", Game.Play("0.5 Aim Horizontal_p1=1", "0.1 Aim Horizontal_p1=1, Repair or destroy_p1", "0.5 Aim Horizontal_p1=-1", "0.1 Aim Horizontal_p1=-1, Repair or destroy_p1"));
        string screen = Game.Play("0.5 Aim Horizontal_p1=1", "0.02 Aim Horizontal_p1=1, Repair or destroy_p1");
        Assert.Contains("sound: DestroyWall", screen);
        // The two logged energy values show that destroying the wall cost 2.
        int[] energy = Regex.Matches(screen, @"new energy [a-z ]+: (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        Assert.Equal(energy[0] - 2, energy[1]);
        // A destroyed wall stays in place as debris with a trigger collider, which is why bullets
        // pass it.
        Assert.True(wall.IsBroken);
        Assert.Equal("Debris", wall.tag);
        Assert.True(wall.GetComponent<Collider2D>().isTrigger);
        WallSpawner spawner = p1.GetComponent<WallSpawner>();
        Engine.Set(spawner, "repairWallEnergyCost", 20);
        // With repairWallEnergyCost raised to 20 the repair is refused for lack of energy. At 2 it
        // succeeds.
        Assert.DoesNotContain("sound: DestroyWall", Game.Play("1.1 Aim Horizontal_p1=1", "0.02 Aim Horizontal_p1=1, Repair or destroy_p1"));
        Engine.Set(spawner, "repairWallEnergyCost", 2);
        Assert.Contains("sound: RepairWall", Game.Play("0.02 Aim Horizontal_p1=1", "0.02 Aim Horizontal_p1=1, Repair or destroy_p1"));
        Assert.Equal("PlayerWall", wall.tag);
        // Repair restores the PlayerWall tag, a solid collider and the blue selected colour.
        Assert.False(wall.GetComponent<Collider2D>().isTrigger);
        Assert.Contains("(-2.70, -8.50) RGBA(0.00, 0.00, 1.00, 1.00)", Game.Play("0.5"));
    }

    [Fact]
    public void ShotsTakeLivesThenThePlayerDies()
    {
        PlayerController[] players = Game.Match();
        Killable p2 = players[1].GetComponent<Killable>();
        // Two hits 0.6 seconds apart leave P2 with 1 of its 3 lives.
        Game.Play("0.1 Fire_p1", "0.5", "0.1 Fire_p1", "0.5");
        Assert.Equal(1, p2.CurrentLife);
        Game.Play("0.1 Fire_p1", "0.2");
        string screen = Game.Play("0.1");
        // The third hit kills P2: the die sound, death particles where it stands, and a red tint.
        Assert.Contains("sound: Die\nparticles: Death (5.00, -9.50)", screen);
        Assert.Contains("sprite: Player(Clone) (5.00, -9.50) RGBA(1.00, 0.00, 0.00, 1.00)", screen);
        // The camera reaches the origin only some time after the death, and later damage to the
        // dead player keeps it there.
        Assert.DoesNotContain("camera (0.00, 0.00)", screen);
        Assert.False(p2.IsAlive);
        Assert.Contains("camera (0.00, 0.00)", Game.Play("0.3"));
        p2.TakeDamage(1);
        Assert.Contains("camera (0.00, 0.00)", Game.Play("0.1"));
    }

    [Fact]
    public void ScoreTextFollowsThePlayerThenHides()
    {
        PlayerController p1 = Game.Match()[0];
        // The text shown for 1 second sits 30 pixels above the player's screen point as it moves,
        // and it is gone once the second has passed.
        p1.GetComponent<DisplayScore>().DisplayText("hello", 1);
        Game.Play("0.5 Move Horizontal_p1=1");
        Vector3 screen = Camera.main.WorldToScreenPoint(p1.transform.position);
        Assert.Equal(screen.x, p1.GetComponentInChildren<TMPro.TMP_Text>().transform.position.x, 3);
        Assert.Equal(screen.y + 30, p1.GetComponentInChildren<TMPro.TMP_Text>().transform.position.y, 3);
        Assert.DoesNotContain("text: hello", Game.Play("0.5"));
    }
}
