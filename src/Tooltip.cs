/*
 * Shows a floating panel at the mouse with the stats of a player unit or an enemy. initTooltip
 * must run first, because it caches the Text and RectTransform that activate writes to, and it
 * starts the panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {
    private Text text;
    private RectTransform rt;
	// Use this for initialization

    public void initTooltip()
    {
        text = GetComponentInChildren<Text>();
        gameObject.SetActive(false);
        rt = GetComponent<RectTransform>();
    }
	
	public void activate (MonoBehaviour target) {
        Vector2 pos = Input.mousePosition;
		// A null target hides the panel. Any other type shows it with empty text.
		if (target == null) {
            gameObject.SetActive(false);
        }
		else {
			gameObject.SetActive(true);
            rt.anchoredPosition = pos;
            text.text = string.Empty;
			if (target is NasaMemberController) {
				NasaMemberController NM = target as NasaMemberController;
                text.text = target + "\n" + "Health: " + NM.hP + "/" + NM.fullHP + "\n";
				// A busy unit shows "busy" instead of its remaining steps.
				if (NM.busy == 0) {
                    text.text += "Steps left in round: " + NM.steps + "/" + NM.maxSteps + "\n";
				}
				else {
                    text.text += "busy\n";
				}
                text.text += "Power: " + NM.power + "\n";
                text.text += NM.spec + "\n";
			}
			else if (target is SectarianController) {
				SectarianController SC = target as SectarianController;
                text.text = "Sectarian\n" +
                           " " + target + "\n" + 
					       " " + "Health: " + SC.health + "/" + SC.fullHP + "\n" +  
                           " " + "Power: " + SC.power + "\n";
			}
			
		}
	}
}
