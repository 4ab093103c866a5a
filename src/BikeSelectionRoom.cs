using UnityEngine;

/// <summary>
/// Publishes the paint and decal materials and steps the player's choice of them (wrapping both
/// ways), showing the choice on its car.
/// </summary>
public class BikeSelectionRoom : MonoBehaviour {

	public Material[] colors;
	public Material[] decals;
	public Transform car;

	// Awake, so the materials are published before any Start reads them.
	void Awake ()
	{
		Globals.playerColors = colors;
		Globals.playerDecals = decals;
	}

	void Start ()
	{
		ShowChoice();
	}

	public void NextModel ()
	{
		Globals.chosenModel = Step(Globals.chosenModel, 1, decals.Length);
		ShowChoice();
	}

	public void PreviousModel ()
	{
		Globals.chosenModel = Step(Globals.chosenModel, -1, decals.Length);
		ShowChoice();
	}

	public void NextColor ()
	{
		Globals.chosenColor = Step(Globals.chosenColor, 1, colors.Length);
		ShowChoice();
	}

	public void PreviousColor ()
	{
		Globals.chosenColor = Step(Globals.chosenColor, -1, colors.Length);
		ShowChoice();
	}

	static int Step (int index, int by, int count)
	{
		return ((index + by) % count + count) % count;
	}

	// Material slot 0 holds the paint and slot 2 the decal, as in CarWinScreen.SetColor.
	void ShowChoice ()
	{
		Renderer r = car.FindChild("CarGraphics").renderer;
		Material[] mat = r.materials;
		mat[0] = colors[Globals.chosenColor];
		mat[2] = decals[Globals.chosenModel];
		r.materials = mat;
	}
}
