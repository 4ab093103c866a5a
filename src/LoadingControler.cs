using UnityEngine;
using System.Collections;

public class LoadingControler : MonoBehaviour {
 
	private float step = 0;
	public string loadingText1;
	public string loadingText2;
	public string loadingText3;
	public string loadingText4;
	public string loadingText5;
	public UILabel LoadingText;
	private float Val = 0;
	public int chnagetime = 3;
	/// <summary>
	/// Loads scene index 2 in the background while tips cycle; the interstitial ad is requested
	/// first.
	/// </summary>
	IEnumerator Start()
	{
		// Restores the volume only when the "Sound" pref is 1 or missing; any other value leaves
		// the volume as it was.
		if(PlayerPrefs.GetInt("Sound", 1)==1) AudioListener.volume = 1;
		
		AdmobAd.Instance().LoadInterstitialAd(true);
		AsyncOperation async = Application.LoadLevelAsync(2);
		yield return async;
    	Debug.Log("Loading complete");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shows the next tip every chnagetime seconds.
		Val += Time.deltaTime;
		if(Val>=chnagetime)
		{
			Val=0;
			NextStep();
		}
	}
	
	void NextStep() 
	{
		// step is already 1 on the first call, so loadingText1 is never shown; from the fifth call
		// onward the last tip stays on screen.
		step++;
		if(step>=0)
		{
			LoadingText.text = loadingText1;
		}
		if(step>=1)
		{
			LoadingText.text = loadingText2;
		}
		if(step>=2)
		{
			LoadingText.text = loadingText3;
		}
		if(step>=3)
		{
			LoadingText.text = loadingText4;
		}
		if(step>=4)
		{
			LoadingText.text = loadingText5;
		}
	}
}
