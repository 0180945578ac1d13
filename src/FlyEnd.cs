/*
 * On Start, writes the closing story text into the UI Text component on the same GameObject.
 */
using UnityEngine;

public class FlyEnd : MonoBehaviour
{
    public FlyEnd ()
    {
    }

    void Start ()
    {
        UnityEngine.UI.Text txt = this.GetComponent<UnityEngine.UI.Text>();
        txt.text = "But after a few generations, the colony died out due to incest caused by the small number of founders\n" +
                   "Without fire, humanity back on earth became extinct\n" +
                   "THE END";
    }
}
