/*
 * An in-race menu button whose action field picks what OnClick does: resume, restart, return to
 * the main screen through the loading scene, load the next race, or toggle sound. Toggling keeps
 * the label, the listener volume and the saved Sound preference in step.
 */
using UnityEngine;

public class inGameButtonActions : MonoBehaviour {
	
	public enum carMenu
	{
		none,
		Resume,
		RestertRace,
		BackToMain,
		NextRace,
		soundToggle
	}
	
	public	carMenu action = carMenu.none;
	
	// Use this for initialization
	void Start () {
		
		if (action == carMenu.soundToggle)
		{
			if (Globals.soundEnabled)
			{
				transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: " + "ON";
			}
			else
			{
				transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: " + "OFF";
			}
		}
	}

	
	
	public void OnClick()
	{
		switch (action)
		{
			case carMenu.Resume:
				Globals.unpause(false);
				break;
			case carMenu.RestertRace:
				Globals.restartRace();
				break;
			case carMenu.BackToMain:
				BackToMain();
				break;
			case carMenu.NextRace:
				NextLevel();
				break;
			case carMenu.soundToggle:
				ToggleSound();
				break;
			default:
				break;
		}
	}
	
	
	private void NextLevel ()
	{
		gameObject.SetActive(false);
		
		// After level 4 forward, play continues at level 1 reversed; after level 4 reversed the
		// level becomes 9; any other level increments.
		if (Globals.level == 4)
		{
			if (Globals.Reversed)
			{
				Globals.level = 9;
			}
			else
			{
				Globals.Reversed = true;
				Globals.level = 1;
			}
		}
		else
		{
			Globals.level ++;
		}
		
		Application.LoadLevel("LoadingScreen");
	}
	
	private void BackToMain ()
	{
		Globals.loadingFrontScreen = true;
		Application.LoadLevel("LoadingScreen");
		
		Globals.unpause(true);
	}
	
	private void ToggleSound ()
	{
		Globals.soundEnabled = !Globals.soundEnabled;
		
		if (Globals.soundEnabled)
		{
			transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: " + "ON";
			// Listener volume turns all audio on or off, and the saved preference keeps the choice
			// across sessions.
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("Sound", 1);
		}
		else
		{
			transform.FindChild("Label").GetComponent<UILabel>().text = "Sound: " + "OFF";
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("Sound", 0);
		}
		PlayerPrefs.Save();
	}

}
