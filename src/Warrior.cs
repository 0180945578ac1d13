/*
 * Player unit whose action locks it for longActTime and heals itself by selfHealPower, capped at
 * fullHP by DamageTaken.
 */
using UnityEngine;

public class Warrior : NasaMemberController {
	public int selfHealPower = 10;
	
	
	public void Awake() {
		spec = "Heals himself";
	}
	
	public override string ToString() {
		return string.Format("[Warrior]");
    }

	public override int TypeID() {
		return 5;
	}
	
	public override void PrintTutorialText () {
		ConsoleScript.a.AddLine("The warrior is your strongest character when attacking sectarians");
		ConsoleScript.a.AddLine("It can also heal itself using the act button in the top-left corner");
	}
	
	public override void act() {
		base.act();
		Heal(selfHealPower);
		ConsoleScript.a.AddLine("Warrior placed sticking plasters on himself.");
	}
}
