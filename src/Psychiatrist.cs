/*
 * A unit that turns one adjacent sectarian into a new friendly unit over several rounds. act picks
 * the only enemy next to it and starts the busy countdown. Each NewRound then aborts if another
 * enemy becomes adjacent or the target dies. When busy reaches zero with the target still set, it
 * spawns NewNasa in the target's place, carries over its name and health, and kills the original.
 */
using UnityEngine;

public class Psychiatrist : NasaMemberController {
	public GameObject NewNasa;
	private SectarianController target;
	
	public override string ToString() {
		return string.Format("[Psychiatrist]");
    }
	
	public void Awake() {
		spec = "Converts a sectarian on an adjacent grid point to a friendly character";
	}
	
	public override int TypeID() {
		return 4;
	}
	
	public override void PrintTutorialText () {
		ConsoleScript.a.AddLine("Click the act button in the top-left corner to convert an enemy");
		ConsoleScript.a.AddLine("Converted emenies will become friendly characters without a special ability");
		ConsoleScript.a.AddLine("Converting takes 2 rounds and only works if there is only one enemy adjacent to the Psychiatrist throughout the entire process");
	}
	
	/// <summary>
	/// base.act sets busy to longActTime before the scan. Each early return undoes it by clearing
	/// busy and restoring steps, so a failed attempt costs no turn.
	/// </summary>
	public override void act() {
		base.act();
		Point[] Neighbors = GameController.Neighbors (coordinates);
		target = null;
		// Six neighbours are checked. A second enemy found after the first cancels the attempt at
		// once.
		for (int i = 0; i < 6; i++) {
			if (gC.enemy (Neighbors[i])) {
				if (target) {
					ConsoleScript.a.AddLine(ToString() + " is adjacent to more than one sectarian");
					target = null;
					busy = 0;
					steps = maxSteps;
					return;
				}
				else {
					target = gC.enemy(Neighbors[i]);
				}
			}
		}
		
		if (!target) {
			ConsoleScript.a.AddLine(ToString() + " is not adjacent to any sectarian");
			busy = 0;
			steps = maxSteps;
			return;
		}
		
		ConsoleScript.a.AddLine(ToString() + " converting " + target);
		
	}
	
	public override bool NewRound() {
		base.NewRound();
		Point[] Neighbors = GameController.Neighbors (coordinates);
		for (int i = 0; i < 6; i++) {
			// Any enemy next to the unit that is not the target aborts the conversion, checked
			// again every round.
			if (target && gC.enemy (Neighbors[i]) && gC.enemy(Neighbors[i]) != target) {
				ConsoleScript.a.AddLine(ToString() + " was distracted and aborted the convertion of " + target);
				busy = 0;
				target = null;
			}
		}
		
		if (target && !target.alive) {
			ConsoleScript.a.AddLine(target + " died, aborting convertion");
			busy = 0;
			target = null;
		}
		
		if (busy == 0 && target) {
			ConsoleScript.a.AddLine(ToString() + " finished converting " + target);
			// The new unit is spawned and registered before the target takes 1000 damage, so the
			// target's cell is freed only after the replacement exists.
			GameObject _seduced = (GameObject) Instantiate(NewNasa, target.transform.position, target.transform.rotation);
			NasaMemberController seduced = _seduced.GetComponent<NasaMemberController> ();
			seduced.transform.parent = gC.transform;
			seduced.name = "[" + target.name + "]";
			seduced.hP = target.health;
			gC.idleNasasCount++;
			gC.updateNasasList();
			target.DamageTaken(1000);
			target = null;
			busy = 0;
		}
		
		return (busy == 0);
	}
}
