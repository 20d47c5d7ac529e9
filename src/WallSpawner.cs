/*
 * Lets the player build, select and toggle walls. Each LateUpdate with a nonzero OrientationX/Y
 * box-casts along that direction in the "PlayerWalls" layer, points the LineRenderer that way and
 * selects the first wall hit, tinting it by averaging its color with the player's; the previous
 * selection's color is restored before any change. Selection can also be stepped through
 * WallsManager.Murs. Spawn places new walls while wallsLeft and energy last, and RepairOrDestroy
 * flips the selected wall between standing and broken in exchange for energy.
 */
using UnityEngine;

public class WallSpawner : MonoBehaviour, IWallSpawner
{
    public GameObject wallprefab;
    public int wallsLeft = 1;
    [SerializeField]
    private PlayerWall selectedWall;
    [SerializeField]
    private int indiceSelectedWall = 0;
    [SerializeField]
    private int repairWallEnergyCost;
    [SerializeField]
    private int destroyWallEnergyCost;
    [SerializeField]
    private int createWallEnergyCost;
    [SerializeField]
    private int createWallRandomModeEnergyCost;

    private int createWallCurrentEnergyCost;

    public int CreateWallEnergyCost
    {
        get { return createWallEnergyCost; }
    }

    public int CreateWallRandomModeEnergyCost
    {
        get { return createWallRandomModeEnergyCost; }
    }

    public int CreateWallCurrentEnergyCost
    {
        get { return createWallCurrentEnergyCost;}
        set { createWallCurrentEnergyCost = value; }
    }

    [SerializeField]
    private float floatHeight;
    private LineRenderer _line;
    [SerializeField]
    private EnergyUser _energy;
    private float _orientationX;
    private float _orientationY;
    public ParticleSystem wallcreation;
    /// <summary>
    /// The aiming line starts in this object's sprite color, and the creation cost starts at the
    /// normal value.
    /// </summary>
    public void Awake()
    {
        _line = GetComponentInChildren<LineRenderer>();
        _line.startColor = GetComponentInChildren<SpriteRenderer>().color;
        createWallCurrentEnergyCost = createWallEnergyCost;
    }

    public float OrientationX
    {
        get { return _orientationX; }
        set { _orientationX = value; }
    }

    public float OrientationY
    {
        get { return _orientationY; }
        set { _orientationY = value; }
    }

    private void LateUpdate()
    {
        // Line and cast are active only while an aim direction is held; a zero stick skips the
        // cast and leaves the current selection as it was.
        _line.enabled = _orientationX != 0 || _orientationY != 0;

        if (_line.enabled)
            LaunchRayCast();
    }

    private void LaunchRayCast()
    {
        var dir = new Vector2(_orientationX * 1.2f, _orientationY * 1.2f);

        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(1f, 1f), 0, dir, Mathf.Infinity, 1 << LayerMask.NameToLayer("PlayerWalls"));
        _line.transform.right = dir;

        // Losing the target restores the old wall's own color before clearing the selection.
        if (hit.collider == null)
        {
            resetSelectedWallColor();
            selectedWall = null;
            return;
        }
        // Returning when the same wall is hit again keeps its tint from being averaged with the
        // player color once more on every frame.
        if (hit.collider.GetComponent<PlayerWall>() == selectedWall)
        {
            return;
        }
        resetSelectedWallColor();
        selectedWall = hit.collider.GetComponent<PlayerWall>();
        combineSelectedWallAndPlayerColors();
    }

    /// <summary>
    /// Needs both a remaining wall and enough energy; without enough energy nothing changes, not
    /// even wallsLeft. The wall appears 2.3 units along this transform's right and 1 up, so it
    /// follows the facing, and joins WallsManager.Murs so selection cycling can reach it.
    /// </summary>
    public void Spawn() 
    {
        if (wallsLeft <= 0)
        {
            return;
        }

        if (_energy.Energy >= createWallCurrentEnergyCost)
        {
            Vector3 wallSpawnPosition = transform.position + 2.3f*transform.right + 1f*transform.up;
            GameObject wall = Instantiate(wallprefab, wallSpawnPosition, wallprefab.transform.rotation);
            WallsManager.Murs.Add(wall);
            wallsLeft--;

            wallcreation.transform.position = wallSpawnPosition;
            wallcreation.Play();

            _energy.Energy -= createWallCurrentEnergyCost;
        }
    }

    public void RepairOrDestroy()
    {
        Debug.Log("new energy before things repair : " + _energy.Energy);
        if (selectedWall == null)
        {
            return;
        }

        // Nothing happens while the wall's timer from its last change is running; after that, a
        // broken wall is repaired for repairWallEnergyCost or a standing one broken for
        // destroyWallEnergyCost, each only if energy covers it.
        if (selectedWall.TimerWall <=0)
        {
            Debug.Log("------------sdqfuisbdfuqsuifhquisfhq-----------");

            if (selectedWall.BrokenWall && _energy.Energy >= repairWallEnergyCost)
            {
                selectedWall.RepairWall();
                _energy.Energy -= repairWallEnergyCost;
                Debug.Log("new energy after repair : " + _energy.Energy);
            }
            else if (!selectedWall.BrokenWall && _energy.Energy >= destroyWallEnergyCost)
            {
                selectedWall.BreakWall();
                _energy.Energy -= destroyWallEnergyCost;
                Debug.Log("new energy after destroy : " + _energy.Energy);
            }
        }
    }

    public void SwitchWallSelectionAscending()
    {
        resetSelectedWallColor();
        if (WallsManager.Murs.Count > 0)
        {
            // Wraps around, e.g. index 2 of 3 walls goes to 0; this index is kept apart from
            // whatever wall the aim cast selected.
            indiceSelectedWall = (indiceSelectedWall + 1) % WallsManager.Murs.Count;
            selectedWall = WallsManager.Murs[indiceSelectedWall].GetComponent<PlayerWall>();
            combineSelectedWallAndPlayerColors();
        }
    }

    public void SwitchWallSelectionDescending()
    {
        resetSelectedWallColor();
        if(WallsManager.Murs.Count > 0)
        {
            indiceSelectedWall = (indiceSelectedWall - 1) % WallsManager.Murs.Count;
            // C#'s % keeps the sign, so from index 0 with 3 walls the result is -1, and adding the
            // count gives 2.
            if (indiceSelectedWall < 0)
                indiceSelectedWall += WallsManager.Murs.Count;
            selectedWall = WallsManager.Murs[indiceSelectedWall].GetComponent<PlayerWall>();

            combineSelectedWallAndPlayerColors();
        }
    }

    private void resetSelectedWallColor()
    {
        if (selectedWall == null)
        {
            return;
        }

        Color originalColor = selectedWall.IsBroken ? PlayerWall.BrokenWallColor : PlayerWall.StandingWallColor;
        selectedWall.GetComponentInChildren<SpriteRenderer>().color = originalColor;
    }

    private void combineSelectedWallAndPlayerColors()
    {
        var wallRenderer = selectedWall.GetComponentInChildren<SpriteRenderer>();
        var playerColor = GetComponentInChildren<SpriteRenderer>().color;
        wallRenderer.color = CombineColors(wallRenderer.color, playerColor);
    }

    /// <summary>
    /// Averages each channel, alpha included, e.g. blue (0,0,1,1) with white (1,1,1,1) gives
    /// (0.5,0.5,1,1).
    /// </summary>
    public static Color CombineColors(params Color[] aColors)
    {
        var mergedColor = new Color(0, 0, 0, 0);

        foreach (var color in aColors)
            mergedColor += color;

        mergedColor /= aColors.Length;

        return mergedColor;
    }
}
