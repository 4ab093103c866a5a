/*
 * Menu handlers that pass car model and color browsing to BikeSelectionRoom and switch the race
 * type and direction shown on the level panel. They start races by setting the Globals level,
 * direction and race type before calling Globals.StartRace. Championship progress is kept in the
 * ChampLevel preference.
 */
using UnityEngine;

public class carSelectionMenu : MonoBehaviour {
	
	public BikeSelectionRoom CarSelect;
	public GameObject LevelSelectPan;	
	public GameObject NewOrContinue;	
	public GameObject Start;	
	public UILabel Type;	
	public UILabel Direction;	
	
	public void nextCar () {
		CarSelect.NextModel();
		
	}
	
	public void nextColor () {
		CarSelect.NextColor();
	}
	
	public void prevCar () {
		CarSelect.PreviousModel();
		
	}
	
	public void prevColor () {
		CarSelect.PreviousColor();
	}
	
	public void startRace ()
	{
		Globals.RaceType = RaceData.RaceType.Championship;
		
		// An existing championship save gives a choice of new or continue; otherwise a new one
		// starts at once.
		if (PlayerPrefs.GetInt("ChampLevel", 0) > 1)
		{			
			Start.SetActive(true);
			LevelSelectPan.SetActive(false);
			NewOrContinue.SetActive(true);
		}
		else
		{
			StartNew();
		}
	}
	
	public void StartNew ()
	{		
		Globals.level = 1;
		Globals.Reversed = false;
		// Resetting ChampLevel to 0 means startRace won't offer the continue choice until it rises
		// above 1 again.
		PlayerPrefs.SetInt ("ChampLevel", 0);
		PlayerPrefs.Save();
		
		Globals.StartRace();
	}
	
	public void ContinueLast ()
	{
		int newlevel = PlayerPrefs.GetInt("ChampLevel", 1);
		
		// Stored values above 4 stand for reversed tracks, e.g. 6 becomes level 2 reversed.
		if (newlevel > 4)
		{
			newlevel -= 4;
			Globals.Reversed = true;
		}
		else
		{
			Globals.Reversed = false;			
		}
		Globals.level = newlevel;
		Globals.StartRace();
	}
	
	public void LevelSelect ()
	{
		NewOrContinue.SetActive(false);
		Type.text = "Single Race";
		Globals.RaceType = RaceData.RaceType.Single;
		
		if (Globals.Reversed)
		{
			Direction.text = "Reversed";
		}
		else
		{
			Direction.text = "Normal";
		}
		
		LevelSelectPan.SetActive(true);
	}
	
		
	public void TimeTrial ()
	{
		Type.text = "Time Trial";
		Globals.RaceType = RaceData.RaceType.TimeTrial;
		LevelSelectPan.SetActive(true);
		if (Globals.Reversed)
		{
			Direction.text = "Reversed";
		}
		else
		{
			Direction.text = "Normal";
		}
	}
	
		
	public void Elimination ()
	{
		Type.text = "Elimination";
		if (Globals.Reversed)
		{
			Direction.text = "Reversed";
		}
		else
		{
			Direction.text = "Normal";
		}
		Globals.RaceType = RaceData.RaceType.Elimination;
		LevelSelectPan.SetActive(true);
	}

	public void LevelButton (GameObject level)
	{
		// The level number is parsed from the button object's name after its first ten characters,
		// so int.Parse throws unless that remainder is digits.
		Globals.level = int.Parse(level.name.Substring(10));
		Globals.StartRace();
	}
	
	public void ReveseDirection ()
	{
		Globals.Reversed = !Globals.Reversed;
		
		if (Globals.Reversed)
		{
			Direction.text = "Reversed";
		}
		else
		{
			Direction.text = "Normal";
		}
	}
}
