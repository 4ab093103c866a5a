// Stand-in for the analytics plug-in: an event hit is printed as one line instead of being sent.
using UnityEngine;

public class Analytics
{
	public static readonly Analytics gua = new Analytics();

	public void sendEventHit(string category, string action, string label, int value)
	{
		Debug.Log("analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
