// The start: the host's part of the game, what the engine loads from the project's scenes and
// prefabs, and the players' input read from standard input, one line at a time (see README).
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every prefab and scene of the game in code through Engine, then turns each input line
/// into frames of play followed by a printed screen.
/// </summary>
public static class Example
{
    static GameObject player, wall, bullet, impact;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Line(line);
    }

    // A new world with the scenes registered and the menu's first frame run.
    public static void Start()
    {
        // Reset also clears Engine.scenes and kills every object, so prefabs and scenes must be
        // registered after it; a second Start gives a fresh world with the same random seed.
        Engine.Reset();
        // Order matters: Bullet stores impact, and Player stores wall and bullet, into fields
        // while being built, so each prefab must exist before the one that refers to it.
        impact = Engine.Prefab(g => g.AddComponent<SpriteRenderer>().color = Color.white, "Impact");
        bullet = Engine.Prefab(Bullet, "Bullet");
        wall = Engine.Prefab(Wall, "Wall");
        player = Engine.Prefab(Player, "Player");
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Niveau1"] = () => Level(new Vector2(-8, -7), new Vector2(8, -7));
        Engine.scenes["Niveau2"] = () => Level(new Vector2(0, -6.5f), new Vector2(-10, -3));
        // Load builds and wakes the menu. Run with 0 seconds still runs exactly one frame, because
        // end lies just below the current time and the do-while runs once, so Start messages have
        // gone out before the first line is read.
        Engine.Load("Menu");
        Engine.Run(0, new Dictionary<string, float>());
    }

    // "click NAME" or "SECONDS [INPUT[=VALUE], ...]", then the screen.
    public static void Line(string line)
    {
        // Everything after '#' is ignored; a blank or comment-only line returns without running a
        // frame or printing.
        line = line.Split('#')[0].Trim();
        if (line == "")
            return;
        var input = new Dictionary<string, float>();
        if (line.StartsWith("click "))
        {
            // Find sees only active objects with exactly this name; if none matches it gives null
            // and this line throws.
            GameObject.Find(line.Substring(6)).GetComponent<Button>().onClick.Invoke();
            // A click runs no frame by itself. One frame with nothing held lets its effects, such
            // as a LoadScene request, take place before the screen is printed.
            if (!Engine.quit)
                Engine.Run(0, input);
        }
        else
        {
            // Splits at the first space only: "0.5 Horizontal=-1, Jump" gives 0.5 seconds with
            // Horizontal held at -1 and Jump at 1, while "1" alone runs one second with nothing
            // held.
            string[] parts = line.Split(' ', 2);
            foreach (string held in parts.Length > 1 ? parts[1].Split(',') : new string[0])
            {
                string[] pair = held.Split('=');
                input[pair[0].Trim()] = pair.Length > 1 ? float.Parse(pair[1]) : 1;
            }
            // The same dictionary is held for every frame of the span, and Input.last keeps the
            // previous frame's input. GetButtonDown is therefore true only in the first frame, and
            // only if the previous line did not also hold that name.
            Engine.Run(double.Parse(parts[0]), input);
        }
        if (Engine.quit)
            Console.WriteLine("quit");
        else
            Engine.Screen();
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent; layer names
    /// are looked up in the project's TagManager.asset.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged", string layer = "Default")
    {
        var g = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        if (parent != null)
            g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// Returns the object so that calls chain; size is in local units and is multiplied by the
    /// object's localScale when the extent is taken.
    /// </summary>
    static GameObject Box(GameObject g, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// Engine.Set assigns each field by name and skips, without error, a name that no field has, so
    /// a misspelt name leaves that field at its default.
    /// </summary>
    static void Player(GameObject p)
    {
        p.tag = "Player";
        Box(p, 1, 1).AddComponent<Rigidbody2D>().gravityScale = 3;
        GameObject sprite = Obj("Sprite", p);
        sprite.AddComponent<SpriteRenderer>();
        GameObject spawnPlace = Obj("BulletSpawn", p, 0.8f);
        LineRenderer aim = Obj("Aim", p).AddComponent<LineRenderer>();
        ParticleSystem creation = Obj("WallCreation", p).AddComponent<ParticleSystem>();
        ParticleSystem death = Obj("Death", p).AddComponent<ParticleSystem>();
        TextMeshProUGUI score = Obj("Score", p).AddComponent<TextMeshProUGUI>();
        score.enabled = aim.enabled = false;
        // One bit per layer index (layer n adds 1 << n): Ground, PlayerWalls and Player1 to
        // Player4.
        int ground = 1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("PlayerWalls");
        for (int i = 1; i <= 4; i++)
            ground |= 1 << LayerMask.NameToLayer("Player" + i);
        Engine.Set(p.AddComponent<Killable>(), "maxLife", 3, "mortpart", death);
        PlayerController controller = Engine.Set(p.AddComponent<PlayerController>(), "m_JumpForce", 60f, "randomModeJumpForceFactor", 1.5f,
            "m_AirControl", true, "m_WhatIsGround", (LayerMask)ground, "m_GroundCheck", Obj("GroundCheck", p, 0, -0.55f).transform,
            "m_CeilingCheck", Obj("CeilingCheck", p, 0, 0.75f).transform, "multiplicateurDeGravite", 20f, "randomModeMultiplicateurDeGravite", 3f,
            "animator", sprite.AddComponent<Animator>(), "isDashDeadly", true, "dashSpeed", 20f, "startDashTime", 0.2f);
        Engine.Set(p.AddComponent<PlayerMovement>(), "controller", controller, "secondsDashDelay", 1f, "randomModeSecondsDashDelay", 0.5f, "dashEnergyCost", 2);
        EnergyUser energy = Engine.Set(p.AddComponent<EnergyUser>(), "energyRecoveredPerSecond", 2f, "energyDecay", 0.5f, "maxEnergy", 10, "randomModeMaxEnergy", 20);
        Engine.Set(p.AddComponent<WallSpawner>(), "wallprefab", wall, "wallsLeft", 2, "repairWallEnergyCost", 2, "destroyWallEnergyCost", 2,
            "createWallEnergyCost", 3, "createWallRandomModeEnergyCost", 1, "_energy", energy, "wallcreation", creation);
        Engine.Set(p.AddComponent<SimplePistol>(), "rateOfFire", 2f, "randomModeRateOfFire", 6f, "spawnPlace", spawnPlace, "bulletPrefab", bullet);
        Engine.Set(p.AddComponent<DisplayScore>(), "textBox", score);
        p.AddComponent<CameraShake>();
    }

    static void Wall(GameObject w)
    {
        w.tag = "PlayerWall";
        w.layer = LayerMask.NameToLayer("PlayerWalls");
        // With the 1 by 1 box below, this scale gives a wall 0.5 wide and 3 high, whose
        // half-extents are 0.25 and 1.5.
        w.transform.localScale = new Vector3(0.5f, 3, 1);
        Engine.Set(Box(w, 1, 1).AddComponent<PlayerWall>(), "tempsIncassable", 1f);
        Obj("Sprite", w).AddComponent<SpriteRenderer>().color = Color.blue;
    }

    static void Bullet(GameObject b)
    {
        // A trigger box is never pushed out of colliders and gets OnTriggerEnter2D instead; with
        // gravityScale 0, only its velocity and forces move it.
        Rigidbody2D body = Box(b, 0.2f, 0.2f, true).AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        b.AddComponent<SpriteRenderer>();
        Engine.Set(b.AddComponent<Bullet>(), "rb", body, "impactEffet", impact);
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main and the camera line of Screen look for; each scene
    /// builds its own camera, because Load kills objects that are not kept.
    /// </summary>
    static void Camera() => Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();

    static void Menu()
    {
        Camera();
        GameObject root = Obj("GameManager");
        TextMeshProUGUI banner = Obj("Banner", root).AddComponent<TextMeshProUGUI>();
        banner.enabled = false;
        StandaloneInputModule inputModule = Obj("EventSystem", root).AddComponent<StandaloneInputModule>();
        GameObject levelUI = Obj("LevelUI", root);
        // Inactive objects and their children get no Awake and are skipped by GameObject.Find and
        // Screen until SetActive(true).
        levelUI.SetActive(false);
        GameObject energyP1 = Obj("EnergyP1", levelUI), energyP2 = Obj("EnergyP2", levelUI);
        energyP1.AddComponent<TextMeshProUGUI>().text = "P1 : 0";
        energyP2.AddComponent<TextMeshProUGUI>().text = "P2 : 0";
        GameObject pause = Obj("Pause", levelUI), panel = Obj("PausePanel", pause), score = Obj("PauseScore", panel);
        panel.SetActive(false);
        score.AddComponent<TextMeshProUGUI>();
        Engine.Set(pause.AddComponent<PauseManager>(), "panelPause", panel, "gamemanager", root, "affichScorePauseGO", score);
        Engine.Set(root.AddComponent<GameManager>(), "numberOfPlayers", 2, "playerGameObject", player, "NumberMaxOfRounds", 3,
            "secondsToDisplayScore", 2, "secondsToDisplayRounds", 2, "secondsOfNoAgression", 1, "randomModeSecondsOfNoAgression", 3,
            "textBox", banner, "GOenergyP1", energyP1, "GOenergyP2", energyP2, "uINiveau", levelUI.AddComponent<Canvas>(), "standaInpuMod", inputModule);
        GUIManager gui = Engine.Set(Obj("GUIManager").AddComponent<GUIManager>(), "nomDesNiveaux", new List<string> { "Niveau1", "Niveau2" }, "communsScenesNePasDetruire", root);
        Obj("Play").AddComponent<Button>().onClick.AddListener(gui.Play);
        Obj("PlayRandom").AddComponent<Button>().onClick.AddListener(gui.PlayRandom);
        Obj("QuitGame").AddComponent<Button>().onClick.AddListener(gui.QuitGame);
    }

    /// <summary>
    /// The floor (x -16 to 16, top at y -10) and the sides (inner faces at x -15 and 15, y -12 to
    /// 12) close the arena; Niveau1's platform at (-8, -7) spans x -11 to -5 and y -7.25 to -6.75.
    /// </summary>
    static void Level(Vector2 platform1, Vector2 platform2)
    {
        Camera();
        Obj("WallsManager").AddComponent<WallsManager>();
        Box(Obj("Floor", null, 0, -10.5f, layer: "Ground"), 32, 1);
        Box(Obj("LeftSide", null, -15.5f, 0, layer: "Ground"), 1, 24);
        Box(Obj("RightSide", null, 15.5f, 0, layer: "Ground"), 1, 24);
        foreach (Vector2 at in new[] { platform1, platform2 })
            Box(Obj("Platform", null, at.x, at.y, "Plateforme", "Ground"), 6, 0.5f);
    }
}
