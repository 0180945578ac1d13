/*
 * Runs one player-side unit on the hex grid: it registers itself in the GameController's member
 * map, spends steps on moves or attacks, and gets locked by a busy counter that NewRound counts
 * down. Each round NewRound refills steps once busy reaches zero, and the ring cylinder's material
 * shows whether the unit is idle, part-moved, busy or spent. Damage, healing and death all go
 * through DamageTaken. Enemy traps on the cell it starts on or enters are fired and removed at
 * once. Subclasses override act, TypeID, PrintTutorialText and sometimes NewRound.
 */
using UnityEngine;

public class NasaMemberController : MonoBehaviour {
	public string name = "[NasaMemberController]";
	public GameObject body;
	public bool alive;
	public int fullHP;
	public int power;
	public int maxSteps;
	
	public int longActTime;
	
	public int steps;
	public int hP;
	public int busy;
	public Point coordinates;
	public  GameObject HealthBar;
	
	public GameObject Cylinder;
	private GameObject _cylinder;
	private Renderer _cylRend;
	
	private HealthBarScript healthbar;
	protected GameController gC;
	private GameObject _body;
	
	public Sprite actButtonImage;
	public string spec = "Nothing";
	
	private Quaternion rot = Quaternion.identity;
	
	public override string ToString() {
		return name;
	}
	
	public virtual int TypeID() {
		return 0;
	}
	
	public virtual void PrintTutorialText () {
		
	}
	
	// Use this for initialization
	void Start () {
		name = "["+SectarianController.tempNames [(int)(Random.value*8)] +"]";
		gC = GetComponentInParent<GameController>();
		// The unit is only snapped to the nearest grid point and entered in the member map when
		// the controller reports its setup as done.
		if (gC.initDone) {
			coordinates = GameController.closestGridPoint(new Vector2(transform.position.x, transform.position.z));
			gC.setNasaMember(coordinates, this);
			transform.position = GameController.SpacePoint(coordinates);
		}

		hP = fullHP;
		steps = maxSteps;
		alive = true;
		busy = 0;
		
		_cylinder = (GameObject) Instantiate(Cylinder, transform.position, Quaternion.identity);
		_cylinder.transform.parent = transform;
		_cylRend = _cylinder.GetComponent<Renderer>();
		_cylRend.material = CursorTextureChanger.a.IdleCylinderMaterial;
		
		rot.eulerAngles = new Vector3(0f, 90f, 0f);
		
		_body = (GameObject) Instantiate(body, transform.position, transform.rotation);
		_body.transform.parent = transform;
		
		// The same rot field is reused for each rotation, so each eulerAngles assignment must come
		// right before the rotation that uses it.
		rot.eulerAngles = new Vector3(0f, -90f, 0f);
		_body.transform.rotation = rot;
		
		rot.eulerAngles = new Vector3(0f, 90f, 0f);
		GameObject _healthBar = (GameObject) Instantiate(HealthBar, transform.position + new Vector3(0, 10, 3), rot);
		_healthBar.transform.parent = transform;
		
		healthbar = GetComponentInChildren<HealthBarScript>();
		
		// Only traps whose friendly flag is false hurt this unit; the trap is cleared after one
		// use.
		if (gC.initDone && gC.trap(coordinates) != null && !gC.trap(coordinates).friendly) {
			ConsoleScript.a.AddLine(ToString () + " stepped on a trap");
			gC.trap(coordinates).activate(this);
			gC.setTrap(coordinates, null);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public virtual bool NewRound() {
		// Busy is clamped at zero, and steps are only refilled on the round busy reaches zero. For
		// example, busy 2 becomes 1 with steps unchanged and false returned, and the next round
		// gives busy 0, full steps and true.
		busy--;
		if (busy < 0) busy = 0;
		if (busy == 0) steps = maxSteps;
		
		if (_cylRend) {
			if ((busy != 0) || (steps == 0)) {
				_cylRend.material = CursorTextureChanger.a.BusyCylinderMaterial;
			}
			else {
				_cylRend.material = CursorTextureChanger.a.IdleCylinderMaterial;
			}
		}
		return busy == 0;
	}
	
	public void DamageTaken(int dam) {
		Debug.Log(dam);
		
		// A negative amount heals, and the result is clamped to fullHP only after the death check.
		// For example, hP 95 with fullHP 100 healed by 10 goes to 105 and then 100. The log line
		// and health bar update still run after Die.
		hP-=dam;
		if (hP <= 0) {
			Die();
		}
		
		if (hP > fullHP) hP = fullHP;
		ConsoleScript.a.AddLine(ToString() + " was wounded, current health: " + hP);
		healthbar.updateHealthBar((float)hP/ (float)fullHP);
	}
	
	public void RemoveFromScene() {
		// Unlike Die, this also zeroes health and steps and sets busy to 1. The grid cell is only
		// cleared when a controller was found.
		hP = 0;
		alive = false;
		steps = 0;
		busy = 1;
		
		gameObject.SetActive(false);
		
		if (gC) gC.setNasaMember(coordinates, null);
		
	}
	
	public void Heal(int hPo) {
		DamageTaken(-hPo);
	}
	
	private void Die() {
		gameObject.SetActive(false);
		alive = false;
		
		gC.setNasaMember(coordinates, null);
	}
	
	public bool Select() {
		// Only busy blocks selection; a unit with zero steps left can still be selected.
		if (busy > 0){ 
			ConsoleScript.a.AddLine(ToString() + " is busy");  
			return false; 
		}
		_cylRend.material = CursorTextureChanger.a.ActiveCylinderMaterial;
		ConsoleScript.a.AddLine (ToString() + " selected");
		return true;
	}
	
	public void Deselect() {
		// Busy or out of steps gives the busy material, untouched steps the idle one, and a partly
		// used turn the stepped one.
		if ((busy != 0) || (steps == 0)) {
			_cylRend.material = CursorTextureChanger.a.BusyCylinderMaterial;
		}
		else if (steps == maxSteps) {
			_cylRend.material = CursorTextureChanger.a.IdleCylinderMaterial;
		}
		else {
			_cylRend.material = CursorTextureChanger.a.SteppedCylinderMaterial;
		}
	}
	
	public void move(Point target) {
		// The unit leaves its cell first and re-enters it at the end. If the target holds an
		// enemy, the enemy takes power as damage and the unit stays where it was.
		gC.setNasaMember(coordinates, null);
		SectarianController enemy = gC.enemy(target);
		if (enemy) {
			enemy.DamageTaken(power);
		}
		else {
			// The facing comes from comparing grid rows and columns. For example, a target with a
			// smaller y and the same x turns the body to 30 degrees.
			if (coordinates.y > target.y) {
				if (coordinates.x == target.x) {
					rot.eulerAngles = new Vector3(0f, 30f, 0f);
					_body.transform.rotation = rot;
				}
				else {
					rot.eulerAngles = new Vector3(0f, -30f, 0f);
					_body.transform.rotation = rot;	
				}
			}
			else if (coordinates.y == target.y) {
				if (coordinates.x > target.x) {
					rot.eulerAngles = new Vector3(0f, 90f, 0f);
					_body.transform.rotation = rot;
				}
				else {
					rot.eulerAngles = new Vector3(0f, -90f, 0f);
					_body.transform.rotation = rot;	
				}
			}
			else {
				if (coordinates.x == target.x) {
					rot.eulerAngles = new Vector3(0f, -150f, 0f);
					_body.transform.rotation = rot;
				}
				else {
					rot.eulerAngles = new Vector3(0f, 150f, 0f);
					_body.transform.rotation = rot;	
				}
			}
			coordinates = target;
			
			if (gC.trap(coordinates) != null && !gC.trap(coordinates).friendly) {
				ConsoleScript.a.AddLine(ToString () + " stepped on a trap");
				gC.trap(coordinates).activate(this);
				gC.setTrap(coordinates, null);
			}
		}
		// Attacks and moves cost a step each. Using the last step raises busy, so with maxSteps 3,
		// three actions leave steps 0 and busy 1, and the next NewRound clears both.
		steps--;
		if (steps == 0) busy++;
		transform.position = GameController.SpacePoint(coordinates);
		// A trap on the new cell may have killed the unit, in which case it is not put back on the
		// grid.
		if (alive) {
			gC.setNasaMember(coordinates, this);
		}
		else {
			steps = 0;
		}
	}
	
	public virtual void act() {
		// The longer action locks the unit for longActTime rounds of NewRound countdown.
		busy = longActTime;
	}
	
	public void stay () {
		// Ends the unit's turn without touching busy.
		steps = 0;
	}
}
