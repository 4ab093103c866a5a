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
	private float elapsed = 0;
	public int chnagetime = 3;
	/// <summary>
	/// Loads scene index 2 in the background while tips cycle; the interstitial ad is requested
	/// first.
	/// </summary>
	IEnumerator Start()
	{
		// Restores the saved "Sound" choice, on when missing, to the volume and the sound buttons.
		Globals.soundEnabled = PlayerPrefs.GetInt("Sound", 1)==1;
		AudioListener.volume = Globals.soundEnabled ? 1 : 0;
		
		AdmobAd.Instance().LoadInterstitialAd(true);
		AsyncOperation async = Application.LoadLevelAsync(2);
		yield return async;
    	Debug.Log("Loading complete");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shows the next tip every chnagetime seconds.
		elapsed += Time.deltaTime;
		if(elapsed>=chnagetime)
		{
			elapsed=0;
			NextStep();
		}
	}
	
	void NextStep() 
	{
		// The first call shows loadingText1; from the fifth call onward the last tip stays on screen.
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
		step++;
	}
}
