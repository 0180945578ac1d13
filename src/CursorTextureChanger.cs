/*
 * Holds the cursor textures set in the inspector and lets any script switch the hardware cursor by
 * a numeric id through the static instance a, which Awake sets. changeTexture therefore works only
 * after this component's Awake has run in the scene.
 */
using UnityEngine;

public class CursorTextureChanger : MonoBehaviour {
	public static CursorTextureChanger a;
	

	/// <summary>
	/// Each id equals the index of the texture field with the same number, so SELECT_MOUSE picks
	/// texture0 and ATTACKING_CURSOR picks texture2.
	/// </summary>
	public static int SELECT_MOUSE = 0;
	public static int MOVING_CURSOR = 1;
	public static int ATTACKING_CURSOR = 2;
	public static int BUTTON_CLICKING_MOUSE = 3;
	public static int CURSOR4 = 4;
	public static int CURSOR5 = 5;
	public static int CURSOR6 = 6;
	public static int CURSOR7 = 7;
	public static int CURSOR8 = 8;
	public static int CURSOR9 = 9;
	public static int CURSOR10 = 10;
	public static int CURSOR11 = 11;
	public static int CURSOR12 = 12;
	public static int CURSOR13 = 13;
	public static int CURSOR14 = 14;
	public static int CURSOR15 = 15;
	public static int CURSOR16 = 16;
	public static int CURSOR17 = 17;
	public static int CURSOR18 = 18;
	public static int CURSOR19 = 19;
	
	public Texture2D texture0;
	public Texture2D texture1;
	public Texture2D texture2;
	public Texture2D texture3;
	public Texture2D texture4;
	public Texture2D texture5;
	public Texture2D texture6;
	public Texture2D texture7;
	public Texture2D texture8;
	public Texture2D texture9;
	public Texture2D texture10;
	public Texture2D texture11;
	public Texture2D texture12;
	public Texture2D texture13;
	public Texture2D texture14;
	public Texture2D texture15;
	public Texture2D texture16;
	public Texture2D texture17;
	public Texture2D texture18;
	public Texture2D texture19;

	public Material ActiveCylinderMaterial;
	public Material BusyCylinderMaterial;
	public Material IdleCylinderMaterial;
	public Material SteppedCylinderMaterial;

	void Awake() {
		a = this; 
	}

	/// <summary>
	/// Takes one of the cursor ids above and sets the cursor to the texture of that id.
	/// </summary>
	public static void changeTexture(int id)
	{
		// The array is rebuilt on every call, so a texture field changed at runtime takes effect
		// on the next change.
		Texture2D[] textures = { a.texture0, a.texture1, a.texture2, a.texture3, a.texture4, a.texture5, a.texture6, a.texture7, a.texture8, a.texture9,
			a.texture10, a.texture11, a.texture12, a.texture13, a.texture14, a.texture15, a.texture16, a.texture17, a.texture18, a.texture19 };
		// An id outside 0 to 19 throws IndexOutOfRangeException, and the hotspot Vector2.zero puts
		// the click point at the texture's top-left corner.
		Cursor.SetCursor(textures[id], Vector2.zero, CursorMode.Auto);
	}
}
