/*
 * Maps menu button action names to game operations: unpausing, restarting, changing level, loading
 * scenes, quitting, toggling sound and playing the menu animation.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MenuBtnActions
{
	private static Dictionary <string, int> ba;

	/// <summary>
	/// Action names come from menu buttons; unknown names do nothing. The colour actions step the
	/// scene's BikeSelectionRoom. switchState is not read.
	/// </summary>
	public static void doAction(string act, bool switchState)
	{
		switch (act)
		{
		case "resume":
			Globals.unpause(false);
			break;
		case "restart":
			Globals.restartRace();
			break;
		case "nextrace":
			// The level number advances by one before the loading screen scene is requested.
			Globals.level++;
			Application.LoadLevel("LoadingScreen");
			break;
		case "startrace":
			// Starting from the menu always resets the level to 1.
			Globals.level = 1;
			Globals.StartRace();
			break;
		case "playerColorNext":
			(Object.FindObjectOfType(typeof(BikeSelectionRoom)) as BikeSelectionRoom).NextColor();
			break;
		case "playerColorPrev":
			(Object.FindObjectOfType(typeof(BikeSelectionRoom)) as BikeSelectionRoom).PreviousColor();
			break;
		case "gotoPickScreen":
			Application.LoadLevel("carSelectionScreen");
			break;
		case "backToMain":
			Application.LoadLevel("FrontScreen3D");
			Globals.unpause (true);
			break;
		case "quitGame":
			Application.Quit();
			break;
		case "soundToggle":
			if (Globals.soundEnabled) { Globals.soundEnabled = false; } else { Globals.soundEnabled = true; }
			break;
		case "newGame":
			// Plays the default clip of the Animation on the object named Menus; a missing object
			// or component throws.
			GameObject.Find("Menus").GetComponent<Animation>().Play();
			break;
		default:
			break;
		}
	}
}
