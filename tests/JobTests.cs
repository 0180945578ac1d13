using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the game, driven by the start's commands on a fresh start.</summary>
public class JobTests
{
	readonly Player player;

	public JobTests()
	{
		LevelEnding.CurrentLevelID = 0;
		LevelEnding.numSurvivingCharacters = new int[6];
		LevelEnding.prevSurvivingCharacters = new[] { 0, 1, 1, 1, 1, 1 };
		typeof(GameController).GetField("tutorialDone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Random.InitState(1);
		player = new Player();
		player.Output();
	}

	string Run(params string[] commands) => string.Concat(commands.Select(player.Run));

	string Clicks(int count) => Run(Enumerable.Repeat("click 0 0", count).ToArray());

	[Fact]
	public void IntroLeadsToLevelOneWhichStarts()
	{
		Assert.Contains("shown: P0\n", Run("look"));
		Clicks(15);
		Assert.Contains("shown: P15\n", Run("look"));

		string start = Clicks(1);
		Assert.Contains("[scene 1]", start);
		Assert.Contains("You have to take as many of your characters to the other side as you can", start);
		Assert.Contains("Click on a character to select it", start);
		Assert.Contains("END OF ROUND 1\n", start);
		Assert.Equal(77, Object.FindObjectsOfType<Renderer>().Count(r => r.gameObject.name == "GridMarker(Clone)"));
		string look = Run("look");
		foreach (string member in new[] { "[Buddhist] at (-2, 4)", "[Doctor] at (-1, 3)", "[Hunter] at (-1, 4)", "[Psychiatrist] at (0, 3)", "[Warrior] at (-2, 3)" })
			Assert.Contains(member, look);
		Assert.Equal(5, Object.FindObjectsOfType<NasaMemberController>().Length);
		SectarianController[] sectarians = Object.FindObjectsOfType<SectarianController>();
		Assert.Equal(2, sectarians.Length);
		Assert.All(sectarians, s => Assert.Contains(GameController.Neighbors(s.coordinates), n => !GameController.inRange(n)));
	}
}
