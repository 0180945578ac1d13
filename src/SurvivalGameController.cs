/*
 * Ends a survival level once the round count reaches NumberOfRounds, counting surviving units by
 * TypeID and loading scene 0.
 */
using UnityEngine;

public class SurvivalGameController : GameController {

	public int NumberOfRounds = 50;
	
	public override void NextRound() {
		base.NextRound();
		if (whichRound == NumberOfRounds) {
			foreach (NasaMemberController toCount in nasas) {
				LevelEnding.numSurvivingCharacters[toCount.TypeID()]++;
			}
            Application.LoadLevel(0);
		}
	}
}
