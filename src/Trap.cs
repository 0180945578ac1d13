/*
 * A one-shot grid trap. A friendly trap damages a SectarianController and a hostile one damages a
 * NasaMemberController.
 */
using UnityEngine;

public class Trap {
    public bool friendly;
    public int Power;
    public GameObject trapObject;


    public Trap(bool isFriendly, int power = 50, GameObject trObj = null)
    {
        friendly = isFriendly;
        Power = power;
        trapObject = trObj;
    }

    public void activate(MonoBehaviour targetObject)
    {
        if (friendly)
        {
            // The explicit casts throw InvalidCastException if the target is not the type matching
            // the friendly flag.
            SectarianController enemy = (SectarianController) targetObject;
            enemy.DamageTaken(Power);
        }
        else
        {
            NasaMemberController nasa = (NasaMemberController)targetObject;
            nasa.DamageTaken(Power);
        }
        // The trap's scene object, if any, is hidden and released.
        if (trapObject)
        {
            trapObject.SetActive(false);
            trapObject = null;
        }
    }
}
