/*
 * Shows panels P0 to P15 one at a time, one mouse click per step, and loads scene 1 after the last
 * panel. A click counts on release: while Fire1 is held the flag is set, and the first frame
 * without it advances phase.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour {


    bool mousebtn = false;
    int phase = 0;
    public GameObject P0;
    public GameObject P1;
    public GameObject P2;
    public GameObject P3;
    public GameObject P4;
    public GameObject P5;
    public GameObject P6;
    public GameObject P7;
    public GameObject P8;
    public GameObject P9;
    public GameObject P10;
    public GameObject P11;
    public GameObject P12;
    public GameObject P13;
    public GameObject P14;
    public GameObject P15;

    void Update () {
        // Returning early here makes a press change the slide only once, however many frames the
        // button is held.
        if (Input.GetButton("Fire1")) { mousebtn = true; return; }
        if(mousebtn)
        {
            mousebtn = false;
            // phase++ yields the old value, so the third release runs case 2: it hides P2, shows
            // P3 and leaves phase at 3. Once phase passes 15, no case matches.
            switch (phase++)
            {
                case 0: P0.SetActive(false); P1.SetActive(true); break;
                case 1: P1.SetActive(false); P2.SetActive(true); break;
                case 2: P2.SetActive(false); P3.SetActive(true); break;
                case 3: P3.SetActive(false); P4.SetActive(true); break;
                case 4: P4.SetActive(false); P5.SetActive(true); break;
                case 5: P5.SetActive(false); P6.SetActive(true); break;
                case 6: P6.SetActive(false); P7.SetActive(true); break;
                case 7: P7.SetActive(false); P8.SetActive(true); break;
                case 8: P8.SetActive(false); P9.SetActive(true); break;
                case 9: P9.SetActive(false); P10.SetActive(true); break;
                case 10: P10.SetActive(false); P11.SetActive(true); break;
                case 11: P11.SetActive(false); P12.SetActive(true); break;
                case 12: P12.SetActive(false); P13.SetActive(true); break;
                case 13: P13.SetActive(false); P14.SetActive(true); break;
                case 14: P14.SetActive(false); P15.SetActive(true); break;
                case 15: P15.SetActive(false); Application.LoadLevel(1); break;

            }
        }
    }
}
