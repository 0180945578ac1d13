/*
 * A crew member whose act places a trap object on its own grid point, together with a Trap record
 * built with TrapPower. It refuses if a trap already occupies that point.
 */
using UnityEngine;

public class Hunter : NasaMemberController
{
    public GameObject TrapObject;

    public int TrapPower = 50;

    public void Awake()
    {
        spec = "Sets traps for enemies";
    }

    override public string ToString()
    {
        return string.Format("[Hunter]");
    }

    public override int TypeID()
    {
        return 3;
    }

    public override void PrintTutorialText()
    {
        ConsoleScript.a.AddLine("Click the act button in the top-left corner to set a trap");
        ConsoleScript.a.AddLine("When an enemy steps on your traps, it will lose 50 health points");
        ConsoleScript.a.AddLine("Traps don't affect friendly characters");
    }

    public override void act() {
        base.act();
        if (gC.trap(coordinates) == null)
        {
            GameObject TrapClone = (GameObject)Instantiate(TrapObject, GameController.SpacePoint(coordinates), Quaternion.identity);
            TrapClone.transform.parent = gC.transform;
            gC.setTrap(coordinates, new Trap(true, TrapPower, TrapClone));
            ConsoleScript.a.AddLine("Hunter placed a trap.");
        }
        else
        {
            ConsoleScript.a.AddLine("You have already placed a trap here");
            // With busy reset to zero, GameController.ActButtonclicked does not end the turn, so
            // the Hunter stays selected and keeps its steps after a refused trap.
            busy = 0;
        }
    }
}
