// The scenes, built in code: each builder creates only the objects, components, children and
// inspector values that the game's scripts look up.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		// The list fixes each scene's build index: Loader is 0 and Level1 to Level4 are 4 to 7.
		Engine.SetBuildOrder("Loader", "MainMenu", "LoadingScreen", "carSelectionScreen", "Level1", "Level2", "Level3", "Level4", "WinscreenSR2", "FrontScreen3D");
		Engine.Register("Loader", Loader);
		Engine.Register("MainMenu", MainMenu);
		// FrontScreen3D reuses the main menu's builder, so both names build the same scene.
		Engine.Register("FrontScreen3D", MainMenu);
		Engine.Register("LoadingScreen", LoadingScreen);
		Engine.Register("carSelectionScreen", CarSelection);
		Engine.Register("WinscreenSR2", WinScreen);
		// Level1 to Level4 are registered by the race half of this class.
		RegisterRaces();
	}

	// Paints and decals: five decals for the five light sets, and a paint for each racer.
	static readonly Material[] colors = Materials("Red", "Blue", "Green", "Yellow", "White", "Black");
	/// <summary>
	/// The five decals are tinted with the first five colours, red through white.
	/// </summary>
	static readonly Material[] decals = Materials("Decal1", "Decal2", "Decal3", "Decal4", "Decal5");
	static Material[] Materials(params string[] names)
	{
		Color[] c = { Color.red, Color.blue, Color.green, Color.yellow, Color.white, Color.black };
		// Each material takes the colour at its name's position in the list; Array.IndexOf returns
		// the first match, so names must be distinct, and a seventh name would index past the
		// colour table.
		return Array.ConvertAll(names, n => new Material(n) { color = c[Array.IndexOf(names, n)] });
	}

	public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// Parenting before setting localPosition makes x, y, z relative to the parent; a null
		// parent leaves the object at the root, where local and world coincide.
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Creates the named object at its parent's origin and returns only the new component.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new() { return Make(name, parent).AddComponent<T>(); }

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>
	/// The length, 1 s by default, is how long an audio source reports isPlaying after the clip
	/// starts.
	/// </summary>
	static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

	static Renderer Graphics(string name, Transform parent, params Material[] mats)
	{
		Renderer r = Add<Renderer>(name, parent);
		// Slot order matters: on CarGraphics slot 0 holds the paint and slot 2 the decal, which
		// BikeSelectionRoom and MCar.SetColor overwrite.
		r.sharedMaterials = mats;
		return r;
	}

	// An NGUI button wired in the inspector to a method: its OnClick calls that method.
	public class Wire : MonoBehaviour
	{
		public Action action;
		void OnClick() { action(); }
	}

	static GameObject Button(string name, Transform parent, Action action)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Wire>().action = action;
		// The label repeats the object's name, e.g. "btnNextCar".
		Label("Label", go.transform, name);
		return go;
	}

	static btnScript MenuButton(string action, string txt, Transform parent, bool switchBtn = false)
	{
		// The object is named "btn_" plus the action, e.g. "btn_newGame", which is the name the
		// click command takes.
		GameObject go = Make("btn_" + action, parent);
		go.AddComponent<AudioSource>();
		btnScript b = go.AddComponent<btnScript>();
		b.txt = txt;
		b.clickAction = action;
		b.switchBtn = switchBtn;
		b.swchBtnString = txt;
		// The switch state is copied from Globals.soundEnabled when the scene is built.
		b.switchState = Globals.soundEnabled;
		b.customColors = true;
		b.txtHLcolor = Color.yellow;
		b.overSnd = Clip("menuOver", 0.2f);
		b.clickSnd = Clip("menuClick", 0.2f);
		b.txtMesh = Add<TextMesh>("Text", go.transform);
		b.btn = go.transform;
		return b;
	}

	// A car's body: CarGraphics with paint, glass and decal, and the five light sets.
	public static GameObject Car(string name, Transform parent = null)
	{
		GameObject car = Make(name, parent);
		// A fresh car shows the first paint (red), glass in slot 1 and the first decal.
		Graphics("CarGraphics", car.transform, colors[0], new Material("Glass"), decals[0]);
		Transform lights = Make("Lights", car.transform).transform;
		// Five light sets, LightsCar1 to LightsCar5; MCar.SetColor turns on set lightsPres + 1, so
		// lightsPres runs 0 to 4.
		for (int i = 1; i <= 5; i++)
		{
			GameObject set = Make("LightsCar" + i, lights);
			foreach (string n in new[] { "StopLightL", "StopLightR", "ReverseLightL", "ReverseLightR" })
			{
				// Names ending in "L" go to the left at x -0.6; each light sits at the rear (z
				// -2), turned 180° to face backwards.
				GameObject l = Make(n, set.transform, n.EndsWith("L") ? -0.6f : 0.6f, 0.5f, -2f);
				l.transform.localEulerAngles = new Vector3(0, 180, 0);
				l.AddComponent<Light>();
				l.AddComponent<LensFlareLight>();
				Graphics("flareObj", l.transform, new Material("Flare"));
				Make("Sphere", l.transform);
				// Every light and set starts inactive; SetColor reactivates the chosen set and its
				// four lights.
				l.SetActive(false);
			}
			set.SetActive(false);
		}
		return car;
	}

	static void Loader()
	{
		LoadingControler lc = Add<LoadingControler>("LoadingControler");
		lc.LoadingText = Label("LoadingText", Make("UI Root").transform, "Loading...");
		lc.loadingText1 = "Tip: hold the arrows or WASD to drive";
		lc.loadingText2 = "Tip: LeftShift fires the nitro";
		lc.loadingText3 = "Tip: C changes the camera";
		lc.loadingText4 = "Tip: Escape or P pauses the race";
		lc.loadingText5 = "Tip: pick up wrenches to repair your car";
		Add<AdmobAdListener>("AdmobAdListener");
	}

	static void LoadingScreen()
	{
		Transform ui = Make("UI Root").transform;
		LoadigScreenScript ls = Add<LoadigScreenScript>("LoadingScreen");
		ls.Map = Add<UITexture>("Map", ui);
		ls.LevelInfo = Make("LevelInfo", ui);
		ls.Info = Label("Info", ls.LevelInfo.transform);
		Label("Loading", ui, "LOADING...");
	}

	static BikeSelectionRoom Room(Transform parent)
	{
		BikeSelectionRoom room = Add<BikeSelectionRoom>("BikeSelectionRoom", parent);
		room.colors = colors;
		room.decals = decals;
		// The car is a child of the room, and ShowChoice finds its "CarGraphics" child through it.
		room.car = Car("Car", room.transform).transform;
		return room;
	}

	static void MainMenu()
	{
		GameObject rig = Make("FrontScreenCamera");
		rig.AddComponent<FrontScreenCamera>();
		Make("Main Camera", rig.transform, 0, 2, -8).AddComponent<Camera>();
		GameObject menu = Make("MainMenu");
		menu.AddComponent<Animation>().Play();
		menu.AddComponent<MainMenu>();
		Transform menus = Make("Menus").transform;
		menus.gameObject.AddComponent<Animation>();
		Room(null);
		MenuButton("newGame", "New Game", menus);
		MenuButton("gotoPickScreen", "Pick a Car", menus);
		MenuButton("startrace", "Quick Race", menus);
		// Only the sound button is a switch; its text "Sound: " is kept as swchBtnString too.
		MenuButton("soundToggle", "Sound: ", menus, true);
		MenuButton("quitGame", "Quit", menus);
		MenuButton("backToMain", "Main Menu", menus);
		MenuButton("resume", "Resume", menus);
		MenuButton("restart", "Restart", menus);
		MenuButton("nextrace", "Next Race", menus);
		MenuButton("playerColorNext", "Next Colour", menus);
		MenuButton("playerColorPrev", "Previous Colour", menus);
	}

	static void CarSelection()
	{
		Transform ui = Make("UI Root").transform;
		carSelectionMenu m = Add<carSelectionMenu>("carSelectionMenu");
		// The same room builder as the main menu, here held as the selection menu's CarSelect.
		m.CarSelect = Room(null);
		m.Start = Make("Start", ui);
		m.LevelSelectPan = Make("LevelSelectPan", ui);
		m.NewOrContinue = Make("NewOrContinue", ui);
		m.Type = Label("Type", m.LevelSelectPan.transform, "Single Race");
		m.Direction = Label("Direction", m.LevelSelectPan.transform, "Normal");
		Button("btnNextCar", ui, m.nextCar);
		Button("btnPrevCar", ui, m.prevCar);
		Button("btnNextColor", ui, m.nextColor);
		Button("btnPrevColor", ui, m.prevColor);
		Button("btnChampionship", m.Start.transform, m.startRace);
		Button("btnSingleRace", m.Start.transform, m.LevelSelect);
		Button("btnTimeTrial", m.Start.transform, m.TimeTrial);
		Button("btnElimination", m.Start.transform, m.Elimination);
		Button("btnNew", m.NewOrContinue.transform, m.StartNew);
		Button("btnContinue", m.NewOrContinue.transform, m.ContinueLast);
		Button("btnDirection", m.LevelSelectPan.transform, m.ReveseDirection);
		for (int i = 1; i <= 4; i++)
		{
			GameObject b = null;
			// b is declared inside the loop, so each lambda captures its own variable; it is
			// assigned once Button returns and read only on a click, so LevelButton receives that
			// button's own object.
			b = Button("LevelStart" + i, m.LevelSelectPan.transform, () => m.LevelButton(b));
		}
		MenuButton("playerColorNext", "Next Colour", ui);
		MenuButton("playerColorPrev", "Previous Colour", ui);
		// The panels are hidden after their buttons are built, so GameObject.Find cannot reach
		// those buttons until a panel is shown.
		m.LevelSelectPan.SetActive(false);
		m.NewOrContinue.SetActive(false);
	}

	static void WinScreen()
	{
		Car("Car").AddComponent<CarWinScreen>();
		// The camera stands 2 up and 8 back from the car at the origin.
		GameObject cam = Make("Camera", null, 0, 2, -8);
		HandHeldCamera(cam);
		MenuButton("backToMain", "Main Menu", null);
	}

	// A camera with a small hand-held shake.
	static void HandHeldCamera(GameObject cam)
	{
		cam.AddComponent<Camera>();
		HandHoldCameraFX fx = cam.AddComponent<HandHoldCameraFX>();
		fx.drunkRotation = new Vector3(2, 2, 1);
		fx.drunkPosition = new Vector3(0.2f, 0.2f, 0.2f);
	}
}
