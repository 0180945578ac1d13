/*
 * A crew member whose act heals by healPower every crew member standing on one of the six grid
 * points around it, then logs how many it healed.
 */
using UnityEngine;

public class Doctor : NasaMemberController
{
    public int healPower = 20;

    public void Awake()
    {
        spec = "Heals friendly characters on adjacent grid points";
    }

    override public string ToString()
    {
        return string.Format("[Doctor]");
    }

    public override int TypeID()
    {
        return 2;
    }


    public override void PrintTutorialText()
    {
        ConsoleScript.a.AddLine("Click the act button in the top-left corner to heal all friendly characters on cells adjacent to the Doctor");
    }

    public override void act() {
        base.act();
        Point[] neighbors = GameController.Neighbors(coordinates);
        int doctorResult = 0;
        for (int i = 0; i < 6; i++)
        {
            // nasaMember gives null for an empty cell, and Unity's object test treats that as
            // false, so empty cells are skipped.
            if (gC.nasaMember(neighbors[i]))
            {
                gC.nasaMember(neighbors[i]).Heal(healPower);
                doctorResult++;
            }
        }
        ConsoleScript.a.AddLine("Doctor healed " + doctorResult + " companions.");
    }

}
