// Stand-in for the Admob plug-in: there is no ad network, so an interstitial request "receives" a
// blank advert, shows it and dismisses it 2 s of game time later.
using System.Collections;
using UnityEngine;

public static class AdmobAdAgent
{
	public static event System.Action OnReceiveAd;
	public static event System.Action<string> OnFailedToReceiveAd;
	public static event System.Action OnPresentScreen;
	public static event System.Action OnDismissScreen;
	public static event System.Action OnLeaveApplication;

	public static event System.Action OnReceiveAdInterstitial;
	public static event System.Action<string> OnFailedToReceiveAdInterstitial;
	public static event System.Action OnPresentScreenInterstitial;
	public static event System.Action OnDismissScreenInterstitial;
	public static event System.Action OnLeaveApplicationInterstitial;
	public static event System.Action OnAdShown;
	public static event System.Action OnAdHidden;

	/// <summary>
	/// Keeps the first listener's object across scene loads and destroys any later one.
	/// </summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject go)
	{
		if (instanceFound)
		{
			UnityEngine.Object.Destroy(go);
			return;
		}
		instanceFound = true;
		UnityEngine.Object.DontDestroyOnLoad(go);
	}

	internal static void ReceivedInterstitial() { if (OnReceiveAdInterstitial != null) OnReceiveAdInterstitial(); }
	internal static void PresentedInterstitial() { if (OnPresentScreenInterstitial != null) OnPresentScreenInterstitial(); }
	internal static void DismissedInterstitial() { if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial(); }
}

public class AdmobAd
{
	static AdmobAd instance;
	static AdmobAdRunner runner;

	public static AdmobAd Instance()
	{
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void LoadInterstitialAd(bool show)
	{
		AdmobAdAgent.ReceivedInterstitial();
		if (!show) return;
		AdmobAdAgent.PresentedInterstitial();
		if (runner == null)
		{
			GameObject go = new GameObject("AdmobAd");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<AdmobAdRunner>();
		}
		runner.StartCoroutine(Dismiss());
	}

	static IEnumerator Dismiss()
	{
		yield return new WaitForSeconds(2f);
		AdmobAdAgent.DismissedInterstitial();
	}
}

// The hidden object that runs the dismissal coroutine.
class AdmobAdRunner : MonoBehaviour
{
}
