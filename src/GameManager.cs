/*
 * Runs a local multiplayer match as a single GameManager that is kept across scene loads. On
 * entering a level scene it resets the per-player input latches and scores, spawns the players and
 * starts a round. During a round, Update reads each player's input axes and buttons by player
 * number, forwards them to that player's PlayerMovement, then refreshes the two energy labels.
 * Killable reports deaths through PlayerDies; when one player is left, FinishRound scores the
 * survivor, waits, destroys all players and then either starts the next round or sets finDuJeu. In
 * random mode each round turns on one rule change by editing the players' components, and that
 * change is undone before the players are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Number of players created each round; every per-player list and loop in this class is sized
    /// by it.
    /// </summary>
    [SerializeField]
    [Min(1)]
    private int numberOfPlayers;
    [SerializeField]
    private GameObject playerGameObject;
    /// <summary>
    /// Rounds played before finDuJeu is set; _currentRound counts from 0, so with 3 the rounds
    /// shown are 0, 1 and 2.
    /// </summary>
    [SerializeField]
    private int NumberMaxOfRounds;

    /// <summary>
    /// Player objects spawned for the current round, with index 0 holding player 1; cleared and
    /// refilled every round.
    /// </summary>
    private List<GameObject> _playerList;
    /// <summary>
    /// Wins per player, with indices matching _playerList; kept across rounds and reset only by
    /// InitScore when a level loads.
    /// </summary>
    private List<int> _scoreList;
    private int _currentRound;
    [SerializeField]
    private int secondsToDisplayScore;
    [SerializeField]
    private int secondsToDisplayRounds;
    [SerializeField]
    private int secondsOfNoAgression;
    [SerializeField]
    private int randomModeSecondsOfNoAgression;
    /// <summary>
    /// Length of the opening no-aggression window that TimeNoAggression waits; set to
    /// randomModeSecondsOfNoAgression during a no-gun round and set back afterwards.
    /// </summary>
    private int currentSecondsOfNoAgression;

    [SerializeField]
    private bool modeRandomGame;
    public bool ModeRandomGame { get { return modeRandomGame; } }
    /// <summary>
    /// Writes to the static instance rather than to this object, so calling it on any GameManager
    /// changes the mode of the persistent one.
    /// </summary>
    public void SetModeRandom(bool r) 
    {
        instance.modeRandomGame = r;
    }

    /// <summary>
    /// Reads scores by index, so these need InitScore to have run with at least two players.
    /// </summary>
    public int GetScoreP1()
    {
        return _scoreList[0];
    }
    public int GetScoreP2()
    {
        return _scoreList[1];
    }

    [SerializeField]
    private TMP_Text textBox;
    [SerializeField]
    private List<bool> jumpTriggerTriggered;
    private List<bool> _hasAimedLeft;
    private List<bool> _hasAimedRight;
    /// <summary>
    /// Per-player latches that make the trigger axes act once per press; see ManageBuild.
    /// </summary>
    private List<bool> _hasInterractedWithWall;
    private List<bool> _hasBuiltWall;
    /// <summary>
    /// True only between BeginRound and FinishRound; Update and PlayerDies do nothing while it is
    /// false.
    /// </summary>
    private bool _roundPlaying;

    #region Random Round Modes
    [SerializeField]
    private GameObject GOenergyP1;
    [SerializeField]
    private GameObject GOenergyP2;
    [SerializeField]
    private TextMeshProUGUI energyP1;
    [SerializeField]
    private TextMeshProUGUI energyP2;
    /// <summary>
    /// Set during the first seconds of each round by TimeNoAggression; while set, firing and
    /// dashing are ignored.
    /// </summary>
    private bool _noAggression;

    /// <summary>
    /// SelectRandomModeRound sets one of these flags per round, and EndRandomModeRound clears the
    /// first one it finds set.
    /// </summary>
    private bool decayEnergyRound;
    private bool noGunRound;
    private bool amazingJumpsRound;
    private bool deadlyWallsRound;
    private bool machineGunRound;
    #endregion 
    [SerializeField]
    private Canvas uINiveau;
    [SerializeField]
    private StandaloneInputModule standaInpuMod;
         
    /// <summary>
    /// Set by FinishRound after the last round; PauseManager watches it to show the final score and
    /// clears it when returning to the menu.
    /// </summary>
    public bool finDuJeu; 

    /// <summary>
    /// The GameManager kept across scene loads, assigned by the first Awake.
    /// </summary>
    private static GameManager instance;

    // liste d'items d'energie pour que Update puisse mettre a jour le texte UI de l'énergie
    private List<EnergyUser> energyUsers;

    #region Awake / Load 
    // assure qu'il y a qu'une instanc de GameManager
    private void Awake()

    {
        Debug.Log("HELLO JE SUIS AWAKE dans " + SceneManager.GetActiveScene().name);
        currentSecondsOfNoAgression = secondsOfNoAgression;

        // The first GameManager becomes the persistent instance. In the Menu scene it only enables
        // the UI input module; in any other scene it disables that module and starts a level.
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            if (SceneManager.GetActiveScene().name != "Menu")
            {
                Debug.Log("JESUISPADDANSLEMENU " + SceneManager.GetActiveScene().name);


                standaInpuMod.gameObject.SetActive(false);

               LoadNiveau();


            }
            else
            {
                standaInpuMod.gameObject.SetActive(true);
                Debug.Log("JESUISDANSLEMENU " + SceneManager.GetActiveScene().name);
            }

        }
        else if (instance != this)
        {
            // A later copy in a level scene runs LoadNiveau on its own fields, then destroys its
            // own GameObject, so the first instance is the one that stays.
            if (SceneManager.GetActiveScene().name != "Menu")
            {
                LoadNiveau();
            }
            else
            {
                Debug.Log("JESUISDANSLEMENU " + SceneManager.GetActiveScene().name);
            }
            Destroy(gameObject);

        }

    }

    public void Start()
    {
        // The persistent instance keeps this subscription across loads, so ChangedActiveScene runs
        // on later scene switches.
        SceneManager.activeSceneChanged += ChangedActiveScene;
    }

    private void ChangedActiveScene(Scene current, Scene next)
    {
        // Acts only when the outgoing scene's name is null; the new active scene then decides
        // between starting a level and hiding the level UI.
        if (current.name == null)
        {
            if (SceneManager.GetActiveScene().name != "Menu")
            {

                LoadNiveau();


            }
            else
            {
                LoadMenu();
            }
        }

    }
    /// <summary>
    /// Order matters: InitInputs resets the round counter and latches, InitPlayers creates the
    /// empty list that BeginRound fills, and DisplayPlayersScores needs both the players and the
    /// zeroed scores.
    /// </summary>
    public void LoadNiveau()
    {
        Debug.Log("LOADNIVEAU " + SceneManager.GetActiveScene().name);

        uINiveau.gameObject.SetActive(true);
        InitInputs();
        InitPlayers();
        InitScore();
        BeginRound();
        DisplayPlayersScores();
    }

    public void LoadMenu()
    {
        uINiveau.gameObject.SetActive(false);
    }
    #endregion
    private void InitInputs()
    {

        _hasAimedLeft = new List<bool>();
        _hasAimedRight = new List<bool>();
        _hasBuiltWall = new List<bool>();
        _hasInterractedWithWall = new List<bool>();

        // One latch per player, indexed by player number minus one.
        for (int x = 0; x != numberOfPlayers; x++)
        {
            _hasAimedLeft.Add(false);
            _hasAimedRight.Add(false);
            _hasInterractedWithWall.Add(false);
            _hasBuiltWall.Add(false);
        }
        _roundPlaying = false;
        // Rebuilt with four false entries regardless of numberOfPlayers.
        jumpTriggerTriggered = new List<bool>();
        jumpTriggerTriggered.Add(false);
        jumpTriggerTriggered.Add(false);
        jumpTriggerTriggered.Add(false);
        jumpTriggerTriggered.Add(false);
        _currentRound = 0;
    }
    private void InitScore()
    {
        _scoreList = new List<int>();
        for (int x = 0; x != numberOfPlayers; x++)
        {
            _scoreList.Add(0);
        }
    }
    private void InitPlayers()
    {
        _playerList = new List<GameObject>();
    }
    private void DestroyPlayers()
    {
        // Destroys by index up to numberOfPlayers, then empties the list so CreatePlayers starts
        // again from index 0.
        for (int x = 0; x != numberOfPlayers; x++)
        {
            Destroy(_playerList[x]);
        }
        _playerList.Clear();
    }
    private void CreatePlayers()
    {
        for (int x = 0; x != numberOfPlayers; x++)
        {
            // Player numbers are 1-based, so list index x holds player x + 1.
            _playerList.Add(CreatePlayer(x + 1));
        }
    }
    private GameObject CreatePlayer(int number)
    {
        Color color;
        // Integer Random.Range excludes the upper bound, so spawn x runs from -14 to 13 and y from
        // -9 to 8, in whole units.
        Vector3 pos = new Vector3(Random.Range(-14, 14), Random.Range(-9, 9), 0);
        switch (number)
        {
            case 1:
                color = Color.magenta;
                break;
            case 2:
                color = Color.yellow;
                break;
            case 3:
                color = Color.blue;
                break;
            case 4:
                color = Color.white;
                break;
            // Numbers above 4 get grey and spawn at the origin.
            default:
                color = Color.grey;
                pos = Vector3.zero;
                break;
        }
        GameObject newPlayer = Instantiate(playerGameObject, pos, new Quaternion(0, 0, 0, 0));
        newPlayer.GetComponentInChildren<SpriteRenderer>().color = color;
        newPlayer.GetComponent<Killable>().PlayerNumber = number;
        PlayerController pc = newPlayer.GetComponent<PlayerController>();
        // Clears the bit of this player's own layer from its ground mask, so a player never counts
        // itself as ground; for example, player 2 removes the bit of the layer named "Player2".
        pc.m_WhatIsGround = (pc.m_WhatIsGround & ~(1 << LayerMask.NameToLayer("Player" + number)));
        // Player 1 goes to layer 10 and player 4 to layer 13.
        newPlayer.layer = 9 + number;
        return newPlayer;


    }
    private void DisplayPlayersScores()
    {
        for (int x = 0; x != numberOfPlayers; x++)
        {
            // Each player's own DisplayScore shows that player's win count for
            // secondsToDisplayScore seconds.
            _playerList[x].GetComponent<DisplayScore>().DisplayText(_scoreList[x].ToString(), secondsToDisplayScore);

        }
    }

    private IEnumerator FinishRound(int winningPlayerIndex)
    {
        // Cleared first so that deaths during the wait below cannot start a second FinishRound
        // through PlayerDies. The random-mode change is undone while the players still exist, and
        // the players stay frozen on screen for secondsToDisplayScore seconds before being
        // destroyed.
        _roundPlaying = false;
        if (modeRandomGame)
        {
            EndRandomModeRound();
        }
        _scoreList[winningPlayerIndex] += 1;
        DisplayPlayersScores();
        StopPlayers();
        yield return new WaitForSeconds(secondsToDisplayScore);
        DestroyPlayers();
        _currentRound += 1;
        // With NumberMaxOfRounds 3, the third win moves _currentRound from 2 to 3, so finDuJeu is
        // set instead of a new round starting.
        if (_currentRound != NumberMaxOfRounds)
        {
            BeginRound();
        }
        else
            { finDuJeu = true;
            }
    }
    private void StopPlayers()
    {
        for (int x = 0; x != numberOfPlayers; x++)
        {
            _playerList[x].GetComponent<PlayerMovement>().StopMoving();
        }
    }
    private void BeginRound()
    {
        // Players must exist before SelectRandomModeRound edits their components and before
        // InitEnergyUsers runs. The mode is chosen before TimeNoAggression starts, so a no-gun
        // round's window applies to this round.
        CreatePlayers();
        string detail = "";
        if (ModeRandomGame) 
        {
            detail += "\n" + SelectRandomModeRound();
        }
        SoundManager.PlayMusic("Battle");
        // Shows, for example, "Round 0 out of 3", with the mode description on the next line.
        DisplayText("Round " + _currentRound + " out of " + NumberMaxOfRounds + detail, secondsToDisplayRounds);
        _roundPlaying = true;
        InitEnergyUsers();
        StartCoroutine(TimeNoAggression());
    }
    private IEnumerator TimeNoAggression()
    {
        _noAggression = true;
        // Reads currentSecondsOfNoAgression once, at the start of the round.
        yield return new WaitForSeconds(currentSecondsOfNoAgression);
        _noAggression = false;
    }
    // -1 si les joueurs sont egaux a 00 ou 11
    private int IndexOfOnlyPlayerAlive() 
    {
        // Keeps the first living index and returns -1 as soon as a second living player is found;
        // alive states false,true give 1, while true,true or false,false give -1.
        int index = -1;
        for (int i = 0; i != numberOfPlayers; i++) 
        {
            if (index == -1)
            {
                if (_playerList[i].GetComponent<Killable>().IsAlive)
                {
                    index = i;
                }
            }
            else
            {
                if (_playerList[i].GetComponent<Killable>().IsAlive)
                {
                    return -1;
                }
            }
        }
        return index;
    }
    public void PlayerDies(int deadPlayerIndex)
    {
        if (_roundPlaying)
        {
            // Only a single survivor ends the round; if no player or several players are still
            // alive, nothing changes.
            int winningPlayerIndex = IndexOfOnlyPlayerAlive();
            if (winningPlayerIndex != -1)
            {
                StartCoroutine(FinishRound(winningPlayerIndex));
            }
        }
    }
    private void DisplayText(string textToDisplay, int secondsToDisplay)
    {
        textBox.text = textToDisplay;
        textBox.enabled = true;
        // Each call starts its own timer, which disables the text box after secondsToDisplay
        // seconds.
        StartCoroutine(RemoveAfterSeconds(secondsToDisplay, textBox));
    }
    private IEnumerator RemoveAfterSeconds(int seconds, TMP_Text tb)
    {
        yield return new WaitForSeconds(seconds);
        tb.enabled = false;
    }
    private string SelectRandomModeRound() 
    {
        // Integer Random.Range excludes 6, so each of the five modes is picked with equal chance
        // and the default case is not reached.
        switch (Random.Range(1, 6)) 
        {
            case 1: return BeginDecayEnergyRound();
            case 2: return BeginNoGunRound();
            case 3: return BeginAmazingJumpsRound();
            case 4: return BeginDeadlyWallsRound();
            case 5: return BeginMachineGunRound();
            default: return "";
        }
    }
    private void EndRandomModeRound() 
    {
        // Only the first flag found set, in this order, is ended.
        if (decayEnergyRound) 
        {
            EndDecayEnergyRound();
        }
        else if (noGunRound) 
        {
            EndNoGunRound();
        }
        else if (amazingJumpsRound) 
        {
            EndAmazingJumpsRound();
        }
        else if (deadlyWallsRound) 
        {
            EndDeadlyWallsRound();
        }
        else if (machineGunRound) 
        {
            EndMachineGunRound();
        }
    }
    public bool DecayEnergyRound { get { return decayEnergyRound; } }
    private string BeginDecayEnergyRound() 
    {
        decayEnergyRound = true;
        foreach (GameObject player in _playerList) 
        {
            EnergyUser energy = player.GetComponent<EnergyUser>();
            // CancelInvoke stops every repeating invoke on the EnergyUser before DecayEnergy
            // starts repeating every EnergyDecay seconds, so the previously scheduled method
            // stops. Energy is then refilled to the round maximum, and walls use the random-mode
            // cost.
            energy.CancelInvoke();
            energy.InvokeRepeating("DecayEnergy", 0, energy.EnergyDecay);
            energy.MaxEnergyForTheRound = energy.RandomModeMaxEnergy;
            WallSpawner wallSpawner = player.GetComponent<WallSpawner>();
            wallSpawner.CreateWallCurrentEnergyCost = wallSpawner.CreateWallRandomModeEnergyCost;
            energy.RefillEnergy();
        }
        return "Perte d'énergie!\nLes joueurs perdent de l'énergie au fil du temps au lieu d'en gagner";
    }
    private void EndDecayEnergyRound()
    {
        decayEnergyRound = false;
        foreach (GameObject player in _playerList) 
        {
            EnergyUser energy = player.GetComponent<EnergyUser>();
            // Reverses the decay mode: restarts RecoverEnergy every EnergyRecoveredPerSecond
            // seconds and restores the normal maximum and wall cost, without refilling energy.
            energy.CancelInvoke();
            energy.InvokeRepeating("RecoverEnergy", 0, energy.EnergyRecoveredPerSecond);
            energy.MaxEnergyForTheRound = energy.MaxEnergy;
            WallSpawner wallSpawner = player.GetComponent<WallSpawner>();
            wallSpawner.CreateWallCurrentEnergyCost = wallSpawner.CreateWallEnergyCost;
        }
    }
    public bool NoGunRound { get { return noGunRound; } }
    private string BeginNoGunRound() 
    {
        // ManageButtons ignores Fire while NoGunRound is true; this also changes each player's
        // dash delay and the no-aggression window that BeginRound starts right after.
        noGunRound = true;
        foreach (GameObject player in _playerList) 
        {
            PlayerMovement movement = player.GetComponent<PlayerMovement>();
            movement.CurrentSecondsDashDelay = movement.RandomModeSecondsDashDelay;
        }
        currentSecondsOfNoAgression = randomModeSecondsOfNoAgression;
        return "Pas de tir!\nVotre dash est le seul moyen de tuer un ennemi";
    }
    private void EndNoGunRound()
    {
        noGunRound = false;
        foreach (GameObject player in _playerList) 
        {
            PlayerMovement movement = player.GetComponent<PlayerMovement>();
            movement.CurrentSecondsDashDelay = movement.SecondsDashDelay;
        }
        // Restores the normal window for the next round; this runs before the players are
        // destroyed.
        currentSecondsOfNoAgression = secondsOfNoAgression;
    }
    public bool AmazingJumpsRound { get { return amazingJumpsRound; } }
    public string BeginAmazingJumpsRound() 
    {
        amazingJumpsRound = true;
        foreach (GameObject player in _playerList) 
        {
            PlayerController controller = player.GetComponent<PlayerController>();
            // Uses the base values times the random-mode factors; for example, a base jump of 10
            // with a factor of 1.5 becomes 15.
            controller.CurrentJumpForce = controller.MJumpForce * controller.RandomModeJumpForceFactor;
            controller.CurrentMultiplicateurDeGravite = controller.MultiplicateurDeGravite * controller.RandomModeMultiplicateurDeGravite;
        }
        return "Physique altérée!\nLes sauts sont très spéciaux";
    }
    public void EndAmazingJumpsRound()
    {
        amazingJumpsRound = false;
        foreach (GameObject player in _playerList) 
        {
            PlayerController controller = player.GetComponent<PlayerController>();
            // Assigns the base values directly, so repeated rounds of this mode never compound.
            controller.CurrentJumpForce = controller.MJumpForce;
            controller.CurrentMultiplicateurDeGravite = controller.MultiplicateurDeGravite;
        }
    }
    public bool DeadlyWallsRound { get { return deadlyWallsRound; } }
    public string BeginDeadlyWallsRound() 
    {
        deadlyWallsRound = true;
        foreach (GameObject player in _playerList) 
        {
            // Only sets a flag on each PlayerController; what touching a wall does is decided
            // there.
            player.GetComponent<PlayerController>().AreWallsDeadly = true;
        }
        return "Murs mortels!\nOn meurt en touchant un mur";
    }
    public void EndDeadlyWallsRound()
    {
        deadlyWallsRound = false;
        foreach (GameObject player in _playerList) 
        {
            player.GetComponent<PlayerController>().AreWallsDeadly = false;
        }
    }
    public bool MachineGunRound { get { return machineGunRound; } }
    public string BeginMachineGunRound() 
    {
        machineGunRound = true;
        foreach (GameObject player in _playerList) 
        {
            // Each player's IWeapon component handles the fire-rate change and its reset.
            player.GetComponent<IWeapon>().ChangeFireRateToRandomMode();
        }
        return "Mode mitraillette!\nLes joueurs tirent plus vite";
    }
    public void EndMachineGunRound()
    {
        machineGunRound = false;
        foreach (GameObject player in _playerList) 
        {
            player.GetComponent<IWeapon>().ResetFireRate();
        }
    }
    // Update is called once per frame 
    void Update()
    {
        // No input is read between rounds, including during the score-display wait.
        if (!_roundPlaying)
        {
            return;
        }
        // Input names use the 1-based player number; for example, player 1 reads "Move
        // Horizontal_p1".
        for (int x = 0; x != _playerList.Count; x++)
        {
            PlayerMovement pm = _playerList[x].GetComponent<PlayerMovement>();
            ManageHorizontalMove(x + 1, pm);
            ManageVerticalMove(x + 1, pm);
            ManageAim(x + 1, pm);
            ManageBuild(x + 1, pm);
            ManageRepairOrDestroy(x + 1, pm);
            ManageButtons(x + 1, pm);
        }
        UpdateUIEnergy();
        
    }
    private void ManageButtons(int i, PlayerMovement pm)
    {
        // Fire takes precedence: in a frame where Fire is pressed, Jump is not read. Firing needs
        // the no-aggression window to be over and the round not to be a no-gun round.
        if (Input.GetButtonDown("Fire_p" + i))
        {
            if(!_noAggression && !NoGunRound) 
            {
                pm.Fire();
            }
        }
        else if (Input.GetButtonDown("Jump_p" + i))
        {
            pm.Jump();
        }
    }
    private void ManageHorizontalMove(int i, PlayerMovement pm)
    {
        float axis = Input.GetAxis("Move Horizontal_p" + i);

        // A zero axis stops horizontal movement every frame; MoveLeft receives the positive
        // magnitude.
        if (axis < 0)
        {
            pm.MoveLeft(-axis);
        }
        else if (axis > 0)
        {
            pm.MoveRight(axis);
        }
        else
        {
            pm.StopMoving();
        }

        if (Input.GetButtonDown("A_" + i))
        {
            // Dash is blocked only by the no-aggression window, so it still works in a no-gun
            // round.
            if (!_noAggression)
            {
                pm.Dash();
            }
        }
    }
    private void ManageVerticalMove(int i, PlayerMovement pm)
    {
        float axis = Input.GetAxis("Move Vertical_p" + i);
        // Only input above 0.4 is passed to MoveDown; smaller or negative values are ignored.
        if (axis > 0.4)
        {
            pm.MoveDown(axis);
        }
    }
    private void ManageAim(int i, PlayerMovement pm)
    {
        float horizontalAim = Input.GetAxis("Aim Horizontal_p" + i);
        // The vertical aim axis is negated before it is passed to Aim.
        float verticalAim = -Input.GetAxis("Aim Vertical_p" + i);
        pm.Aim(horizontalAim, verticalAim);
    }
    private void ManageBuild(int i, PlayerMovement pm)
    {
        float axis = Input.GetAxis("Build_p" + i);
        // Turns the analog axis into one action per press: the first frame above 0 builds and sets
        // the latch, later frames do nothing, and only an exact 0 releases it. For example, 0.3
        // builds, 0.9 does nothing, and 0 resets.
        if (axis > 0 && !_hasBuiltWall[i - 1])
        {
            _hasBuiltWall[i - 1] = true;
            pm.Build();
        }
        else if (axis == 0)
        {
            _hasBuiltWall[i - 1] = false;
        }
    }
    private void ManageRepairOrDestroy(int i, PlayerMovement pm)
    {
        float axis = Input.GetAxis("Repair or destroy_p" + i);
        // Uses the same once-per-press latch as ManageBuild, with _hasInterractedWithWall.
        if (axis > 0 && !_hasInterractedWithWall[i - 1])
        {
            _hasInterractedWithWall[i - 1] = true;
            pm.RepairOrDestroy();
        }
        else if (axis == 0)
        {
            _hasInterractedWithWall[i - 1] = false;
        }
    }

    private void InitEnergyUsers() 
    {
        // Rebuilt each round because the players are new objects.
        energyUsers = new List<EnergyUser>();
        foreach (GameObject player in _playerList) 
        {
            energyUsers.Add(player.GetComponent<EnergyUser>());
        }
        energyP1 = GOenergyP1.GetComponent<TextMeshProUGUI>();
        energyP2 = GOenergyP2.GetComponent<TextMeshProUGUI>();
    }
    private void UpdateUIEnergy() 
    {
        // Labels show players 1 and 2 by list index; the count check skips frames before any round
        // has started.
        if (energyUsers.Count > 0 && energyP1 != null)
        {
            energyP1.text = "P1 : " + energyUsers[0].Energy;
            energyP2.text = "P2 : " + energyUsers[1].Energy;
        }
    }
}
