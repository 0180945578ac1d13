/*
 * A crew member whose act only raises a flag; the scan itself runs in a later NewRound. On the
 * first round after that in which it is no longer busy, it places a marker on each enemy trap that
 * has none and logs how many it found. NewRound's return value tells GameController whether to
 * count this member as idle.
 */
using UnityEngine;

public class Buddhist : NasaMemberController
{
    public GameObject TrapObject;

    bool acting;

    public void Awake()
    {
        spec = "Reveals traps set by enemies";
    }

    public override void act()
    {
        base.act();
        acting = true;
        ConsoleScript.a.AddLine("Buddhist started meditating");
    }


    override public string ToString()
    {
        return string.Format("[Buddhist]");
    }

    public override int TypeID()
    {
        return 1;
    }



    public override void PrintTutorialText()
    {
        ConsoleScript.a.AddLine("Click the act button in the top-left corner to start meditating");
        ConsoleScript.a.AddLine("Meditation reveals traps set by enemies");
    }

    public override bool NewRound()
    {

        base.NewRound();

        //USE YOUR ABILITY
        int buddhistResult = 0;
        // Clearing acting first means each act produces one scan, and the scan waits until busy
        // has fallen to zero.
        if (busy == 0 && acting)
        {
            acting = false;
            Point p = new Point(-50, -50);
            while (p.x <= 50)
            {
                p.y = -50;
                while (p.y <= 50)
                {
                    // The trapObject test skips traps that already carry a marker, so across scans
                    // each trap is marked and counted at most once.
                    if (GameController.inRange(p) && gC.trap(p) != null && !gC.trap(p).friendly && !gC.trap(p).trapObject)
                    {
                        gC.trap(p).trapObject = (GameObject)Instantiate(TrapObject, GameController.SpacePoint(p), Quaternion.identity);
                        gC.trap(p).trapObject.transform.parent = gC.transform;
                        buddhistResult++;
                    }
                    ++p.y;
                }
                ++p.x;
            }

            ConsoleScript.a.AddLine("The buddhist found " + buddhistResult + " traps!");




        }


        return busy == 0;
    }

}
