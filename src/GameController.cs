/*
 * Runs a turn-based board on a hexagonal grid: it maps axial grid points to world positions, keeps
 * per-cell tables of markers, crew members, enemies and traps, and drives the rounds. Start builds
 * the tables, snaps each crew member to its nearest grid point, drops members beyond the previous
 * level's survivor counts and opens the first round. Update turns mouse hovers and clicks into
 * selection, moves and level exits, and calls NextRound once no idle members remain. NextRound
 * spawns and advances enemies, then asks each member whether it is idle for the new round.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;


public class GameController : MonoBehaviour
{
    const string X_AXIS = "Horizontal";
    const string Z_AXIS = "Vertical";

    const string LEFT_MOUSE_BUTTON = "Fire1";
    const string RIGHT_MOUSE_BUTTON = "Fire2";


    public Material PassiveDotMaterial;
    public Material ActiveDotMaterial;

    public GameObject canvas;
    public GameObject Sectarian;
    public GameObject GridMarker;

    private int clickableMask;
    private Point actDot = new Point(0, 0);



    /// <summary>
    /// These per-cell tables are indexed [x + 50][y + 50], so grid points with x and y from -50 to
    /// 50 fit; only points inside Field get a marker in _grid.
    /// </summary>
    private GameObject[][] _grid;
    private NasaMemberController[][] _nasaMembers;
    private SectarianController[][] _enemies;
    private Trap[][] _traps;
    static public float gridSize = 12;
    /// <summary>
    /// Bounds of the playable area in plain (x, z) world coordinates; a grid point is on the board
    /// when its plain point lies inside this rectangle.
    /// </summary>
    static public Rect Field = new Rect(-50, -50, 100, 100);

    public NasaMemberController[] nasas;
    /// <summary>
    /// Counts the members still able to act this round; when it reaches zero, the round ends.
    /// </summary>
    public int idleNasasCount;
    public bool initDone;

    /// <summary>
    /// Tutorial flags: index 0 is the move hint, 6 the attack hint and 7 the enemy-turn hint, and
    /// the other indices are set by member TypeID.
    /// </summary>
    private bool[] charDone = new bool[8];
    private Tooltip tooltip;
    public int whichRound;
    private Pony pony;

    private NasaMemberController actNasaMember;
    private bool isSelectingNasaMemberTarget;
    private float camRayLength = 2000f;

    private bool mouseDown;
    public Vector2 TargetPlainPoint = new Vector2(-5, -47);
    /// <summary>
    /// This is a squared distance, so 100 means a member wins on reaching a grid point within 10
    /// units of TargetPlainPoint.
    /// </summary>
    public float TargetThresholdSqr = 100f;
    public int difficulty = 1;


    //TUTOSS
    private int tutorialMessagesShown;
    /// <summary>
    /// Static, so once all tutorial messages have been shown they stay off for later levels in the
    /// same session.
    /// </summary>
    static private bool tutorialDone = false;
    private bool firstRound;

    static public Vector2 PlainPoint(Point gridPoint)
    {
        // Axial coordinates: each step in y shifts half a cell in x and sqrt(3)/2 of a cell in
        // depth. For example, (1, 2) with gridSize 12 gives (24, 20.78).
        return new Vector2(gridSize * (gridPoint.x + gridPoint.y / 2f), gridSize * (gridPoint.y * Mathf.Sqrt(3) / 2f));
    }

    static public Vector3 SpacePoint(Point gridPoint)
    {
        return new Vector3(gridSize * (gridPoint.x + gridPoint.y / 2f), 0, gridSize * (gridPoint.y * Mathf.Sqrt(3) / 2f));
    }

    static public bool inRange(Point gridPoint)
    {
        // With gridSize 12, the depth limit keeps y between -4 and 4 and x within a few cells of
        // zero, so table indices stay far inside 0 to 100.
        return Field.Contains(PlainPoint(gridPoint));
    }

    static public Point[] Neighbors(Point point)
    {
        // These are the same six offsets that isNeighboring accepts, so a point is never its own
        // neighbour.
        Point[] neighbors = new Point[6];

        neighbors[0] = new Point(point.x - 1, point.y);
        neighbors[1] = new Point(point.x, point.y - 1);
        neighbors[2] = new Point(point.x + 1, point.y - 1);
        neighbors[3] = new Point(point.x + 1, point.y);
        neighbors[4] = new Point(point.x, point.y + 1);
        neighbors[5] = new Point(point.x - 1, point.y + 1);

        return neighbors;
    }

    static public Point closestGridPoint(Vector2 plainPoint)
    {
        // A greedy walk from the origin: move to the first neighbour strictly closer to the target
        // and stop when none is. The distance falls at every step, so the loop ends; for plain
        // point (25, 0) the walk ends at (2, 0), whose plain point (24, 0) is 1 away.
        Point closest = new Point(0, 0);

        while (true)
        {
            Point[] neighbors = Neighbors(closest);
            bool end = false;
            for (int i = 0; i < 6; i++)
            {
                Vector2 dif = PlainPoint(neighbors[i]) - plainPoint;
                if (dif.sqrMagnitude < (PlainPoint(closest) - plainPoint).sqrMagnitude)
                {
                    closest = neighbors[i];
                    end = true;
                    break;
                }
            }
            if (!end) return closest;
        }
    }

    static public bool isNeighboring(Point a, Point b)
    {
        // Accepts exactly the six offsets that Neighbors produces, grouped by the difference in x.
        if (a.x == b.x - 1) return (a.y == b.y || a.y == b.y + 1);
        if (a.x == b.x) return (a.y == b.y - 1 || a.y == b.y + 1);
        if (a.x == b.x + 1) return (a.y == b.y - 1 || a.y == b.y);
        return false;
    }


    // ---- GRID ----
    public GameObject grid(Point gridPoint)
    {
        // There is no bounds check: a point beyond -50 to 50 on either axis throws
        // IndexOutOfRangeException, and an off-board point inside the table returns null.
        return _grid[gridPoint.x + 50][gridPoint.y + 50];
    }
    public void setGrid(Point gridPoint, GameObject newObj)
    {
        _grid[gridPoint.x + 50][gridPoint.y + 50] = newObj;
    }
    //----

    // ---- NASA ----
    public NasaMemberController nasaMember(Point gridPoint)
    {
        return _nasaMembers[gridPoint.x + 50][gridPoint.y + 50];
    }
    public void setNasaMember(Point gridPoint, NasaMemberController newNasaMember)
    {
        _nasaMembers[gridPoint.x + 50][gridPoint.y + 50] = newNasaMember;
    }
    // ----

    // ---- ENEMY ----
    public SectarianController enemy(Point gridPoint)
    {
        return _enemies[gridPoint.x + 50][gridPoint.y + 50];
    }
    public void setEnemy(Point gridPoint, SectarianController newEnemy)
    {
        _enemies[gridPoint.x + 50][gridPoint.y + 50] = newEnemy;
    }
    // ----

    // ---- TRAP ----
    public Trap trap(Point gridPoint)
    {
        return _traps[gridPoint.x + 50][gridPoint.y + 50];
    }
    public void setTrap(Point gridPoint, Trap newTrap)
    {
        Debug.Log("New Trap Adding");
        Debug.Log(newTrap);
        _traps[gridPoint.x + 50][gridPoint.y + 50] = newTrap;
    }
    // ----



    void Start()
    {
        // The pony starts hidden, and the Pony button in Update reveals it.
        pony = GetComponentInChildren<Pony>();
        pony.gameObject.SetActive(false);

        whichRound = 0;

        clickableMask = LayerMask.GetMask("Clickable");

        _grid = new GameObject[101][];
        _nasaMembers = new NasaMemberController[101][];
        _enemies = new SectarianController[101][];
        _traps = new Trap[101][];

        // Every row is allocated, but only on-board points get a grid marker parented to this
        // object.
        for (int i = -50; i <= 50; i++)
        {
            _grid[i + 50] = new GameObject[101];
            _nasaMembers[i + 50] = new NasaMemberController[101];
            _enemies[i + 50] = new SectarianController[101];
            _traps[i + 50] = new Trap[101];
            for (int j = -50; j <= 50; j++)
            {
                if (inRange(new Point(i, j)))
                {
                    GameObject markerClone = (GameObject)Instantiate(GridMarker, SpacePoint(new Point(i, j)), Quaternion.identity);
                    markerClone.transform.parent = transform;

                    _grid[i + 50][j + 50] = markerClone;
                }
            }
        }

        nasas = GetComponentsInChildren<NasaMemberController>();
        // Members placed freely in the scene are snapped to their nearest grid point and
        // registered in the member table.
        foreach (NasaMemberController nasa in nasas)
        {
            nasa.coordinates = closestGridPoint(new Vector2(nasa.transform.position.x, nasa.transform.position.z));
            setNasaMember(nasa.coordinates, nasa);
            nasa.transform.position = SpacePoint(nasa.coordinates);
        }
        firstRound = true;

        CursorTextureChanger.changeTexture(CursorTextureChanger.SELECT_MOUSE);

        tooltip = GetComponentInChildren<Tooltip>();
        tooltip.initTooltip();

        // The post-decrement keeps the first N members of each type, where N is the count carried
        // in. With one Doctor allowed, the first Doctor drops the count to 0 and the second is
        // removed.
        int[] survivedCharacters = new int[6];
        for (int i = 0; i < 6; i++)
            survivedCharacters[i] = LevelEnding.prevSurvivingCharacters[i];
        foreach (NasaMemberController nasa in nasas)
            if (survivedCharacters[nasa.TypeID()]-- <= 0)
                nasa.RemoveFromScene();


        // NextRound must run after nasas is filled, since it counts idle members; initDone is
        // raised only afterwards.
        NextRound();
        initDone = true;
        switch (LevelEnding.CurrentLevelID)
        {
            case 1:
            case 2:
                ConsoleScript.a.AddLine("You have to take as many of your characters to the other side as you can");
                break;
            case 4:
                ConsoleScript.a.AddLine("Survive as long as you can");
                break;
            case 3:
            {
                ConsoleScript.a.AddLine("You have to survive with as many characters as you can for 20 rounds");
                break;
            }
        }
        if (!tutorialDone)
        {
            ConsoleScript.a.AddLine("The game is divided into rounds. Click the Next Round button in the lower-right corner to end this round.");
            ConsoleScript.a.AddLine("Click on a character to select it");
        }

    }

    void Update()
    {

        if (Input.GetButtonDown("Pony")) pony.gameObject.SetActive(true);

        // MAIN PLAYER CONTROLS
        {

            Vector2 mousepos = Input.mousePosition;

            Ray camRay = GetComponentInChildren<Camera>().ScreenPointToRay(mousepos);

            RaycastHit floorHit;
            Vector2 clickPos = new Vector2();
            // Only colliders on the Clickable layer are hit, so pointing anywhere else leaves the
            // highlight and the cursor unchanged.
            if (Physics.Raycast(camRay, out floorHit, camRayLength, clickableMask))
            {
                clickPos.x = floorHit.point.x;
                clickPos.y = floorHit.point.z;
                if (inRange(actDot))
                {

                    // Resets the previous highlight before choosing the new one; actDot starts at
                    // the origin.
                    grid(actDot).GetComponent<Renderer>().material = PassiveDotMaterial;
                }

                if (inRange(closestGridPoint(clickPos)))
                {
                    actDot = closestGridPoint(clickPos);
                    _grid[actDot.x + 50][actDot.y + 50].GetComponent<Renderer>().material = ActiveDotMaterial;
                    if (nasaMember(actDot))
                    {
                        tooltip.activate(nasaMember(actDot));
                    }
                    else if (enemy(actDot))
                    {
                        tooltip.activate(enemy(actDot));
                    }
                    else
                    {
                        tooltip.activate(null);

                    }
                    // Cursor priority: a crew member first, then an enemy next to the selected
                    // member, then an empty neighbour, else the default.
                    if (nasaMember(actDot))
                    {
                        CursorTextureChanger.changeTexture(CursorTextureChanger.BUTTON_CLICKING_MOUSE);
                    }
                    else if (actNasaMember && isNeighboring(actNasaMember.coordinates, actDot))
                    {
                        if (enemy(actDot))
                        {
                            CursorTextureChanger.changeTexture(CursorTextureChanger.ATTACKING_CURSOR);
                        }
                        else
                        {
                            CursorTextureChanger.changeTexture(CursorTextureChanger.MOVING_CURSOR);
                        }
                    }
                    else
                    {
                        CursorTextureChanger.changeTexture(CursorTextureChanger.SELECT_MOUSE);
                    }
                    if (Input.GetButton(LEFT_MOUSE_BUTTON))
                    {
                        // mouseDown turns a held button into one action per press; it clears when
                        // the button is up over the board.
                        if (!mouseDown)
                        {
                            mouseDown = true;
                            if (nasaMember(actDot))
                            {
                                // A dead member is dropped from its cell on click, so the click
                                // falls through to the move check below.
                                if (!nasaMember(actDot).alive)
                                {
                                    setNasaMember(actDot, null);
                                }
                            }

                            if (nasaMember(actDot))
                            {
                                if (actNasaMember)
                                {
                                    actNasaMember.Deselect();
                                    canvas.SetActive(false);
                                }
                                actNasaMember = nasaMember(actDot);
                                // If Select refuses, the selection is cleared. The act button
                                // shows only while the member still has all its steps and has an
                                // image.
                                if (actNasaMember.Select())
                                {
                                    isSelectingNasaMemberTarget = true;
                                    if (actNasaMember.steps == actNasaMember.maxSteps && actNasaMember.actButtonImage)
                                    {
                                        canvas.SetActive(true);
                                        canvas.GetComponentInChildren<Image>().sprite = actNasaMember.actButtonImage;
                                    }
                                }
                                else
                                {
                                    actNasaMember = null;
                                    isSelectingNasaMemberTarget = false;
                                }
                            }
                            else if (actNasaMember && isSelectingNasaMemberTarget && actNasaMember.steps != 0 && isNeighboring(actDot, actNasaMember.coordinates))
                            {
                                // Moving needs steps left and an adjacent target. The canvas is
                                // hidden because acting requires untouched steps.
                                actNasaMember.move(actDot);
                                canvas.SetActive(false);
                                // A member within the threshold of the target counts as a survivor
                                // for the level and is removed from the scene.
                                if ((PlainPoint(actNasaMember.coordinates) - TargetPlainPoint).sqrMagnitude <= TargetThresholdSqr)
                                {
                                    Debug.Log("VICTORY");
                                    ConsoleScript.a.AddLine(actNasaMember.ToString() + " reached target");
                                    LevelEnding.numSurvivingCharacters[actNasaMember.TypeID()]++;
                                    actNasaMember.RemoveFromScene();
                                }
                                // Running out of steps ends this member's turn and lowers
                                // idleNasasCount; at zero, the end of Update starts the next
                                // round.
                                if (actNasaMember.steps == 0)
                                {
                                    actNasaMember.Deselect();
                                    actNasaMember = null;
                                    isSelectingNasaMemberTarget = false;
                                    idleNasasCount--;
                                }
                            }
                        }
                    }
                    else
                    {
                        mouseDown = false;
                    }
                }
            }
        }

        {

            // Hints appear while a member is selected, and each flag fires once. The count skips
            // the move hint and counts only first-time hints, so the tutorial is marked done when
            // it reaches 7.
            if (!tutorialDone && actNasaMember)
            {
                if (!charDone[0])
                {
                    charDone[0] = true;
                    ConsoleScript.a.AddLine("Click on an adjacent grid point to move to it");
                }
                if (!charDone[6])
                {
                    Point[] n = Neighbors(actNasaMember.coordinates);
                    bool enemyAdjacent = false;
                    for (int i = 0; i < 6; i++)
                    {
                        if (enemy(n[i]))
                        {
                            enemyAdjacent = true;
                            break;
                        }
                    }
                    if (enemyAdjacent)
                    {
                        tutorialMessagesShown++;
                        charDone[6] = true;
                        ConsoleScript.a.AddLine("Click on a sectarian on an adjacent grid point to attack it");
                    }
                }
                if (!charDone[actNasaMember.TypeID()])
                {
                    tutorialMessagesShown++;
                    charDone[actNasaMember.TypeID()] = true;
                    actNasaMember.PrintTutorialText();
                }
                Debug.Log("TUT");
                Debug.Log(tutorialMessagesShown);
                if (tutorialMessagesShown == 7) tutorialDone = true;
            }


            // This is checked every frame. NextRound recounts idle members, and with no members
            // left it loads scene 0.
            if (idleNasasCount == 0) NextRound();
        }
    }

    public void MoveButtonClicked()
    {
        if (actNasaMember)
        {
            isSelectingNasaMemberTarget = true;
        }
    }

    public void AttackButtonClicked()
    {
        if (actNasaMember)
        {
            isSelectingNasaMemberTarget = true;
        }
    }
    public void ActButtonclicked()
    {
        // Acting is allowed only before the member has moved this round.
        if (actNasaMember && actNasaMember.steps == actNasaMember.maxSteps)
        {
            actNasaMember.act();
            // A busy result ends the member's turn; a zero busy, as after a refused Hunter trap,
            // keeps the member selected.
            if (actNasaMember.busy > 0)
            {
                actNasaMember.steps = 0;
                actNasaMember.Deselect();
                actNasaMember = null;
                canvas.SetActive(false);
                isSelectingNasaMemberTarget = false;
                idleNasasCount--;
            }
        }

    }
    public void StayButtonClicked()
    {
        // Expects a selected member; it ends the selection without lowering idleNasasCount.
        isSelectingNasaMemberTarget = false;
        actNasaMember.Deselect();
        actNasaMember = null;
        canvas.SetActive(false);
    }

    private void newEnemy()
    {
        Point p;
        // The edge list is built on first use: it holds each on-board point with at least one
        // off-board neighbour, in a buffer sized for all 101 × 101 points.
        if (_edgesDB == 0)
        {
            _edges = new Point[10101];
            p = new Point(-50, -50);
            while (p.x <= 50)
            {
                p.y = -50;
                while (p.y <= 50)
                {
                    if (inRange(p))
                    {
                        Point[] n = Neighbors(p);
                        for (int q = 0; q < 6; q++)
                        {
                            if (!inRange(n[q])) {
                                _edges[_edgesDB++] = p; 
                                break;
                            }
                        }
                    }
                    ++p.y;
                }
                ++p.x;
            }
        }

        int i = 0;
        // Retries a random edge point up to 100 times while it is occupied; after that, the last
        // pick is used as is.
        do
        {
            p = _edges[Random.Range(0, _edgesDB)];
        } while (++i < 100 && (enemy(p) || nasaMember(p)));
        SectarianController enm = ((GameObject)Instantiate(Sectarian, SpacePoint(p), Quaternion.identity)).GetComponent<SectarianController>();
        enm.transform.parent = transform;
        setEnemy(p, enm);
    }

    /// <summary>
    /// _edgesDB counts the filled entries of _edges and doubles as the flag that the list is built.
    /// </summary>
    private Point[] _edges;
    private int _edgesDB = 0;
    private int roundsSinceSpawn;
    public virtual void NextRound()
    {
        //DESELECT ALL
        if (actNasaMember)
        {
            actNasaMember.Deselect();
            canvas.SetActive(false);
            isSelectingNasaMemberTarget = false;
            actNasaMember = null;
        }

        // The first round spawns difficulty + 1 enemies, for example 2 at difficulty 1, and
        // enemies don't move that round.
        if (firstRound)
        {
            firstRound = false;
            for (int i = 0; i < difficulty + 1; i++) newEnemy();
        }
        else
        {
            roundsSinceSpawn++;
            foreach (SectarianController enemy in GetComponentsInChildren<SectarianController>())
            {
                enemy.Round();
            }

            // Every eighth round, a coin flip adds one enemy and difficulty - 1 more always join,
            // so difficulty 4 brings 3 or 4.
            if (roundsSinceSpawn == 8)
            {
                {
                    roundsSinceSpawn = 0;
                    int newSectar = 0;
                    if (Random.value < 0.5) { newEnemy(); newSectar++; }
                    for (int i = 1; i < difficulty; i++) { newEnemy(); newSectar++; }
                    if (newSectar > 0) {
                        if(newSectar==1)
                            ConsoleScript.a.AddLine("A new varinite appeared!");
                        else
                            ConsoleScript.a.AddLine("New varinities appeared!");
                    }
                }
            }

            if (!tutorialDone && !charDone[7])
            {
                charDone[7] = true;
                tutorialMessagesShown++;
                ConsoleScript.a.AddLine("At the end of your round, the enemies move");
                ConsoleScript.a.AddLine("They have three moves in total and they may move, attack you, or set a trap");
            }
        }
        // Members are refetched from this object's children before counting, and each NewRound
        // that returns true adds one idle member.
        updateNasasList();
        int N = 0;
        idleNasasCount = 0;
        foreach (NasaMemberController nasa in nasas)
        {
            N++;
            if (nasa.NewRound()) idleNasasCount++;
        }
        if (N == 0)
        {
            Debug.Log("GAME OVER");
            // With no members left the game is over, and scene 0 loads.
            Application.LoadLevel(0);
        }
        whichRound++;
        ConsoleScript.a.AddLine("END OF ROUND " + whichRound.ToString());
    }

    public void updateNasasList()
    {
        nasas = GetComponentsInChildren<NasaMemberController>();
    }
}
