/*
 * Plays whole races through the same command interface. Race boots to the menu, clicks through car
 * selection, waits for the track to load and keeps its RaceData in rd, which the Car, PD and Gui
 * shortcuts read. Go ends the intro and waits out the countdown; Finish lets the autopilot,
 * toggled with B, drive the laps and hands the car back just before the line so the player crosses
 * it. Until steps one frame at a time and returns how many it took, which tests turn into seconds
 * at 0.02 s a frame. Tests needing a saved championship level or record save PlayerPrefs, then
 * call Race with keepPrefs so the boot keeps the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceTests
{
	static StringWriter output { get { return FreshStart.output; } }
	/// <summary>
	/// Reassigned by Race and after any scene reload, because a restart builds a new RaceData, as
	/// InGameButtons checks.
	/// </summary>
	static RaceData rd;
	/// <summary>
	/// Slot 0 is the human's car: it carries the chosen colour and decal in the grid test.
	/// </summary>
	static MCar Car => rd.players[0];
	static PlayerData PD => Car.pData;
	static inGameGui Gui => Globals._inGameGui;

	static void Do(params string[] cmds) { foreach (string c in cmds) Program.Do(c); }
	/// <summary>
	/// Checks done before every frame, so it returns 0 if the condition already holds, and fails
	/// the test if max frames pass without it.
	/// </summary>
	static int Until(Func<bool> done, int max)
	{
		int n = 0;
		for (; n < max && !done(); n++) Do("frames 1");
		Assert.True(done());
		return n;
	}
	static string Out => output.ToString();
	static string Msg => Gui.Notifcation.Label.text;
	static string Row(int i, string lbl = "lbl_Name") { return Gui.Endrace.transform.FindChild("racer" + i).FindChild(lbl).GetComponent<UILabel>().text; }
	/// <summary>
	/// "00:30:00" gives 0 * 60 + 30 + 0 / 100 = 30 s; the last field is hundredths.
	/// </summary>
	static float Secs(string t) { int[] p = t.Split(':').Select(int.Parse).ToArray(); return p[0] * 60 + p[1] + p[2] / 100f; }
	static Material[] Mats(MCar c) { return c.transform.FindChild("CarGraphics").renderer.materials; }
	/// <summary>
	/// Velocities are zeroed so the moved car does not keep the speed it had where it was.
	/// </summary>
	static void Place(MCar c, float x, float y, float z, float yaw = 90)
	{
		c.transform.position = new Vector3(x, y, z);
		c.transform.eulerAngles = new Vector3(0, yaw, 0);
		c.rigidbody.velocity = c.rigidbody.angularVelocity = Vector3.zero;
	}

	// A fresh program, booted to the main menu.
	static void Boot(bool keepPrefs = false)
	{
		FreshStart.Boot(keepPrefs);
		Do("frames 420");
	}

	// Through the car selection (the buttons clicked in order, then the level's button) to the race's intro.
	static void Race(string clicks = "btnSingleRace", int level = 1, bool keepPrefs = false)
	{
		Boot(keepPrefs);
		Do("click btn_gotoPickScreen", "frames 2");
		// Buttons are comma-separated and clicked in order; level 0 skips the level button, for
		// the championship paths that start the race themselves.
		Do(clicks.Split(',').Select(b => "click " + b).ToArray());
		if (level > 0) Do("click LevelStart" + level);
		// 215 frames carry the game through the loading screen into the track's intro.
		Do("frames 215");
		rd = GameObject.Find("WaypointMaster").GetComponent<RaceData>();
	}

	/// <summary>
	/// The intro test shows the race still off 171 frames after the key and on by 181; Go asserts
	/// it is on within 180.
	/// </summary>
	static void Go() { Do("press Space", "frames 180"); Assert.True(Globals.raceIsOn); }

	// The autopilot drives the laps; the player takes the car back just before the last line.
	static void Finish()
	{
		// Only if the player still drives, so B hands the car to the autopilot instead of taking
		// it back.
		if (Car.is_player) Do("press B");
		// Waits up to 6000 frames (120 s) for the last lap, heading for waypoint 0 and within 12
		// units of it.
		Until(() => PD.lap == Globals.numberOfLaps && PD.CurrentWaypoint == rd.waypoints[0]
			&& Vector3.Distance(Car.transform.position, rd.waypoints[0].position) < 12, 6000);
		// B gives the car back to the player, so the player crosses the line.
		Do("press B");
		Until(() => Globals.playerFinished, 100);
	}

	[Fact]
	public void GridColoursDecalsAndLaps()
	{
		// Colour 0 to 1 and model 0 to 1, so the player's car should be Blue with Decal2 and the
		// LightsCar2 set.
		Race("btnNextColor,btnNextCar,btnSingleRace");
		for (int i = 0; i < 5; i++)
		{
			// Each of the five cars starts within 0.2 of its StartFowrad slot, measured in x and z
			// only, facing yaw 90.
			Vector3 d = rd.players[i].transform.position - rd.StartFowrad.GetChild(i).position;
			Assert.True(new Vector2(d.x, d.z).magnitude < 0.2f);
			Assert.InRange(rd.players[i].transform.eulerAngles.y, 89f, 91f);
		}
		Assert.Equal("Blue", Mats(Car)[0].name);
		Assert.Equal("Decal2", Mats(Car)[2].name);
		Assert.True(Car.transform.FindChild("Lights").FindChild("LightsCar2").gameObject.activeSelf);
		// Five distinct body colours and five distinct decals, so no two cars on the grid look
		// alike.
		Assert.Equal(5, rd.players.Select(p => Mats(p)[0].name).Distinct().Count());
		Assert.Equal(5, rd.players.Select(p => Mats(p)[2].name).Distinct().Count());
		Assert.Equal(3, Globals.numberOfLaps);
		// Expected length of track 1's loop, between 693 and 694.3.
		Assert.InRange(rd.trackLength, 693f, 694.3f);
	}

	[Fact]
	public void IntroShakesUntilAKeyThenCountdownStartsTheRace()
	{
		Race();
		Transform cam = GameObject.Find("CameraObj").transform;
		Vector3 p = cam.localPosition;
		Do("frames 30");
		// The intro camera shakes until a key, and snaps back to zero the frame after Space.
		Assert.NotEqual(p, cam.localPosition);
		Assert.True(Gui.predRaceHolder.activeSelf);
		Do("press Space", "frames 1");
		Assert.Equal(Vector3.zero, cam.localPosition);
		Assert.False(Gui.predRaceHolder.activeSelf);
		Assert.True(Gui.gameGuiHolder.activeSelf);
		// One engine sound line per car, five in all, and no countdown until some frames after the
		// key.
		Assert.Equal(5, Out.Split('\n').Count(l => l == "sound: engine"));
		Assert.DoesNotContain("sound: countdown", Out);
		Do("frames 30");
		Assert.Contains("sound: countdown", Out);
		Do("frames 140");
		Assert.False(Globals.raceIsOn);
		Do("frames 10");
		Assert.True(Globals.raceIsOn);
	}

	/// <summary>
	/// Reads a light under LightsCar1, the set of model 0, which Race leaves chosen.
	/// </summary>
	static float Lamp(string n) { return Car.transform.FindChild("Lights").FindChild("LightsCar1").FindChild(n).GetComponent<Light>().intensity; }

	[Fact]
	public void ThrottleBrakeReverseSteerNitroAutopilot()
	{
		Race();
		Go();
		// The position of players[1] at the start, to show the AI cars drive too.
		Vector3 max = rd.players[1].transform.position;
		Do("hold UpArrow", "frames 100");
		// After 100 frames of throttle the player is between x -40 and -25 and still on z 100, so
		// the start runs straight along x.
		Assert.InRange(Car.transform.position.x, -40f, -25f);
		Assert.InRange(Car.transform.position.z, 99.5f, 100.5f);
		Assert.True(Vector3.Distance(max, rd.players[1].transform.position) > 10);
		// Nitro with the throttle held boosts past the top speed; full lock at that speed skids and
		// smokes, turns the car left and adds no damage.
		Do("hold LeftShift");
		// Nitro lifts speed past the top speed within 200 frames; the tank reads 60 to 70 of 100
		// by then.
		Until(() => Car.forwardSpeed > Car.highSpeed + 1, 200);
		Assert.InRange(Car.nitro, 60f, 70f);
		Do("hold LeftArrow");
		Until(() => Car.smoke.gameObject.activeSelf, 30);
		// Reads CarCrashSnd's private AS_skid by reflection, so renaming that field breaks this
		// test.
		AudioSource skid = (AudioSource)typeof(CarCrashSnd).GetField("AS_skid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Car.crashSnd);
		Assert.True(skid.isPlaying);
		Do("frames 90", "release LeftArrow", "release LeftShift");
		// Later checks read only console lines written after this mark.
		int mark = Out.Length;
		// Heading +x at yaw 90, a left turn moves the car to higher z; it must end past 102 from
		// about 100, upright and unharmed.
		Assert.True(Car.transform.position.z > 102);
		Assert.Equal(0f, Car.damage);
		Assert.True(Car.transform.up.y > 0.99f);
		// Once the smoke is gone the skid has stopped, and the nitro's stop sound played once.
		Do("frames 20");
		Assert.False(Car.smoke.gameObject.activeSelf);
		Assert.False(skid.isPlaying);
		Assert.Single(Out.Substring(mark).Split('\n'), l => l == "sound: nitroStop");
		// Braking lights the stop lamps; once speed falls below -2 the car is reversing and the
		// reverse lamps take over.
		Do("release UpArrow", "hold DownArrow", "frames 10");
		Assert.True(Lamp("StopLightL") > 0.9f);
		Assert.Equal(0f, Lamp("ReverseLightL"));
		Until(() => Car.forwardSpeed < -2, 300);
		Assert.True(Lamp("ReverseLightR") > 0.9f);
		Assert.Equal(0f, Lamp("StopLightR"));
		Do("release DownArrow", "hold UpArrow");
		Until(() => Car.forwardSpeed > 15, 300);
		// With throttle released, 100 frames of autopilot keep the speed above 15, and a second B
		// returns control the next frame.
		Do("release UpArrow", "press B", "frames 100");
		Assert.False(Car.is_player);
		Assert.True(Car.forwardSpeed > 15);
		Do("press B", "frames 1");
		Assert.True(Car.is_player);
	}

	[Fact]
	public void LapsTimesPositionsHudNeedleAndMinimap()
	{
		Race();
		Go();
		// At the start the player is last of five, on lap 1 of 3, with full nitro and health and
		// no best lap.
		Assert.Equal("5th", Gui._lblPos.text);
		Assert.Equal("/5", Gui._lblPosTotal.text);
		Assert.Equal("Lap 1/3", Gui._lblPlayerLap.text);
		Assert.Equal("Nitro: 100%", Gui._lblNitro.text);
		Assert.Equal("Health : 100", Gui._lblDamage.text);
		Assert.Equal("--:--:--", Gui._lblBest.text);
		Assert.InRange(GameObject.Find("ai1").transform.localPosition.y, 1.6f, 2.2f);
		Do("press B");
		// The autopilot drives until lap 2; the first lap takes 18 to 21 s and the HUD labels show
		// the times in the formatTime form.
		Until(() => PD.lap == 2, 1500);
		Do("frames 1");
		Assert.Equal("Lap 2/3", Gui._lblPlayerLap.text);
		Assert.InRange(PD.bestLap, 18f, 21f);
		Assert.Equal(MathExt.formatTime(PD.bestLap), Gui._lblBest.text);
		Assert.Equal(MathExt.formatTime(PD.raceTime), Gui._lblTime.text);
		Assert.Equal(MathExt.formatTime(PD.lapTime), Gui._lblLapTime.text);
		Assert.Equal("1st", Gui._lblPos.text);
		float needle = GameObject.Find("Needle").transform.localEulerAngles.z;
		Assert.True(Car.forwardSpeed > 25);
		// Expected needle angle: at speed 26, 10 - 200 * 26 / 41.6 = -115 degrees; DeltaAngle lets
		// the 245 read from localEulerAngles match it.
		Assert.InRange(Mathf.DeltaAngle(needle, 10 - 200 * Car.forwardSpeed / (32 * 1.3f)), -0.5f, 0.5f);
	}

	[Fact]
	public void CameraViewsObstacleAndNitroView()
	{
		Race();
		Go();
		CameraFollowAlt rig = GameObject.Find("CameraRig").GetComponent<CameraFollowAlt>();
		Camera lens = GameObject.Find("CameraObj").GetComponent<Camera>();
		// Car at x 86 heading +x; three frames on, the behind view sits 2 to 4 units back along x.
		Place(Car, 86, 0, 100);
		Do("frames 3");
		Assert.InRange(rig.transform.position.x, 81.9f, 84f);
		// C steps the view from Behind to Hood to GTA and back to Behind.
		Do("press C", "frames 1");
		Assert.Equal(CameraFollowAlt.camType.Hood, rig.cameraView);
		// The hood view sits within 0.05 of a fixed point in the car's own space.
		Assert.True(Vector3.Distance(rig.transform.position, Car.transform.TransformPoint(new Vector3(0, 1.0718f, 0.7671f))) < 0.05f);
		Do("press C", "frames 1");
		Assert.Equal(CameraFollowAlt.camType.GTA, rig.cameraView);
		// The GTA view looks straight down from 20 to 21 units above the car.
		Assert.Equal(90f, rig.transform.eulerAngles.x, 1);
		Assert.InRange(rig.transform.position.y - Car.transform.position.y, 19.9f, 21f);
		Do("press C", "frames 1");
		Assert.Equal(CameraFollowAlt.camType.Behind, rig.cameraView);
		// Nitro widens the field of view past 63; 40 frames after it ends, it is back at 60.
		Do("hold UpArrow", "hold LeftShift", "frames 100");
		Assert.True(lens.fieldOfView > 63);
		Do("release LeftShift", "frames 40");
		Assert.Equal(60f, lens.fieldOfView, 2);
	}

	[Fact]
	public void FinishNotificationsTableAndEndScreen()
	{
		Race();
		Go();
		Finish();
		// The player's notification, the end screen replacing the HUD, and the player in row 1.
		Assert.Equal("Player finished:1", Msg);
		Assert.True(Gui._EndScreen.gameObject.activeSelf);
		Assert.False(Gui.gameGuiHolder.activeSelf);
		Assert.Equal("Player", Row(1));
		// The shown time drops the last digit, so it lies up to 0.05 s below the race time and
		// never above.
		Assert.InRange(Secs(Row(1, "lbl_time")), PD.raceTime - 0.05f, PD.raceTime);
		Assert.Equal("racer1", Gui.Endrace.Highlight.rightAnchor.target.name);
		// When the second car finishes its name enters the message and row 2, and the highlight
		// stays on the player's row.
		Until(() => Globals.lastFinished == 2, 1000);
		Assert.Equal(Row(2) + " finished:2", Msg);
		Assert.Equal("Max", Row(2));
		Assert.Equal("racer1", Gui.Endrace.Highlight.rightAnchor.target.name);
	}

	[Fact]
	public void ChampionshipWinSavesLossDoesNotContinueResumes()
	{
		// With no save the championship is a new one: track 1, forward, whatever was picked before.
		Race("btnSingleRace,btnDirection,btnChampionship", 0);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.False(rd.reversed);
		Go();
		Finish();
		Assert.True(Gui.WonChamp.activeSelf);
		Assert.False(Gui.LostChamp.activeSelf);
		// Restart reloads the track, so rd must be read again before Go.
		Do("click btnEndRestart", "frames 1");
		rd = GameObject.Find("WaypointMaster").GetComponent<RaceData>();
		Go();
		// 20 s idle before the autopilot makes the player finish too late, which shows the lost
		// panel.
		Do("frames 1000");
		Finish();
		Assert.True(Gui.LostChamp.activeSelf);
		Assert.False(Gui.WonChamp.activeSelf);
		// Continuing from the kept prefs shows the first win saved level 2, loaded forward.
		Race("btnChampionship,btnContinue", 0, true);
		Assert.Equal(2, PlayerPrefs.GetInt("ChampLevel"));
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.False(rd.reversed);
	}

	[Fact]
	public void TimeTrialClockRedFailAndNewRecord()
	{
		Race("btnTimeTrial");
		// With no record the clock starts at 115 s and counts down, and only the player's car is
		// active.
		Assert.Equal(115f, rd.raceTime);
		Assert.All(rd.players.Skip(1), p => Assert.False(p.gameObject.activeSelf));
		Go();
		Do("frames 50");
		// After the countdown and 50 more frames the clock is near 114.
		Assert.InRange(rd.raceTime, 113.5f, 114.5f);
		Assert.Equal(MathExt.formatTime(rd.raceTime), Gui._lblPlayerTime.text);
		Assert.NotEqual(Color.red, Gui._lblPlayerTime.color);
		// At 15.1 s the clock is not red yet; ten frames later, near 14.9, it is.
		rd.raceTime = 15.1f;
		Do("frames 10");
		Assert.Equal(Color.red, Gui._lblPlayerTime.color);
		// The clock stops at 0 and shows the fail message, yet with no stored record finishing
		// still wins and saves the time.
		rd.raceTime = 0.1f;
		Do("frames 10");
		Assert.Equal(0f, rd.raceTime);
		Assert.Equal("Failed to beat Record", Msg);
		Finish();
		Assert.True(Gui.TimeWin.activeSelf);
		Assert.False(Gui.TimeLose.activeSelf);
		PlayerPrefs.Reload();
		float best = PlayerPrefs.GetFloat("Best Time 1 False");
		Assert.InRange(best, PD.raceTime - 0.05f, PD.raceTime);
		// The record row shows the saved time formatted, under "Your Time", with "Old Record"
		// below.
		Assert.Equal(MathExt.formatTime(best), Row(1, "lbl_time"));
		Assert.Equal("Your Time", Row(1));
		Assert.Equal("Old Record", Row(2));
	}

	[Fact]
	public void PlayerLapBehindIsEliminated()
	{
		Race("btnElimination");
		// Elimination races run 4 laps, not 3.
		Assert.Equal(4, Globals.numberOfLaps);
		Go();
		Do("hold UpArrow", "frames 100", "release UpArrow");
		Until(() => PD.lap == 1, 400);
		// After lap 1 the player stops and waits; up to 2500 frames (50 s) let the field lap it.
		Do("hold DownArrow");
		Until(() => Car.forwardSpeed < 0.5f, 300);
		Do("release DownArrow");
		Until(() => Car.dead, 2500);
		Assert.Equal("Player Eliminated!", Msg);
		// The eliminated car leaves the count, five down to four, and damage under 100 shows it
		// was not wrecked.
		Assert.Equal(4, Globals.numberOfPlayers);
		Assert.True(Gui._DefeatScreen.gameObject.activeSelf);
		Assert.True(Gui._DefeatScreen.FindChild("Eliminated").gameObject.activeSelf);
		Assert.False(Gui._DefeatScreen.FindChild("Wrecked").gameObject.activeSelf);
		Assert.Equal(1, rd.players.Count(p => p.dead));
		Assert.True(Car.damage < 100);
	}

	[Fact]
	public void CrashAddsDamageAndWrecksThePlayer()
	{
		Race("btnTimeTrial");
		Go();
		// From 90, one crash is enough to reach 100 and wreck the car within 400 frames, between x
		// 70 and 78.
		Car.damage = 90;
		Do("hold UpArrow");
		Until(() => Car.dead, 400);
		Assert.Equal(100f, Car.damage);
		Assert.InRange(Car.transform.position.x, 70f, 78f);
		Assert.Contains("sound: crash", Out);
		Assert.Contains("sound: loser", Out);
		Assert.Equal("Health : 0", Gui._lblDamage.text);
		Assert.True(Gui._DefeatScreen.gameObject.activeSelf);
		Assert.True(Gui._DefeatScreen.FindChild("Wrecked").gameObject.activeSelf);
		Assert.False(Gui._DefeatScreen.FindChild("Eliminated").gameObject.activeSelf);
	}

	[Fact]
	public void PowerupsRefillRepairAndRespawn()
	{
		Race();
		Go();
		Transform nitro = GameObject.Find("Nitro").transform, repair = GameObject.Find("Repair").transform;
		Vector3 home = nitro.position;
		// Driving through the nitro pickup hides it below -100 and fills the tank to 100 from 10.
		Car.nitro = 10;
		Do("hold UpArrow");
		Until(() => nitro.position.y < -100, 300);
		Do("release UpArrow");
		Assert.Equal(100f, Car.nitro);
		Assert.Contains("sound: pickupNitro", Out);
		Car.damage = 50;
		// Placed on the repair pickup, damage 50 is cleared within two frames and that pickup is
		// hidden too.
		Place(Car, repair.position.x, 0, repair.position.z);
		Do("frames 2");
		Assert.Equal(0f, Car.damage);
		Assert.Contains("sound: pickupRepair", Out);
		Assert.True(repair.position.y < -100);
		// 745 to 752 frames, about 15 s at 0.02 s a frame, until the nitro pickup returns to where
		// it was.
		Assert.InRange(Until(() => nitro.position.y > 0, 800), 745, 752);
		Assert.Equal(home, nitro.position);
	}

	[Fact]
	public void PauseRampsTimeShowsMenuDimsHudAndResumes()
	{
		Race();
		Go();
		// Escape lowers timeScale gradually: between 0.5 and 0.95 after one frame, 0 after 15
		// more, and race time stops.
		Do("press Escape", "frames 1");
		Assert.True(Globals.paused());
		Assert.InRange(Time.timeScale, 0.5f, 0.95f);
		Assert.True(Gui._inGameMenu.gameObject.activeSelf);
		Assert.Equal(0.4f, Gui.gameGuiHolder.GetComponent<UIWidget>().alpha);
		Do("frames 15");
		Assert.Equal(0f, Time.timeScale);
		float t = PD.raceTime;
		Do("frames 20");
		Assert.Equal(t, PD.raceTime);
		// P resumes at once, with full time scale, menu hidden and HUD alpha back to 1 from 0.4.
		Do("press P", "frames 1");
		Assert.False(Globals.paused());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Gui._inGameMenu.gameObject.activeSelf);
		Assert.Equal(1f, Gui.gameGuiHolder.GetComponent<UIWidget>().alpha);
	}

	/// <summary>
	/// Forces the end screen on without finishing, so its buttons can be clicked.
	/// </summary>
	static void ShowEnd() { Do("frames 1"); Gui._EndScreen.gameObject.SetActive(true); }

	[Fact]
	public void InGameButtons()
	{
		Race("btnSingleRace", 4);
		Go();
		// Sound off from the pause menu mutes the listener and writes 0 to the prefs file.
		Do("press Escape", "frames 15", "click btnSound");
		Assert.Equal("Sound: OFF", GameObject.Find("btnSound").transform.FindChild("Label").GetComponent<UILabel>().text);
		Assert.Equal(0f, AudioListener.volume);
		PlayerPrefs.Reload();
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
		Do("click btnResume", "frames 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Gui._inGameMenu.gameObject.activeSelf);
		// Back to main while paused restores timeScale 1 before the loading screen runs.
		Do("press Escape", "frames 15", "click btnBackToMain", "frames 1");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Do("frames 215");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Do("click btn_gotoPickScreen", "frames 2", "click btnSingleRace", "click LevelStart4", "frames 215");
		RaceData old = GameObject.Find("WaypointMaster").GetComponent<RaceData>();
		ShowEnd();
		// Restart reloads Level4 with a new RaceData.
		Do("click btnEndRestart", "frames 1");
		Assert.Equal("Level4", Application.loadedLevelName);
		Assert.NotSame(old, GameObject.Find("WaypointMaster").GetComponent<RaceData>());
		ShowEnd();
		// From level 4 the next race is track 1 reversed.
		Do("click btnNextRace", "frames 216");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.True(GameObject.Find("WaypointMaster").GetComponent<RaceData>().reversed);
		// Run after the reversed race, the same level 4 now gives level 9, which loading sends to
		// the win screen.
		Globals.level = 4;
		ShowEnd();
		Do("click btnNextRace", "frames 1");
		Assert.Equal(9, Globals.level);
		Do("frames 215");
		Assert.Equal("WinscreenSR2", Application.loadedLevelName);
	}

	[Fact]
	public void LevelKeysAndTouchFlags()
	{
		Race("btnSingleRace", 2);
		// F1 loads the next level and F2 the previous; 216 frames are the key's frame plus the 215
		// of loading.
		Do("press F1", "frames 1");
		Assert.Equal("LoadingScreen", Application.loadedLevelName);
		Do("frames 215");
		Assert.Equal("Level3", Application.loadedLevelName);
		Do("press F2", "frames 216");
		Assert.Equal("Level2", Application.loadedLevelName);
		// The touch flags do what the keys do and are cleared once used.
		UniversalInput.SkipKey = true;
		Do("frames 216");
		Assert.Equal("Level3", Application.loadedLevelName);
		Assert.False(UniversalInput.SkipKey);
		UniversalInput.PrevKey = true;
		Do("frames 216");
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.False(UniversalInput.PrevKey);
		Go();
		UniversalInput.PauseKey = true;
		Do("frames 1");
		Assert.True(Globals.paused());
		Assert.False(UniversalInput.PauseKey);
	}

	[Fact]
	public void PositionsShareAPlaceAtEqualProgressAndFinishersKeepTheirOrder()
	{
		Race();
		MCar max = rd.players[1], lena = rd.players[2];
		Vector3 back = lena.transform.position;
		// Same x and z, different heights: equal progress, so both share 1st and the next car is
		// 3rd.
		Place(max, -5, 5, 100);
		Place(lena, -5, 9, 100);
		Do("frames 3");
		Assert.Equal(new[] { 5, 1, 1, 3, 4 }, rd.positions);
		Place(max, -12, 0.2f, 96);
		Place(lena, back.x, back.y, back.z);
		Go();
		Do("press B");
		// Up to 4500 frames for the second finisher; the player, first home, keeps 1st.
		Until(() => Globals.lastFinished == 2, 4500);
		Do("frames 2");
		Assert.True(PD.playerFinished);
		Assert.Equal(1, rd.positions[0]);
	}

	[Fact]
	public void LapCountsAtTheLineAndBestLapKeepsTheFastest()
	{
		Race();
		Go();
		Do("hold UpArrow");
		// Lap stays 0 until the car passes x -1, then counts within three frames between x 0 and
		// 0.7, and the target moves to waypoint 1.
		Until(() => Car.transform.position.x > -1, 300);
		Assert.Equal(0, PD.lap);
		Until(() => PD.lap == 1, 3);
		Assert.InRange(Car.transform.position.x, 0f, 0.7f);
		Assert.Same(rd.waypoints[1], PD.CurrentWaypoint);
		// No lap is complete yet, so best lap is still -1.
		Assert.Equal(-1f, PD.bestLap);
		Do("release UpArrow", "press B");
		// Frames times 0.02 s gives lap 1's time, which the best lap matches within 0.05.
		float lap1 = Until(() => PD.lap == 2, 1500) * 0.02f;
		Assert.InRange(PD.bestLap, lap1 - 0.05f, lap1 + 0.05f);
		// Lap 2 includes a full stop and 100 idle frames, so it is slower and the best lap stays
		// lap 1's.
		Do("press B", "hold DownArrow");
		Until(() => Car.forwardSpeed < 1, 300);
		Do("release DownArrow", "frames 100", "press B");
		Until(() => PD.lap == 3, 1500);
		Assert.InRange(PD.bestLap, lap1 - 0.05f, lap1 + 0.05f);
	}

	[Fact]
	public void WaypointTurnAnglesAndTheLineAfterSetup()
	{
		Race();
		// Expected yaws after setup: waypoint 0 at 270, waypoint 2 at 315, each nextDir at -22.5.
		Assert.Equal(270f, rd.waypoints[0].eulerAngles.y, 2);
		Assert.Equal(315f, rd.waypoints[2].eulerAngles.y, 2);
		Assert.All(rd.waypoints, w => Assert.Equal(-22.5f, w.GetComponent<Waypoint>().nextDir, 2));
	}

	[Fact]
	public void ReversedLoopKeepsWaypoint0AndStartsFromStartReverse()
	{
		Race("btnSingleRace,btnDirection");
		Assert.True(rd.reversed);
		// Numbers after the first eight characters of each name: waypoint 0 stays first, the rest
		// run backwards.
		Assert.Equal(new[] { 0, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 }, rd.waypoints.Select(w => int.Parse(w.name.Substring(8))));
		Vector3 d = Car.transform.position - rd.StartReverse.GetChild(0).position;
		Assert.True(new Vector2(d.x, d.z).magnitude < 0.2f);
		Assert.InRange(Car.transform.eulerAngles.y, 269f, 271f);
		// The arrows' texture is mirrored along x, and the camera rig faces yaw 180.
		Assert.Equal(new Vector2(-1, 1), GameObject.Find("Arrows").renderer.sharedMaterials[1].GetTextureScale("_MainTex"));
		Assert.Equal(180f, GameObject.Find("CameraRig").transform.eulerAngles.y, 1);
	}

	[Fact]
	public void ReversedChampionshipWinSavesLevelPlusFive()
	{
		Boot();
		// Saved as 6, the championship continues on Level2 reversed; winning saves 7, the level
		// plus five.
		PlayerPrefs.SetInt("ChampLevel", 6);
		PlayerPrefs.Save();
		Race("btnChampionship,btnContinue", 0, true);
		Assert.Equal("Level2", Application.loadedLevelName);
		Go();
		Finish();
		Assert.True(Gui.WonChamp.activeSelf);
		PlayerPrefs.Reload();
		Assert.Equal(7, PlayerPrefs.GetInt("ChampLevel"));
	}

	[Fact]
	public void SlowerTimeTrialKeepsTheRecord()
	{
		Boot();
		// A 30 s record makes the clock start at 30; finishing slower loses and leaves the record
		// as it was.
		PlayerPrefs.SetFloat("Best Time 1 False", 30);
		PlayerPrefs.Save();
		Race("btnTimeTrial", 1, true);
		Assert.Equal(30f, rd.raceTime);
		Go();
		Finish();
		Assert.True(Gui.TimeLose.activeSelf);
		Assert.False(Gui.TimeWin.activeSelf);
		PlayerPrefs.Reload();
		Assert.Equal(30f, PlayerPrefs.GetFloat("Best Time 1 False"));
		Assert.Equal("Record", Row(1));
		Assert.Equal("00:30:00", Row(1, "lbl_time"));
		Assert.Equal("Your Time", Row(2));
	}

	[Fact]
	public void NoEliminationAtEqualLaps()
	{
		Race("btnElimination");
		Go();
		Do("press B");
		// Every car on lap 1: nobody is a lap behind, so all five stay in.
		Until(() => rd.players.All(p => p.pData.lap == 1), 600);
		Do("frames 1");
		Assert.DoesNotContain(rd.players, p => p.dead);
		Assert.Equal(5, Globals.numberOfPlayers);
	}
}
