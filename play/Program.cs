// The start: does the engine host's part. It registers each scene's builder, loads scene 0 and
// reads commands, one a line, from standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Boot runs first so that the Loader scene exists before any command reads or touches its
		// objects.
		Boot();
		// The loop ends at the end of input or once Engine.quit is set, which is checked before
		// each read.
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Do(line);
	}

	public static void Boot()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("Loader");
	}

	public static void Do(string line)
	{
		// Splits on the first space only, so a name after click or hover may hold spaces: "click
		// btn Resume" gives the command "click" and the argument "btn Resume".
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			case "frames":
				// A count of zero or less runs no frame, a count that is not a number makes
				// int.Parse throw, and the loop stops early once a frame sets Engine.quit.
				for (int i = int.Parse(arg); i > 0 && !Engine.quit; i--) Engine.Frame();
				break;
			case "press": Input.Press(Key(arg)); break;
			case "hold": Input.Hold(Key(arg)); break;
			case "release": Input.Release(Key(arg)); break;
			case "click": Send(arg, "OnMouseDown", "OnClick"); break;
			case "hover":
				// The previously entered object gets OnMouseExit before the new one gets
				// OnMouseEnter; an unknown name leaves hovered null, so no exit is sent for it
				// later.
				if (hovered) Engine.Send(hovered, "OnMouseExit");
				hovered = Send(arg, "OnMouseEnter");
				break;
			case "screen": Console.Write(Screen()); break;
			case "": break;
			default: Console.WriteLine("commands: frames N, press KEY, hold KEY, release KEY, click NAME, hover NAME, screen"); break;
		}
	}

	static GameObject hovered;

	/// <summary>
	/// Matches the key name ignoring case, so "leftshift" gives KeyCode.LeftShift; an unknown name
	/// throws.
	/// </summary>
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	static GameObject Send(string name, params string[] messages)
	{
		GameObject go = GameObject.Find(name);
		if (!go) { Console.WriteLine("no active object " + name); return null; }
		foreach (string m in messages) Engine.Send(go, m);
		return go;
	}

	// The scene's name and each active label and text mesh, by its path, with its text.
	public static string Screen()
	{
		string s = "scene " + Application.loadedLevelName + "\n";
		foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			UILabel l = go.GetComponent<UILabel>();
			TextMesh t = go.GetComponent<TextMesh>();
			// A label counts only while enabled, a text mesh always; with both present the label's
			// text wins, and line breaks become " | " so each object stays on one output line.
			if ((l && l.enabled) || t) s += "  " + Path(go.transform) + ": " + (l ? l.text : t.text).Replace("\n", " | ") + "\n";
		}
		return s;
	}

	/// <summary>
	/// Builds the path root first, e.g. "_InGameGUI/HUD/Time".
	/// </summary>
	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}
