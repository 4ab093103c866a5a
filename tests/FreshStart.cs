using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class FreshStart
{
	public static readonly StringWriter output = new StringWriter();

	// A fresh program: the tests' own prefs file (deleted unless kept), Globals as at a start, then Boot.
	public static void Boot(bool keepPrefs = false)
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "racing-tests.prefs");
		if (!keepPrefs) File.Delete(PlayerPrefs.path);
		PlayerPrefs.Reload();
		Globals.level = 1; Globals.Reversed = false; Globals.loadingFrontScreen = true; Globals.soundEnabled = true;
		Globals.chosenColor = 0; Globals.chosenModel = 0; Globals.RaceType = RaceData.RaceType.Championship;
		Globals.resetValues(); Globals.setVolume(1); AudioListener.volume = 1;
		UniversalInput.SkipKey = UniversalInput.PrevKey = UniversalInput.PauseKey = false;
		// The listener keeps a static "already have one" flag that a new process would not have.
		typeof(AdmobAdListener).GetField("_instanceFound", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		output.GetStringBuilder().Clear();
		Console.SetOut(output);
		Program.Boot();
	}
}
