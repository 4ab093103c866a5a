using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script is for windows build only. It marks where common resolutions end in the game view.
/// </summary>
[ExecuteInEditMode]
public class PlaybackWindowSizer : MonoBehaviour {

	// Stores the available options for resolution
	private static KeyValuePair<int, int>[] resolutions =
		new KeyValuePair<int, int>[] {new KeyValuePair<int, int>(320, 240),
		new KeyValuePair<int, int>(400, 240),
		new KeyValuePair<int, int>(800, 480), 
		new KeyValuePair<int, int>(854, 480), 
		new KeyValuePair<int, int>(960, 540), 
		new KeyValuePair<int, int>(1024, 600),
		new KeyValuePair<int, int>(800, 600), 
		new KeyValuePair<int, int>(1200, 800),
		new KeyValuePair<int, int>(1200, 800),
		new KeyValuePair<int, int>(1024, 768), 
		new KeyValuePair<int, int>(960, 640)};

	/// <summary>
	/// Draws the labels in game view coordinates, so each marker sits just inside the lower right
	/// corner of a window of that size.
	/// </summary>
	void OnGUI()
	{
		//Only use this feature on windows and on editor
		if(Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
			return;

		GUIStyle labelStyle = new GUIStyle(); 
		labelStyle.alignment = TextAnchor.LowerRight; //Labels are aligned to the lower right corner of their area


		//For each resolution create an option
		foreach(KeyValuePair<int, int> resolution in resolutions)
		{
			// The label area is 50 by 15 pixels, placed 5 pixels in from the right edge and flush
			// with the bottom, e.g. 320x240 gives x 265, y 225.
			GUILayout.BeginArea(new Rect(resolution.Key - 55, resolution.Value - 15, 50, 15)); //Lets say key = 320 and value = 240. That means, we create an area of 50 (X), 15(Y) pixels
			//just inside the lower right edge of the window with the resolution above

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(resolution.Key + "x" + resolution.Value, labelStyle, GUILayout.ExpandHeight(true)); //Now we write the resolution we have
			GUILayout.EndHorizontal();

			GUILayout.EndArea();

			// A 5 by 5 box drawn 2 to 7 pixels in from the corner.
			GUI.Box(new Rect(resolution.Key-7, resolution.Value-7, 5, 5), ""); //and draw a small marker where the resolution ends!
		}

		GUI.Label(new Rect(0,0,50,20), Screen.width + "x" + Screen.height); //Current screen size in the top left corner
	}

}
