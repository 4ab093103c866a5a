// The race scenes Level1 ... Level4.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterRaces() { }
}
