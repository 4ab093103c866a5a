/*
 * xUnit tests that drive the whole game through Program.Do commands such as "frames N", "click
 * name" and "hover name", then check scene names, Globals fields, UI labels, materials and console
 * output. FreshStart.Boot resets the static state (prefs file, Globals, input flags, console
 * writer) before Program.Boot runs. Because that state is static and shared, the assembly
 * attribute turns off parallel runs, and each test begins with Fresh, Menu or PickScreen so it
 * never sees another test's leftovers. The frame counts are tied to the game's own timers, so a
 * changed delay in the game means changing the counts here.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// The writer FreshStart installs as the console output and clears on each boot, so it holds
	/// only this test's Debug.Log lines.
	/// </summary>
	static StringWriter output { get { return FreshStart.output; } }

	static void Fresh() { FreshStart.Boot(); }

	/// <summary>
	/// LoadingScreenFirstPassThenRacePass shows the main menu loaded after 202 + 210 = 412 frames,
	/// so 420 leaves a few spare frames before any click.
	/// </summary>
	static void Menu() { Fresh(); Program.Do("frames 420"); }
	/// <summary>
	/// The click only asks for the car selection scene; the two frames let it load and run its
	/// first updates before the test touches its objects.
	/// </summary>
	static void PickScreen() { Menu(); Program.Do("click btn_gotoPickScreen"); Program.Do("frames 2"); }
	static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	/// <summary>
	/// Index 0 of these materials is the body colour and index 2 the decal, as the asserts in these
	/// tests read them.
	/// </summary>
	static Material[] CarMats(Transform car) { return car.FindChild("CarGraphics").renderer.materials; }

	[Fact]
	public void BootRestoresVolumeShowsAdAndCyclesTips()
	{
		Fresh();
		// Set before the first frame, so the boot code reads Sound as 0 on that frame and mutes
		// the listener and Globals.soundEnabled.
		PlayerPrefs.SetInt("Sound", 0);
		Program.Do("frames 1");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Globals.soundEnabled);
		string s = output.ToString();
		Assert.Contains("AdmobAdListener - OnReceiveAdInterstitial() Fired.", s);
		Assert.Contains("AdmobAdListener - OnPresentScreenInterstitial() Fired.", s);
		Assert.Contains("analytics: Admob / User Sees advert / Loader / -1", s);
		// Frame sums from boot: 1 + 140 = 141 has the interstitial dismissed and the label still
		// on its first text, 161 shows the first tip, and 206 is already in LoadingScreen.
		Program.Do("frames 140");
		Assert.Contains("OnDismissScreenInterstitial() Fired.", output.ToString());
		Assert.Equal("Loading...", Get<UILabel>("LoadingText").text);
		Program.Do("frames 20");
		Assert.Equal("Tip: hold the arrows or WASD to drive", Get<UILabel>("LoadingText").text);
		Program.Do("frames 45");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingScreenFirstPassThenRacePass()
	{
		Fresh();
		// At 202 frames the boot has handed over to LoadingScreen; on this first pass the level
		// info panel stays hidden.
		Program.Do("frames 202");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Assert.False(Get<LoadigScreenScript>("LoadingScreen").LevelInfo.activeSelf);
		Program.Do("frames 210");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Starting a race from the menu goes through LoadingScreen again, and this time it fills
		// LevelInfo from Globals as Fresh set them.
		Program.Do("click btn_startrace");
		Program.Do("frames 2");
		LoadigScreenScript ls = Get<LoadigScreenScript>("LoadingScreen");
		Assert.True(ls.LevelInfo.activeSelf);
		// The expected text copies the game's label exactly, tags included: Championship, 4
		// opponents, 3 laps, normal direction, clear weather.
		Assert.Equal("TYPE: [c]Championship[/c]\nOPPONENTS: [c]4[/c][/c]\nLAPS: [c]3[/c][/c]\nDIRECTION: [c]Normal[/c]\nWEATHER: [c]Clear[/c]", ls.Info.text);
		Assert.Equal("minimapTrack1", ls.Map.mainTexture.name);
		// 215 frames of loading later the track for Globals.level 1 is the loaded scene.
		Program.Do("frames 215");
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void FrontMenuIntroCameraAndButtons()
	{
		Menu();
		Animation intro = Get<Animation>("MainMenu");
		Transform rig = GameObject.Find("FrontScreenCamera").transform;
		Quaternion r0 = rig.rotation;
		// The intro animation still plays 50 frames in and has stopped by 85, by which time the
		// camera rig has turned more than one degree.
		Program.Do("frames 50");
		Assert.True(intro.isPlaying);
		Program.Do("frames 35");
		Assert.False(intro.isPlaying);
		Assert.True(Quaternion.Angle(r0, rig.rotation) > 1f);
		TextMesh pick = Get<btnScript>("btn_gotoPickScreen").txtMesh;
		Assert.Equal("Pick a Car", pick.text);
		// Hovering a button turns its text yellow; hovering another restores white on the first.
		Program.Do("hover btn_gotoPickScreen");
		Assert.Equal(Color.yellow, pick.color);
		Program.Do("hover btn_newGame");
		Assert.Equal(Color.white, pick.color);
		// The sound button flips Globals.soundEnabled from the true Fresh set, and its text
		// follows.
		Program.Do("click btn_soundToggle");
		Assert.False(Globals.soundEnabled);
		Assert.Equal("Sound: Off", Get<btnScript>("btn_soundToggle").txtMesh.text);
		// chosenColor starts at 0 after Fresh, so one click gives 1.
		Program.Do("click btn_playerColorNext");
		Assert.Equal(1, Globals.chosenColor);
		// Back to the main screen, then restart reloads FrontScreen3D one frame after its click.
		Program.Do("click btn_backToMain");
		Program.Do("frames 2");
		Program.Do("click btn_restart");
		Program.Do("frames 1");
		Assert.Equal("FrontScreen3D", Application.loadedLevelName);
		Program.Do("click btn_gotoPickScreen");
		Program.Do("frames 1");
		Assert.Equal("carSelectionScreen", Application.loadedLevelName);
	}

	[Fact]
	public void CarSelectionChoicesAndLevelStart()
	{
		PickScreen();
		Transform car = Get<BikeSelectionRoom>("BikeSelectionRoom").car;
		// Model 0 to 1 and colour 0 to 2: colour 2 is "Green", and the decal name is the model
		// plus one, so model 1 shows "Decal2".
		Program.Do("click btnNextCar");
		Program.Do("click btnNextColor");
		Program.Do("click btnNextColor");
		Assert.Equal(1, Globals.chosenModel);
		Assert.Equal(2, Globals.chosenColor);
		Assert.Equal("Green", CarMats(car)[0].name);
		Assert.Equal("Decal2", CarMats(car)[2].name);
		// Two steps back from model 1 wrap to 4 (1, 0, 4), so there are five models, and Decal5
		// again is model plus one; colour 2 back to 1 gives "Blue".
		Program.Do("click btnPrevCar");
		Program.Do("click btnPrevCar");
		Program.Do("click btnPrevColor");
		Assert.Equal(4, Globals.chosenModel);
		Assert.Equal("Decal5", CarMats(car)[2].name);
		Assert.Equal("Blue", CarMats(car)[0].name);

		// With a saved championship level, choosing Championship offers btnNew; switching to
		// another race type removes it.
		PlayerPrefs.SetInt("ChampLevel", 3);
		Program.Do("click btnChampionship");
		Assert.NotNull(GameObject.Find("btnNew"));
		Program.Do("click btnTimeTrial");
		Assert.Equal("Time Trial", Get<UILabel>("Type").text);
		Program.Do("click btnElimination");
		Assert.Equal("Elimination", Get<UILabel>("Type").text);
		Assert.Equal(RaceData.RaceType.Elimination, Globals.RaceType);
		Program.Do("click btnSingleRace");
		Assert.Equal("Single Race", Get<UILabel>("Type").text);
		Assert.Null(GameObject.Find("btnNew"));
		// The direction button toggles Globals.Reversed from the false Fresh set, and the
		// Direction label shows it.
		Program.Do("click btnDirection");
		Assert.True(Globals.Reversed);
		Assert.Equal("Reversed", Get<UILabel>("Direction").text);
		// The level button sets Globals.level from its name and one frame later the loading screen
		// is in.
		Program.Do("click LevelStart4");
		Program.Do("frames 1");
		Assert.Equal(4, Globals.level);
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
	}

	[Fact]
	public void WinScreenShowsChosenCarAndFadesLights()
	{
		PickScreen();
		// Model 0 to 2 and colour 0 to 1, so the win screen car is expected in Blue with Decal3
		// and the LightsCar3 set on, the light set also numbered model plus one.
		Program.Do("click btnNextCar");
		Program.Do("click btnNextCar");
		Program.Do("click btnNextColor");
		// Set just before the win screen loads; afterwards the level reads 1, so the win screen
		// itself resets it.
		Globals.level = 4;
		Engine.LoadScene("WinscreenSR2");
		Program.Do("frames 2");
		Transform car = GameObject.Find("Car").transform;
		Assert.Equal("Blue", CarMats(car)[0].name);
		Assert.Equal("Decal3", CarMats(car)[2].name);
		Assert.True(car.FindChild("Lights").FindChild("LightsCar3").gameObject.activeSelf);
		Assert.False(car.FindChild("Lights").FindChild("LightsCar1").gameObject.activeSelf);
		Assert.Equal(1, Globals.level);
		Transform cam = GameObject.Find("Camera").transform;
		Vector3 p = cam.localPosition;
		Transform flare = GameObject.Find("StopLightL").transform.FindChild("flareObj");
		// The flare's scale is sampled now, must drop by more than 0.1 in two frames and reach
		// zero within ten more, while the camera moves off its first position.
		float s1 = flare.localScale.x;
		Program.Do("frames 2");
		Assert.True(flare.localScale.x < s1 - 0.1f);
		Program.Do("frames 10");
		Assert.Equal(0f, flare.localScale.x, 3);
		Assert.NotEqual(p, cam.localPosition);
	}

	[Fact]
	public void HelpersMathVisibilityObjectListVolumeAndMinimaps()
	{
		Fresh();
		// The angle for (-1, 0) comes back as 270 rather than -90.
		Assert.Equal(270f, MathExt.Atan2Deg(-1, 0), 3);
		GameObject a = new GameObject("a"), b = new GameObject("b");
		Assert.Equal(1, MathExt.IndexOf(new UnityEngine.Object[] { a, b }, b));
		Assert.Equal(-1, MathExt.IndexOf(new UnityEngine.Object[] { a }, b));
		// Point (1, 3) against the line through (0, 0) and (5, 0) lies 3 units off it.
		Assert.Equal(3f, MathExt.DistanceFromLine(new Vector2(1, 3), new Vector2(0, 0), new Vector2(5, 0)), 3);
		// The shadow rect moves x and y by the offset and also adds it to width and height: 10,
		// 20, 30, 40 with 2 gives 12, 22, 32, 42.
		Rect r = MathExt.ShadowRect(new Rect(10, 20, 30, 40), 2);
		Assert.Equal(new[] { 12f, 22f, 32f, 42f }, new[] { r.x, r.y, r.width, r.height });

		Camera cam = new GameObject("cam").AddComponent<Camera>();
		// Scenes.Make places the object at the given position; the new camera sits at the origin
		// with no rotation, so it sees z = 10 ahead and not z = -10 behind.
		Renderer front = Scenes.Make("front", null, 0, 0, 10).AddComponent<Renderer>();
		Renderer behind = Scenes.Make("behind", null, 0, 0, -10).AddComponent<Renderer>();
		Assert.True(front.IsVisibleFrom(cam));
		Assert.False(behind.IsVisibleFrom(cam));

		LookAtScript look = ScriptableObject.CreateInstance<LookAtScript>();
		look.AddTransObject(Scenes.Make("p", null, 1, 2, 3));
		Assert.Single(look.objectList);
		look.LogObjects();
		// The logged position uses the one-decimal Vector3 text.
		Assert.Contains("(1.0, 2.0, 3.0)", output.ToString());

		// A volume of 0 counts as muted; 0.5 does not and reads back unchanged.
		Globals.setVolume(0);
		Assert.True(Globals.getMuted());
		Globals.setVolume(0.5f);
		Assert.False(Globals.getMuted());
		Assert.Equal(0.5f, Globals.getVolume());

		// Fresh leaves loadingFrontScreen true, which gives the no-path minimap; off the front
		// screen, level 7 gives track 3, in line with the tests where levels above four are the
		// reversed runs of level minus four.
		Assert.Equal("minimapNoPath", Globals.getRacePathTex().name);
		Globals.loadingFrontScreen = false;
		Globals.level = 7;
		Assert.Equal("minimapTrack3", Globals.getRacePathTex().name);
	}

	[Fact]
	public void LevelButtonReadsLevelAfterTenCharacters()
	{
		PickScreen();
		// The characters after the first ten of the object's name, "12" here, become the level.
		Get<carSelectionMenu>("carSelectionMenu").LevelButton(new GameObject("abcdefghij12"));
		Assert.Equal(12, Globals.level);
	}

	[Fact]
	public void ChampionshipContinueReversesAboveFourAndNewClearsSave()
	{
		PickScreen();
		// A saved level 6 continues as level 2 reversed (6 - 4); a saved 3 continues as level 3
		// forward.
		PlayerPrefs.SetInt("ChampLevel", 6);
		Program.Do("click btnChampionship");
		Program.Do("click btnContinue");
		Assert.Equal(2, Globals.level);
		Assert.True(Globals.Reversed);
		PlayerPrefs.SetInt("ChampLevel", 3);
		Get<carSelectionMenu>("carSelectionMenu").ContinueLast();
		Assert.Equal(3, Globals.level);
		Assert.False(Globals.Reversed);
		Globals.Reversed = true;
		// New starts over at level 1 forward and saves 0; the reload before reading proves the 0
		// reached the prefs file, not only memory.
		Program.Do("click btnNew");
		Program.Do("frames 1");
		Assert.Equal(1, Globals.level);
		Assert.False(Globals.Reversed);
		PlayerPrefs.Reload();
		Assert.Equal(0, PlayerPrefs.GetInt("ChampLevel", -1));
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingScreenSendsLevel9ToWinScreenAndOthersToMenu()
	{
		PickScreen();
		// Level 9 skips the level info and goes on to the win screen, while level 7 goes back to
		// the main menu.
		Globals.level = 9;
		Globals.StartRace();
		Program.Do("frames 2");
		Assert.False(Get<LoadigScreenScript>("LoadingScreen").LevelInfo.activeSelf);
		Program.Do("frames 215");
		Assert.Equal("WinscreenSR2", Application.loadedLevelName);
		Globals.level = 7;
		Globals.StartRace();
		Program.Do("frames 220");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FormatTimeDashesForNegative()
	{
		Assert.Equal("--:--:--", MathExt.formatTime(-1f));
		// 83.456 s is 1 minute, 23 seconds and 45 hundredths: minutes, seconds and hundredths,
		// with the last digit dropped rather than rounded.
		Assert.Equal("01:23:45", MathExt.formatTime(83.456f));
	}

	[Fact]
	public void SwitchButtonFlipsStateAndText()
	{
		Menu();
		// switchState starts true because Fresh turns sound on, and each click flips state and
		// text together.
		btnScript sw = Get<btnScript>("btn_soundToggle");
		Program.Do("click btn_soundToggle");
		Assert.False(sw.switchState);
		Assert.Equal("Sound: Off", sw.txtMesh.text);
		Program.Do("click btn_soundToggle");
		Assert.True(sw.switchState);
		Assert.Equal("Sound: On", sw.txtMesh.text);
	}
}
