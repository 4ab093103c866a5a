using UnityEngine;

/// <summary>
/// Shows a race message in its label, in the given colour, for showTime seconds, then hides the
/// label.
/// </summary>
public class Notifction : MonoBehaviour {

	public UILabel Label;
	public float showTime = 3;

	float timeLeft = 0;

	public void SetMesage(string text, Color colour)
	{
		Label.gameObject.SetActive(true);
		Label.text = text;
		Label.color = colour;
		timeLeft = showTime;
	}

	void Update ()
	{
		if (timeLeft <= 0) return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) Label.gameObject.SetActive(false);
	}
}
