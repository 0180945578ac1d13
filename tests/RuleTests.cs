using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and refusals that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void HexGridRules()
	{
		var origin = new Point(2, -1);
		Point[] neighbors = GameController.Neighbors(origin);
		for (int dx = -2; dx <= 2; dx++)
			for (int dy = -2; dy <= 2; dy++)
			{
				var p = new Point(origin.x + dx, origin.y + dy);
				// Both argument orders are checked, so adjacency must be symmetric and must match
				// Neighbors exactly across the 5 × 5 window.
				Assert.Equal(neighbors.Contains(p), GameController.isNeighboring(p, origin));
				Assert.Equal(neighbors.Contains(p), GameController.isNeighboring(origin, p));
			}

		// The board is Field in the plane, whatever the indices.
		Assert.True(GameController.inRange(new Point(-2, -4)));
		// (-2, -4) is inside but (-3, -4) is not, so the edge follows the board's outline rather
		// than a box of indices.
		Assert.False(GameController.inRange(new Point(-3, -4)));
		Assert.True(GameController.inRange(new Point(2, 4)));
		Assert.False(GameController.inRange(new Point(3, 4)));
		Assert.False(GameController.inRange(new Point(0, 5)));

		Point[] cells = Enumerable.Range(-10, 21).SelectMany(x => Enumerable.Range(-10, 21).Select(y => new Point(x, y))).ToArray();
		for (float x = -49; x < 50; x += 7)
			for (float y = -49; y < 50; y += 7)
			{
				var point = new Vector2(x, y);
				// The sample points run from -49 to 48 in steps of 7, so 15 × 15 points. Squared
				// distances are compared instead of points, so a point equally near two cells
				// passes whichever one is returned.
				float nearest = cells.Min(c => (GameController.PlainPoint(c) - point).sqrMagnitude);
				Assert.Equal(nearest, (GameController.PlainPoint(GameController.closestGridPoint(point)) - point).sqrMagnitude);
			}
	}

	[Fact]
	public void RefusalsSpendNothing()
	{
		SectarianController[] s = Level();
		Assert.Contains("[Warrior] is busy", Run("click -2 3", "act", "click -2 3"));
		Assert.Contains("shown: next\n", Run("look"));

		Assert.Contains("[Psychiatrist] is not adjacent to any sectarian", Run("click 0 3", "act"));
		Put(s[0], 1, 3);
		Put(s[1], 1, 2);
		Assert.Contains("[Psychiatrist] is adjacent to more than one sectarian", Run("act"));
		// Full steps after the refusal show that it spent nothing.
		Assert.Contains("[Psychiatrist] at (0, 3), health 100/100, steps 3/3", Run("look"));

		Run("click -1 4", "act", "next", "click -1 4");
		Assert.Contains("You have already placed a trap here", Run("act"));
		string look = Run("look");
		Assert.Contains("[Hunter] at (-1, 4), health 100/100, steps 3/3", look);
		Assert.Contains("shown: command panel, act,", look);
	}

	[Fact]
	public void PsychiatristAbortsWhenASecondSectarianComesOrTheTargetDies()
	{
		SectarianController[] s = Level();
		// Both sit next to the Psychiatrist, but go for the Doctor and the Hunter.
		Put(s[0], 0, 2);
		Run("click 0 3", "act");
		Put(s[1], 0, 4);
		Assert.Contains("[Psychiatrist] was distracted and aborted the convertion of " + s[0], Run("next"));

		Results(0, new int[6]);
		s = Level();
		Put(s[0], 0, 2);
		Put(s[1], -4, 0);
		Assert.Contains("[Psychiatrist] converting " + s[0], Run("click 0 3", "act"));
		s[0].health = 30;
		Assert.Contains("You killed " + s[0], Run("click -1 3", "click 0 2"));
		Assert.Contains(s[0] + " died, aborting convertion", Run("next"));
	}

	[Fact]
	public void SectarianStopsOnTheFriendlyTrapItStepsOn()
	{
		SectarianController[] s = Level();
		var from = new Point(4, 0);
		// Every in-range neighbour of (4, 0) holds a friendly trap, so any single step costs s[1]
		// exactly 50 health.
		foreach (Point n in GameController.Neighbors(from).Where(GameController.inRange)) Controller.setTrap(n, new Trap(true, 50));
		Run("next");
		Assert.Equal(50, s[1].health);
		Assert.True(GameController.isNeighboring(s[1].coordinates, from));
		Assert.Null(Controller.trap(s[1].coordinates));
	}

	[Fact]
	public void ResultsScreenBranches()
	{
		Results(1, new int[6]);
		string look = Run("look");
		Assert.Contains("shown: retry\n", look);
		Assert.Contains("lost: Buddhist, Doctor, Hunter, Psychiatrist, Warrior\n", look);

		Results(4, new[] { 0, 1, 0, 0, 0, 0 });
		Assert.Contains("shown: extinction panel, nextlevel, retry\n", Run("look"));

		Results(2, new[] { 0, 0, 1, 0, 0, 0 });
		Assert.Contains("[scene 2]", Run("retry"));
		// Retry clears the survivor counts.
		Assert.Equal(new int[6], LevelEnding.numSurvivingCharacters);

		Results(1, new[] { 5, 1, 0, 0, 0, 0 });
		Run("nextlevel");
		// The first slot drops from 5 to 3, and the four spawned members equal 3 + 1.
		Assert.Equal(new[] { 3, 1, 0, 0, 0, 0 }, LevelEnding.prevSurvivingCharacters);
		Assert.Equal(4, Object.FindObjectsOfType<NasaMemberController>().Length);
	}
}
