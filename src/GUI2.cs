/*
 * Scales immediate-mode GUI drawing to a virtual height of sizeHeight units, and restores the
 * identity matrix.
 */
using UnityEngine;

public class GUI2 : GUI
{
	public static void ScaleGUI(float sizeHeight = 500)
	{
		// The virtual width keeps the screen's aspect ratio; e.g. 1000x2000 with height 500 gives
		// width 250 and scale 4 on both axes.
		float sizeWidth = Screen.width * sizeHeight / Screen.height;
		Vector2 scale = new Vector2(Screen.width / sizeWidth, Screen.height / sizeHeight);
		Matrix4x4 svMat = Matrix4x4.identity;
		svMat.SetTRS(Vector3.zero, Quaternion.identity, new Vector3(scale.x, scale.y, 1));
		GUI.matrix = svMat;
	}
	
	public static void ResetGUI()
	{
		GUI.matrix = Matrix4x4.identity;
	}
}
