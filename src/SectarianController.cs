/*
 * Controls one enemy unit. Each Round it heads for the closest player unit by plane distance and
 * moves one cell per step, taking up to three steps. Each step it may instead drop a hostile trap
 * on its cell, or strike that unit when the best cell is the unit's own. A friendly trap on its
 * cell hurts it and ends its round. It leaves the enemy map while it acts and re-enters it only if
 * still alive.
 */
using UnityEngine;

public class SectarianController : MonoBehaviour {
	public string name;


	private int maxSteps;
	private GameController gC;
	public GameObject HealthBar;
	private HealthBarScript healthbar;
	public Point coordinates;
	public static string[] tempNames = new string[]{"Rita", "Anna", "Cassandra", "Hendrikje", "Dejan", "Emanuel", "Jun", "Orlanda", "Rain", "Chidiegwu", "Esmeralda", "Jarek", "Arkadios", "Cynthia", "Neves", "Donát"};
	public GameObject body;
	private GameObject _body;

	private Quaternion  rot = Quaternion.identity;

	public bool alive = true;
	public int health = 100;
	public int fullHP = 100;
	public int power = 30;

	public override string ToString() {
		return name;
	}
	
	// Use this for initialization
	void Start () {
		// The index is Random.value times 8, so only the low end of the name list is used.
		name = tempNames[(int)(Random.value*8)];
		maxSteps = 3;
		gC = GetComponentInParent<GameController>();
		coordinates = GameController.closestGridPoint(new Vector2(transform.position.x,transform.position.z));
		transform.position = GameController.SpacePoint(coordinates);
		gC.setEnemy(coordinates, this);
		
		_body = (GameObject) Instantiate(body, transform.position, transform.rotation);
		_body.transform.parent = transform;
		
		rot.eulerAngles = new Vector3(0f, 90f, 0f);
		
		GameObject _healthBar = (GameObject) Instantiate(HealthBar, transform.position + new Vector3(0,10,3), rot);
		_healthBar.transform.parent = transform;
		
		healthbar = GetComponentInChildren<HealthBarScript>();
		if (gC.trap(coordinates) != null && gC.trap(coordinates).friendly) {
			gC.trap(coordinates).activate(this);
			gC.setTrap(coordinates, null);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Round() {
		NasaMemberController nearest = FindNearest();
		// The unit leaves its cell before acting so its own entry does not block neighbour checks.
		// It is re-added at the end only if alive.
		gC.setEnemy(coordinates, null);
		for (int i = 0; i < maxSteps; i++) {
			// Each step has a 20 percent chance, when the cell has no trap, of leaving a hostile
			// trap of power 50 there instead of moving.
			if (gC.trap (coordinates) == null && Random.value < 0.2) {
                Debug.Log(new Trap(false, 50));
                gC.setTrap(coordinates, new Trap (false, 50));
			}
			else {
				Point[] Neighbors = GameController.Neighbors(coordinates);
				Point target = coordinates;
				for (int j = 0; j < 6; j++) {
					// Greedy choice: a neighbour is taken only if it is free of enemies, on the
					// board and strictly closer by squared distance than the best so far. If none
					// is closer, target stays at the current cell and the unit does not move.
					if (!(gC.enemy(Neighbors[j])) && (CountSqrDist (Neighbors[j], nearest.coordinates) < CountSqrDist(target, nearest.coordinates)) && (GameController.inRange (Neighbors[j]))) {
						target = Neighbors[j];
					}
				}
				// When the best cell is the player unit's own cell, the unit attacks instead of
				// moving, and it can attack again on later steps.
				if (target.x == nearest.coordinates.x && target.y == nearest.coordinates.y) {
					nearest.DamageTaken(power);
				}
				else {
					coordinates = target;
					transform.position = GameController.SpacePoint(coordinates);
				}
			}
			if (gC.trap(coordinates) != null && gC.trap(coordinates).friendly) {
				gC.trap(coordinates).activate(this);
				gC.setTrap(coordinates, null);
				// A friendly trap stops the rest of the round's steps.
				break;
			}
		}
		if (alive) {
			gC.setEnemy(coordinates, this);
		}
	}
	
	private NasaMemberController FindNearest() {
		// Starts from a large bound, so only units closer than that in squared distance can be
		// picked. With an empty list the result is null.
		float minDist = 10000000;
		NasaMemberController nearest = null;
		foreach (NasaMemberController NM in gC.nasas){
			float currentDist = CountSqrDist(NM.coordinates, coordinates);
			if (currentDist < minDist) {
				minDist = currentDist;
				nearest = NM;
			}
		}
		return nearest;
	}

	private float CountSqrDist(Point one, Point two) {
		// Distances use the grid points' plane positions, not grid indices, and stay squared
		// because they are only compared.
		return (GameController.PlainPoint(one) - GameController.PlainPoint (two)).sqrMagnitude;
	}

	public void DamageTaken(int dam) {
		health -= dam;
		// Health is not clamped, and the bar updates before the death check.
		healthbar.updateHealthBar((float)health/(float)fullHP);
		ConsoleScript.a.AddLine("You wounded " + ToString() + ", current health: " + health);
		if (health <= 0) {
			Die();
		}
	}
	
	private void Die() {
		ConsoleScript.a.AddLine("You killed " + ToString());
		gameObject.SetActive(false);
		alive = false;
		
		gC.setEnemy(coordinates, null);
	}
}
