using UnityEngine;


/// <summary>
/// A 3D menu button: shows its text, highlights on hover and runs its MenuBtnActions action on a click.
/// </summary>
public class btnScript: MonoBehaviour {
	
	public string txt = string.Empty;
	public string clickAction = string.Empty;
	
	public string swchBtnString = "Switch: ";
	
	public string swchBtnString_true = "On";
	public string swchBtnString_false = "Off";
	
	public bool switchState = true;
		
	
	public TextMesh txtMesh;
	public Transform btn;
	
	public bool switchBtn = false;
	
	public bool customColors = false;
	public Color txtColor;
	public Color txtHLcolor;
	
	public AudioClip overSnd;
	public AudioClip clickSnd;
	
	/// <summary>
	/// Declared but never read or written here.
	/// </summary>
	protected float clicked = 0;
	
	protected Color txtcolor;
	
	protected bool selected = false;
	
	
	
	// Use this for initialization
	void Start () {
		if (GetComponent<AudioSource>() == null) gameObject.AddComponent<AudioSource>();
		txtcolor = txtMesh.color;
		ShowText();
	}
	
	void ShowText () {
		txtMesh.text = switchBtn ? swchBtnString + (switchState ? swchBtnString_true : swchBtnString_false) : txt;
	}
	
	// Sounds play only while sound is enabled and the clip is set.
	void PlaySnd (AudioClip clip) {
		if (Globals.soundEnabled && clip != null) GetComponent<AudioSource>().PlayOneShot(clip);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnMouseEnter ()
	{
		if (customColors) txtMesh.color = txtHLcolor;
		PlaySnd(overSnd);
	}
	
	void OnMouseExit ()
	{
		if (customColors) txtMesh.color = txtcolor;
	}
	
	void OnMouseDown ()
	{
		if (switchBtn) { switchState = !switchState; ShowText(); }
		PlaySnd(clickSnd);
		MenuBtnActions.doAction(clickAction, switchState);
	}
}
