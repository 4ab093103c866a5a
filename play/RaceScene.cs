// The race scenes Level1 ... Level4: ground, a waypoint loop, five cars (the player at 0), the
// camera rig, powerups, arrows and the in-game GUI with all that inGameGui looks up.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterRaces()
	{
		// All four race scenes share the one builder, so Level1 to Level4 get the same track.
		for (int i = 1; i <= 4; i++) Engine.Register("Level" + i, Race);
	}

	/// <summary>
	/// The waypoint circle's radius; waypoints, powerups, start grid and wall all sit at or near
	/// this distance from the origin.
	/// </summary>
	public const float Radius = 100f;
	/// <summary>
	/// Index 0 is the player; the index also sets each car's top speed in RaceCar.
	/// </summary>
	static readonly string[] drivers = { "Player", "Max", "Lena", "Ivo", "Sara" };

	static void Race()
	{
		// Centred half a unit down with a height of 1, so the ground's top face lies at y = 0.
		BoxCollider ground = Make("Ground", null, 0, -0.5f).AddComponent<BoxCollider>();
		ground.size = new Vector3(1000, 1, 1000);
		// Straight ahead of the start, off the circle: the wall that a car driven straight meets.
		GameObject wall = Make("Obstacle", null, 80, 1.5f, Radius);
		wall.layer = 10;
		// The box is 20 long along z, so it spans z 90 to 110 at x = 80, across the circle's line
		// at z = Radius.
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 3, 20);

		GameObject master = Make("WaypointMaster");
		master.tag = "WaypointMaster";
		RaceData rd = master.AddComponent<RaceData>();
		rd.numberOfLaps = 3;
		// Angle a runs from +z toward +x: waypoint 0 sits at (0, 0, 100), waypoint 4 at (100, 0,
		// 0) and waypoint 8 at (0, 0, -100).
		rd.waypoints = new Transform[16];
		for (int i = 0; i < rd.waypoints.Length; i++)
		{
			float a = 2 * Mathf.PI * i / rd.waypoints.Length;
			rd.waypoints[i] = Make("Waypoint" + i, master.transform, Radius * Mathf.Sin(a), 0, Radius * Mathf.Cos(a)).transform;
			rd.waypoints[i].gameObject.AddComponent<Waypoint>();
		}
		// Both start objects stay at the origin; the grid slots below hang off them as children.
		rd.StartFowrad = Make("StartFowrad").transform;
		rd.StartReverse = Make("StartReverse").transform;
		rd.players = new MCar[drivers.Length];
		for (int i = 0; i < drivers.Length; i++)
		{
			// The opponents start ahead, fastest first; the player at the back.
			float back = 12 + 9 * ((i + 4) % 5), side = i == 0 ? 0 : (i % 2 == 0 ? 4 : -4) * (i + 1) / 2;
			// Traced: back is 48, 12, 21, 30, 39 and side is 0, -4, 6, -8, 10 for i = 0 to 4
			// (integer arithmetic); the forward slot at x = -back faces +x after the 90° turn, the
			// reverse slot mirrors it at x = +back facing -x.
			Make("Grid" + i, rd.StartFowrad, -back, 0.2f, Radius + side).transform.localEulerAngles = new Vector3(0, 90, 0);
			Make("Grid" + i, rd.StartReverse, back, 0.2f, Radius + side).transform.localEulerAngles = new Vector3(0, -90, 0);
			rd.players[i] = RaceCar(drivers[i], i);
			// The autopilot keeps the grid's side offset as its line around the loop; the player's
			// lane is 0.
			rd.players[i].lane = side;
		}
		Make("DummyHelper");

		// Angles are in radians on the waypoints' convention: Nitro lands near (14.9, 1, 98.9) and
		// Repair near (38.9, 1, 92.1), by waypoint 1 at about 0.39 rad.
		Powerup("Nitro", Powerups.powerupType.Nitro, 0.15f);
		Powerup("Repair", Powerups.powerupType.Repair, 0.4f);
		Graphics("Arrows", null, new Material("ArrowFrame"), new Material("Arrows")).gameObject.AddComponent<StreliceAnim>();

		GameObject rig = Make("CameraRig");
		// The camera rides on the rig at local (0, 3, -8), and CameraFollowAlt is added to the
		// rig, not to the camera.
		GameObject cam = Make("CameraObj", rig.transform, 0, 3, -8);
		HandHeldCamera(cam);
		rig.AddComponent<CameraFollowAlt>();

		InGameGui();
	}

	static void Powerup(string name, Powerups.powerupType type, float angle)
	{
		GameObject p = Make(name, null, Radius * Mathf.Sin(angle), 1, Radius * Mathf.Cos(angle));
		BoxCollider box = p.AddComponent<BoxCollider>();
		// A trigger, so a car drives through it and MCar.OnTriggerEnter picks it up; the car's
		// Rigidbody makes the trigger events fire.
		box.isTrigger = true;
		box.size = new Vector3(3, 3, 3);
		p.AddComponent<Powerups>().pupType = type;
		// Empty children, present only so they can be found by name.
		Make("Sphere", p.transform);
		Make("icon", p.transform);
	}

	static MCar RaceCar(string driver, int index)
	{
		GameObject car = Car("Car" + index);
		Rigidbody rb = car.AddComponent<Rigidbody>();
		rb.mass = 1000;
		// The centre of mass near the ground that the wheels touch, with stiff springs and little grip
		// once a wheel slides, keeps the car on its wheels in a full-lock turn.
		rb.centerOfMass = new Vector3(0, -0.2f, 0);
		BoxCollider box = car.AddComponent<BoxCollider>();
		// The box spans 0.6 to 1.4 above the car's origin, while the wheels at 0.45 with radius
		// 0.35 reach down to 0.1.
		box.center = new Vector3(0, 1f, 0);
		box.size = new Vector3(1.8f, 0.8f, 4);
		// PlayerData goes on before MCar, so MCar.Awake's GetComponent finds it when AddComponent
		// runs Awake.
		car.AddComponent<PlayerData>();
		MCar m = car.AddComponent<MCar>();
		// Only car 0 reads the keys; the others use the autopilot.
		m.is_player = index == 0;
		m._DriverName = driver;
		// The player gets 32 and the opponents 28, 27, 26, 25 for indices 1 to 4.
		m.highSpeed = index == 0 ? 32 : 29 - index;
		m.engineSnd = Clip("engine", 1000);
		m.wheels = new MWheel[4];
		string[] names = { "WheelFL", "WheelFR", "WheelRL", "WheelRR" };
		for (int i = 0; i < 4; i++)
		{
			// Even indices are left (x -0.8) and the first two are front (z +1.3), matching MCar
			// steering wheels 0 and 1 and driving 2 and 3.
			GameObject w = Make(names[i], car.transform, i % 2 == 0 ? -0.8f : 0.8f, 0.45f, i < 2 ? 1.3f : -1.3f);
			Make("Graphics", w.transform);
			MWheel mw = w.AddComponent<MWheel>();
			mw.wheelRadius = 0.35f;
			mw.suspensionRange = 0.4f;
			mw.suspensionForce = 200;
			mw.sidewaysSlipVelocity = 10;
			mw.sidewaysSlipForce = 40;
			mw.sidewaysSlipFriction = 10;
			mw.frictionSmoothing = 0.1f;
			m.wheels[i] = mw;
		}
		CarCrashSnd snd = Make("CrashSnd", car.transform).AddComponent<CarCrashSnd>();
		snd.crashSndLO = Clip("crashLow");
		snd.crashSndHI = Clip("crashHigh");
		// Clip lengths set how long the audio source reports isPlaying after each sound starts.
		snd.Skid = Clip("skid", 2);
		snd.nitroSnd = Clip("nitro", 3);
		snd.nitroStop = Clip("nitroStop");
		m.crashSnd = snd;
		m.smoke = Make("Smoke", car.transform).transform;
		// Starts hidden; MCar.shootSmoke shows it and MCar.Update hides it once smokeTime runs
		// out.
		m.smoke.gameObject.SetActive(false);
		return m;
	}

	static GameObject GameButton(string name, Transform parent, inGameButtonActions.carMenu action)
	{
		GameObject b = Make(name, parent);
		b.AddComponent<inGameButtonActions>().action = action;
		// Drops the first three characters of the name, so "btnResume" is labelled "Resume"; a
		// name shorter than three characters would throw.
		Label("Label", b.transform, name.Substring(3));
		return b;
	}

	static void InGameGui()
	{
		GameObject root = Make("_InGameGUI");
		root.AddComponent<AudioSource>();
		inGameGui g = root.AddComponent<inGameGui>();
		// The countdown clip is 3.5 s long, so isPlaying stays true for that long after it starts.
		g.sndCountdown = Clip("countdown", 3.5f);
		g.sndNotification = Clip("notification");
		g.sndWiner = Clip("winner");
		g.sndLooser = Clip("loser");
		g.sndPickupNitro = Clip("pickupNitro");
		g.sndPickupRepair = Clip("pickupRepair");

		g.predRaceHolder = Make("PreRace", root.transform);
		g._lbInfo = Label("Info", g.predRaceHolder.transform);
		g.TutorialLevel = Label("Tutorial", g.predRaceHolder.transform);
		g.TutText = new[] { "Win the race to go on to the next track", "Beat the record before the clock runs out",
			"The last car of each lap is eliminated", "Win the race" };
		Label("PressKey", g.predRaceHolder.transform, "Press any key to start");

		g.gameGuiHolder = Make("HUD", root.transform);
		g.gameGuiHolder.AddComponent<UIWidget>();
		Transform hud = g.gameGuiHolder.transform;
		g._lblTime = Label("Time", hud);
		g._lblLapTime = Label("LapTime", hud);
		g._lblBest = Label("BestLap", hud);
		g._lblPos = Label("Pos", hud);
		// Only the position label gets a right anchor, targeting the HUD.
		g._lblPos.rightAnchor.target = hud;
		g._lblPosSuf = Label("PosSuffix", hud);
		g._lblPosTotal = Label("PosTotal", hud);
		g._lblDamage = Label("Health", hud);
		g._lblPlayerLap = Label("Lap", hud);
		g._lblPlayerTime = Label("RaceTime", hud);
		g._lblNitro = Label("Nitro", hud);
		g._NitroBar = Make("NitroBar", hud).AddComponent<UIProgressBar>();
		g._HpBar = Make("HealthBar", hud).AddComponent<UIProgressBar>();
		g.nitroBar = g._NitroBar.transform;
		// The tweener stays disabled until PlayForward enables it.
		Label("lbl_3", hud, "3 2 1 GO").gameObject.AddComponent<UITweener>().enabled = false;
		g._spdMeter = Make("Needle", hud).AddComponent<spdMeter>();
		g._gps = Make("Minimap", hud).AddComponent<gpsMinimap>();
		Graphics("circle", g._gps.transform, new Material("Minimap"));
		// Four minimap dots, ai1 to ai4, one for each opponent in drivers.
		for (int i = 1; i <= 4; i++) Graphics("ai" + i, g._gps.transform, new Material("Dot"));
		Make("lines", root.transform).AddComponent<NitroLines>();

		g.Notifcation = Make("Notification", root.transform).AddComponent<Notifction>();
		g.Notifcation.Label = Label("Message", g.Notifcation.transform);
		// Hidden until Notifction.SetMesage shows it; Notifction hides it again after showTime
		// seconds.
		g.Notifcation.Label.gameObject.SetActive(false);

		g._inGameMenu = Make("PauseMenu", root.transform).transform;
		GameButton("btnResume", g._inGameMenu, inGameButtonActions.carMenu.Resume);
		GameButton("btnRestart", g._inGameMenu, inGameButtonActions.carMenu.RestertRace);
		GameButton("btnBackToMain", g._inGameMenu, inGameButtonActions.carMenu.BackToMain);
		GameButton("btnSound", g._inGameMenu, inGameButtonActions.carMenu.soundToggle);

		g._EndScreen = Make("EndScreen", root.transform).transform;
		g.Endrace = Make("EndRaceTable", g._EndScreen).AddComponent<EndRaceTable>();
		// Five rows, racer1 to racer5, one for each driver; each row's TweenPosition starts
		// disabled.
		for (int i = 1; i <= 5; i++)
		{
			Transform row = Make("racer" + i, g.Endrace.transform).transform;
			row.gameObject.AddComponent<TweenPosition>().enabled = false;
			Make("ico", row).AddComponent<UISprite>();
			Label("lbl_Name", row);
			Label("lbl_time", row);
			Label("lbl_bestlap", row);
		}
		g.Endrace.Highlight = Make("Highlight", g.Endrace.transform).AddComponent<UISprite>();
		g.WonChamp = Label("WonChamp", g._EndScreen, "Championship race won!").gameObject;
		g.LostChamp = Label("LostChamp", g._EndScreen, "Championship race lost").gameObject;
		g.TimeWin = Label("TimeWin", g._EndScreen, "New record!").gameObject;
		g.TimeLose = Label("TimeLose", g._EndScreen, "Record not beaten").gameObject;
		// All four outcome labels start hidden.
		foreach (GameObject o in new[] { g.WonChamp, g.LostChamp, g.TimeWin, g.TimeLose }) o.SetActive(false);
		g._BtnNext = GameButton("btnNextRace", g._EndScreen, inGameButtonActions.carMenu.NextRace).AddComponent<UIWidget>();
		// GameButton names its label child "Label", which is what this lookup finds; its text is
		// "NextRace".
		g._lbNextrace = g._BtnNext.transform.FindChild("Label").GetComponent<UILabel>();
		GameButton("btnEndRestart", g._EndScreen, inGameButtonActions.carMenu.RestertRace);
		GameButton("btnEndMain", g._EndScreen, inGameButtonActions.carMenu.BackToMain);

		g._DefeatScreen = Make("DefeatScreen", root.transform).transform;
		Label("Eliminated", g._DefeatScreen, "Eliminated!");
		Label("Wrecked", g._DefeatScreen, "Wrecked!");
		GameButton("btnDefeatRestart", g._DefeatScreen, inGameButtonActions.carMenu.RestertRace);
		GameButton("btnDefeatMain", g._DefeatScreen, inGameButtonActions.carMenu.BackToMain);
	}
}
