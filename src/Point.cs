/*
 * Integer grid coordinate pair with a bracketed text form.
 */
using UnityEngine;

public struct Point  {
	public int x;
	public int y;

	public Point(int xx, int yy) {
		x = xx;
		y = yy;
	}
	
	public string ToString() {
		return "(" + x + " ," + y +")";
	}
}
