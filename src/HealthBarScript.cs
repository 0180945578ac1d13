/*
 * Stretches the bar along x to six times the given health, so 0.5 gives 3.
 */
using UnityEngine;

public class HealthBarScript : MonoBehaviour {
	
	public void updateHealthBar(float newHealth) {
		transform.localScale = new Vector3 (newHealth * 6, 1, 1);	
	}
}
