using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game console; scripts write to it through the static handle a, set in Awake.
/// </summary>
public class ConsoleScript : MonoBehaviour {
	public static ConsoleScript a;

	public Text text;

	void Awake() {
		a = this;
	}

	public void AddLine(string line) {
		text.text += line + "\n";
	}
}
