using UnityEngine;

/// <summary>
/// Receives the Admob Ad Events and responds as necessary.
/// 
/// To use this listener simply create an emtpy game object in your Scene.
/// Attach this script to that object.
/// You can then check the console window in Unity when events are fired.
/// </summary>
public class AdmobAdListener : MonoBehaviour {

	//Setting this value to false will prevent output of the debug lines.
	public bool debug = true;
	
	//Ensure the the gameObject is not destroyed when the plugin scene changes.
	private static bool _instanceFound = false;
	
	/// <summary>
	/// Only the first listener is retained across scene changes so events do not fire twice.
	/// </summary>
	void Awake ()
	{
		// Make sure this game object is the only AdmobListener game object
		// As we don't want events firing multiple times.
		AdmobAdAgent.RetainGameObject(ref _instanceFound, this.gameObject);
		
		//Make sure the plugin is initialised
		AdmobAd.Instance();
	}
	
	/// <summary>
	/// Every handler added here must be removed in OnDisable, otherwise a disabled or destroyed
	/// listener would still receive events.
	/// </summary>
	void OnEnable()
	{
		AdmobAdAgent.OnReceiveAd += OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen += OnPresentScreen;
		AdmobAdAgent.OnDismissScreen += OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown += OnAdShown;
		AdmobAdAgent.OnAdHidden += OnAdHidden;
	}
	
	void OnDisable()
	{
		AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;
		
		AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown -= OnAdShown;
		AdmobAdAgent.OnAdHidden -= OnAdHidden;
	}
		
	#region Banner Events
	void OnReceiveAd()
	{
		// The banner handlers only log and run only when debug is set.
		if(debug) Debug.Log(GetType().ToString() + " - OnReceiveAd() Fired.");
	}
	
	void OnFailedToReceiveAd(string err)
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnFailedToReceiveAd() Fired. Error: " + err);
	}
	
	void OnPresentScreen()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnPresentScreen() Fired.");
	}
	
	void OnDismissScreen()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnDismissScreen() Fired.");
	}
	
	void OnLeaveApplication()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnLeaveApplication() Fired.");
	}
	#endregion
	
	#region Interstitial Events
	void OnReceiveAdInterstitial()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired.");
	}
	
	void OnFailedToReceiveAdInterstitial(string err)
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
	}
	
	/// <summary>
	/// Besides logging, an interstitial shown is sent as an analytics event with the current scene
	/// name, whether or not debug is on.
	/// </summary>
	void OnPresentScreenInterstitial()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired.");
		Analytics.gua.sendEventHit("Admob", "User Sees advert", Application.loadedLevelName, -1);
	}
	
	void OnDismissScreenInterstitial()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired.");
	}
	
	/// <summary>
	/// Leaving the app from an interstitial is recorded as a click on the advert.
	/// </summary>
	void OnLeaveApplicationInterstitial()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnLeaveApplicationInterstitial() Fired.");
		Analytics.gua.sendEventHit("Admob", "UserClicked advert", Application.loadedLevelName, -1);
	}
	
	void OnAdShown()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnAdShown() Fired.");
	}
	
	void OnAdHidden()
	{
		if(debug) Debug.Log(GetType().ToString() + " - OnAdHidden() Fired.");
	}
	#endregion
}
