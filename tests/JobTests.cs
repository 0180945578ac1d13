/*
 * Drives the game as a player would, through Player.Run commands, and checks the console lines and
 * the look report they return. GameTest resets the static state that outlives a Player (the
 * tutorial flag, the random seed, and LevelEnding's level and survivor counts), then builds a new
 * Player, so a test begins at the intro's first slide. Level clicks through the intro and pins the
 * two sectarians at the board's sides. Put then moves a unit by hand, updating the controller's
 * grid and the transform together. Because that state is static, the tests do not run in parallel.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the game, driven by the start's commands.</summary>
public class GameTest
{
	protected Player player;

	public GameTest()
	{
		// The flag is private and static, so it outlives a Player. Clearing it lets each test see
		// the tutorial hints.
		typeof(GameController).GetField("tutorialDone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// A fixed seed keeps the game's random choices the same from run to run.
		Random.InitState(1);
		// Level 0 with no survivors, which, as Job01 shows, leads into the intro.
		Results(0, new int[6]);
	}

	/// <summary>Starts the game as a level with the given id left it, with these survivors by type.</summary>
	protected void Results(int level, int[] survivors)
	{
		LevelEnding.CurrentLevelID = level;
		LevelEnding.numSurvivingCharacters = survivors;
		LevelEnding.prevSurvivingCharacters = new[] { 0, 1, 1, 1, 1, 1 };
		player = new Player();
		// Discards the start-up output, so the first Run returns only what its commands add.
		player.Output();
	}

	protected string Run(params string[] commands) => string.Concat(commands.Select(player.Run));

	/// <summary>
	/// Clicks at (0, 0). On the intro each click advances a slide, as Job01 counts.
	/// </summary>
	protected string Clicks(int count) => Run(Enumerable.Repeat("click 0 0", count).ToArray());

	/// <summary>Level 1 through the intro, with its two sectarians put at the board's sides.</summary>
	protected SectarianController[] Level()
	{
		// 15 clicks take P0 to P15, and the 16th loads level 1.
		Clicks(16);
		return Sides();
	}

	protected static SectarianController[] Sides()
	{
		// Expects the two sectarians of level 1. Their start cells are replaced, so tests do not
		// depend on where they began.
		SectarianController[] sectarians = Object.FindObjectsOfType<SectarianController>();
		Put(sectarians[0], -4, 0);
		Put(sectarians[1], 4, 0);
		return sectarians;
	}

	protected static GameController Controller => Object.FindObjectOfType<GameController>();

	protected static T Unit<T>() => Object.FindObjectOfType<T>();

	protected static void Put(MonoBehaviour unit, int x, int y)
	{
		var cell = new Point(x, y);
		if (unit is SectarianController s)
		{
			// The old cell is cleared before the new one is set. In the other order, a unit put on
			// its own cell would be wiped from the grid.
			Controller.setEnemy(s.coordinates, null);
			s.coordinates = cell;
			Controller.setEnemy(cell, s);
		}
		else
		{
			var m = (NasaMemberController)unit;
			Controller.setNasaMember(m.coordinates, null);
			m.coordinates = cell;
			Controller.setNasaMember(cell, m);
		}
		// The transform moves too, so Look's cell and the grid agree.
		unit.transform.position = GameController.SpacePoint(cell);
	}
}

/// <summary>One test a job of ../shared/jobs.md.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void Job01_IntroShowsTheSlidesThenLoadsLevelOne()
	{
		Assert.Contains("shown: P0\n", Run("look"));
		Clicks(15);
		Assert.Contains("shown: P15\n", Run("look"));
		Assert.Contains("[scene 1]", Clicks(1));
		Assert.Equal(1, LevelEnding.CurrentLevelID);
	}

	[Fact]
	public void Job02_LevelStartSetsTheBoard()
	{
		string start = Clicks(16);
		Assert.Contains("You have to take as many of your characters to the other side as you can", start);
		Assert.Contains("Click on a character to select it", start);
		Assert.Contains("END OF ROUND 1\n", start);
		// Level start makes 77 copies of the grid marker.
		Assert.Equal(77, Object.FindObjectsOfType<Renderer>().Count(r => r.gameObject.name == "GridMarker(Clone)"));
		string look = Run("look");
		foreach (string member in new[] { "[Buddhist] at (-2, 4)", "[Doctor] at (-1, 3)", "[Hunter] at (-1, 4)", "[Psychiatrist] at (0, 3)", "[Warrior] at (-2, 3)" })
			Assert.Contains(member, look);
		Assert.Equal(5, Object.FindObjectsOfType<NasaMemberController>().Length);
		SectarianController[] sectarians = Object.FindObjectsOfType<SectarianController>();
		Assert.Equal(2, sectarians.Length);
		// Each sectarian starts next to a cell outside the board.
		Assert.All(sectarians, s => Assert.Contains(GameController.Neighbors(s.coordinates), n => !GameController.inRange(n)));
	}

	[Fact]
	public void Job03_HoverHighlightsShowsTheTooltipAndSetsTheCursor()
	{
		SectarianController[] s = Level();
		string look = Run("hover -1 3", "look");
		Assert.Contains("highlighted (-1, 3)\n", look);
		Assert.Contains("tooltip: [Doctor] | Health: 100/100 | Steps left in round: 3/3 | Power: 30 | Heals friendly characters on adjacent grid points\n", look);
		Assert.Contains("cursor: texture3\n", look);
		look = Run("hover 0 0", "look");
		Assert.Single(Regex.Matches(look, "highlighted"));
		Assert.DoesNotContain("tooltip", look);
		Assert.Contains("cursor: texture0\n", look);
		Put(s[0], -1, 2);
		Assert.Contains("cursor: texture1\n", Run("click -1 3", "hover 0 2", "look"));
		look = Run("hover -1 2", "look");
		Assert.Contains("tooltip: Sectarian |  " + s[0] + " |  Health: 100/100 |  Power: 30\n", look);
		Assert.Contains("cursor: texture2\n", look);
	}

	[Fact]
	public void Job04_SelectOpensThePanelAndStayClosesIt()
	{
		Level();
		Assert.Contains("[Doctor] selected", Run("click -1 3"));
		string look = Run("look");
		Assert.Contains("shown: command panel, act, move, attack, stay, next\n", look);
		Assert.Contains("act button: DoctorAct\n", look);
		Assert.Equal("ActiveCylinder", Unit<Doctor>().GetComponentInChildren<Renderer>().material.name);
		Assert.Contains("shown: next\n", Run("stay", "click -1 2", "look"));
		Assert.Contains("[Doctor] at (-1, 3)", Run("look"));
		Assert.Contains("[Doctor] at (-1, 2)", Run("click -1 3", "move", "click -1 2", "look"));
	}

	[Fact]
	public void Job05_MoveSpendsStepsHurtsOnTrapsAndReachesTheTarget()
	{
		Level();
		// One click on an adjacent cell moves one step: 3 steps left become 2.
		Assert.Contains("[Doctor] at (-1, 2), health 100/100, steps 2/3", Run("click -1 3", "click -1 2", "look"));
		Controller.setTrap(new Point(-1, 1), new Trap(false, 50));
		// A hidden trap of 50 takes the Doctor from 100 to 50 health and leaves it busy, so the
		// panel closes.
		Assert.Contains("[Doctor] stepped on a trap\n[Doctor] was wounded, current health: 50\n", Run("click -1 1"));
		Assert.Contains("[Doctor] at (-1, 0), health 50/100, busy", Run("click -1 0", "look"));
		Assert.Contains("shown: next\n", Run("look"));
		Put(Unit<Warrior>(), 1, -3);
		// Stepping from (1, -3) to (1, -4) reaches the target. The count at index 5, the Warrior's
		// place in Types, becomes 1, and the Warrior leaves the board.
		Assert.Contains("[Warrior] reached target", Run("click 1 -3", "click 1 -4"));
		Assert.Equal(1, LevelEnding.numSurvivingCharacters[5]);
		Assert.DoesNotContain("[Warrior]", Run("look"));
	}

	[Fact]
	public void Job06_AttackWoundsThenKills()
	{
		SectarianController[] s = Level();
		Put(s[0], -3, 3);
		// One attack at power 30: 100 - 30 = 70.
		Assert.Contains("You wounded " + s[0] + ", current health: 70", Run("click -2 3", "click -3 3"));
		Assert.Equal(4.2, s[0].GetComponentInChildren<HealthBarScript>().transform.localScale.x, 3);
		Run("click -3 3", "click -3 3", "next");
		Assert.Contains("You killed " + s[0], Run("click -2 3", "click -3 3"));
		Assert.Null(Controller.enemy(new Point(-3, 3)));
		Assert.DoesNotContain("sectarian " + s[0], Run("look"));
	}

	[Fact]
	public void Job07_BuddhistRevealsHiddenTrapsNextRound()
	{
		Level();
		Controller.setTrap(new Point(1, 0), new Trap(false, 50));
		Assert.Contains("Buddhist started meditating", Run("click -2 4", "act"));
		Match found = Regex.Match(Run("next"), @"The buddhist found (\d+) traps!");
		string look = Run("look");
		Assert.Contains("trap at (1, 0)\n", look);
		// The reported number equals the traps listed, which include the hidden one placed at (1,
		// 0).
		Assert.Equal(int.Parse(found.Groups[1].Value), Regex.Matches(look, "trap at").Count);
	}

	[Fact]
	public void Job08_DoctorHealsTheSixCellsAroundUpToFullHealth()
	{
		Level();
		Unit<Warrior>().hP = 50;
		Unit<Hunter>().hP = 95;
		// The Warrior goes from 50 to 70; the Hunter's 95 stops at the cap of 100.
		Assert.Contains("Doctor healed 4 companions.", Run("click -1 3", "act"));
		Assert.Equal(70, Unit<Warrior>().hP);
		Assert.Equal(100, Unit<Hunter>().hP);
	}

	[Fact]
	public void Job09_HunterLaysATrap()
	{
		Level();
		Assert.Contains("Hunter placed a trap.", Run("click -1 4", "act"));
		string look = Run("look");
		Assert.Contains("trap at (-1, 4)\n", look);
		Assert.Contains("[Hunter] at (-1, 4), health 100/100, busy", look);
		Assert.True(Controller.trap(new Point(-1, 4)).friendly);
	}

	[Fact]
	public void Job10_PsychiatristConvertsOverTwoRounds()
	{
		SectarianController[] s = Level();
		Put(s[0], 0, 2);
		Assert.Contains("[Psychiatrist] converting " + s[0], Run("click 0 3", "act"));
		s[1].DamageTaken(s[1].health);
		Run("next");
		Assert.True(s[0].alive);
		string said = Run("next");
		Assert.Contains("[Psychiatrist] finished converting " + s[0] + "\n", said);
		Assert.Contains("You killed " + s[0] + "\n", said);
		Assert.Null(Controller.enemy(new Point(0, 2)));
		// The converted cell now holds a plain member, type 0, the first of Types.
		Assert.Equal(0, Controller.nasaMember(new Point(0, 2)).TypeID());
	}

	[Fact]
	public void Job11_WarriorHealsItselfUpToFullHealth()
	{
		Level();
		Unit<Warrior>().hP = 95;
		Assert.Contains("Warrior placed sticking plasters on himself.", Run("click -2 3", "act"));
		Assert.Equal(100, Unit<Warrior>().hP);
		Assert.Contains("tooltip: [Warrior] | Health: 100/100 | busy |", Run("hover -2 3", "look"));
	}

	[Fact]
	public void Job12_NextRoundMovesTheSectariansAndRefillsSteps()
	{
		SectarianController[] s = Level();
		// Put next to the Warrior at (-2, 3), so its move at the end of the round wounds it.
		Put(s[1], -3, 3);
		Run("click -1 3", "click -1 2");
		string said = Run("next");
		Assert.Contains("[Warrior] was wounded", said);
		Assert.Contains("END OF ROUND 2\n", said);
		Assert.Contains("[Doctor] at (-1, 2), health 100/100, steps 3/3", Run("look"));
		Assert.NotEqual(new Point(-4, 0), s[0].coordinates);
		Run("click -2 4", "act", "click -1 2", "act", "click -1 4", "act", "click -2 3", "act");
		// After the four acts, the Psychiatrist spends its three steps, and the round ends without
		// next.
		Assert.Contains("END OF ROUND 3\n", Run("click 0 3", "click 0 4", "click 0 3", "click 0 4"));
	}

	[Fact]
	public void Job13_SurvivalLevelCountsTheSurvivorsAfterTwentyRounds()
	{
		Results(2, new[] { 0, 1, 1, 1, 1, 1 });
		Assert.Contains("You have to survive with as many characters as you can for 20 rounds", Run("nextlevel"));
		// Jumps to round 18, so two next commands reach the end of the 20 rounds.
		Controller.whichRound = 18;
		Sides();
		Assert.Contains("END OF ROUND 19", Run("next"));
		Assert.Contains("[scene 0]", Run("next"));
		// All five survive, so the counts equal the survivors carried in.
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 1 }, LevelEnding.numSurvivingCharacters);
	}

	[Fact]
	public void Job14_LastLevelHoldsDifficultyFour()
	{
		Results(3, new[] { 0, 1, 1, 1, 1, 1 });
		Assert.Contains("Survive as long as you can", Run("nextlevel"));
		foreach (SectarianController s in Object.FindObjectsOfType<SectarianController>()) s.DamageTaken(s.health);
		Assert.Equal(4, Controller.difficulty);
		Run(Enumerable.Repeat("next", 8).ToArray());
		Assert.Contains("scene 4\n", Run("look"));
		Assert.InRange(Object.FindObjectsOfType<SectarianController>().Length, 3, 4);
	}

	[Fact]
	public void Job15_ResultsShowTheSurvivorsAndCarryThemOn()
	{
		Level();
		string said = "";
		// The array is taken before the loop, so members that reach the target are still visited;
		// the last one to leave ends the level.
		foreach (NasaMemberController m in Object.FindObjectsOfType<NasaMemberController>())
		{
			Put(m, 1, -3);
			said = Run("click 1 -3", "click 1 -4");
		}
		Assert.Contains("[scene 0]", said);
		string look = Run("look");
		Assert.Contains("survivors: Buddhist, Doctor, Hunter, Psychiatrist, Warrior\nlost: \n", look);
		Assert.Contains("shown: nextlevel, retry\n", look);
		Assert.Contains("[scene 2]", Run("nextlevel"));
		Assert.Equal(5, Object.FindObjectsOfType<NasaMemberController>().Length);
	}

	[Fact]
	public void Job16_FlyLoadsTheEnd()
	{
		// Only the Doctor's count, at index 2, is set; with that, the results show the fly panel.
		Results(3, new[] { 0, 0, 1, 0, 0, 0 });
		Assert.Contains("shown: fly panel, fly, nextlevel, retry\n", Run("look"));
		Assert.Contains("[scene 6]", Run("fly"));
		Assert.EndsWith("THE END\n", Run("look"));
	}

	[Fact]
	public void Job17_PonyPrintsItsLinesInTurn()
	{
		Level();
		Assert.Contains("troll is not shown", Run("troll"));
		// pony shows the troll button, and each troll press adds the next line.
		Assert.Equal("The artist of this game is a genius! \nAnd he had only 3 days!! \n", Run("pony", "troll", "troll"));
		Assert.EndsWith("Bye\n", Run(Enumerable.Repeat("troll", 51).ToArray()));
		// After the last line, Bye, the next press starts again with the first.
		Assert.Equal("The artist of this game is a genius! \n", Run("troll"));
	}

	[Fact]
	public void Job18_TutorialHintsOnceThenIsDone()
	{
		SectarianController[] s = Level();
		Put(s[0], -3, 3);
		string said = Run("click -1 3");
		Assert.Contains("Click on an adjacent grid point to move to it", said);
		Assert.Contains("heal all friendly characters", said);
		said = Run("click -2 3");
		Assert.DoesNotContain("move to it", said);
		Assert.Contains("Click on a sectarian on an adjacent grid point to attack it", said);
		Assert.Contains("The warrior is your strongest character", said);
		Run("click -2 4", "click -1 4", "click 0 3");
		Assert.Contains("At the end of your round, the enemies move", Run("next"));
		Run("click -1 4");
		// Results rebuilds the Player without resetting tutorialDone, so the retried level gives
		// no first hint.
		Results(1, new int[6]);
		Assert.DoesNotContain("Click on a character to select it", Run("retry"));
	}
}
