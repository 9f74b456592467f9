using System;
using GoogleMobileAds.Api;

public class AdsManager
{
	static private InterstitialAd interstitial;
	
	static bool firstRun = true;
	
	static bool isInited;
	
	/// <summary>
	/// Safe to call repeatedly. Only the first call, or the first after destroy, creates the ad
	/// and subscribes its handlers.
	/// </summary>
	static public void init () {
		if(!isInited){
			interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
			
			// Subscribe to the AdClosed event.
			interstitial.AdClosed += AdClosedEvent;
			interstitial.AdLoaded += AdLoadedEvent;
			
			isInited = true;
		}
		
	}
	
	/// <summary>
	/// Only the first successful load is shown at once. Later loads wait for showInterestial.
	/// </summary>
	static void AdLoadedEvent(object sender, EventArgs args){
		
		if (firstRun) {
			firstRun = false;
			showInterestial ();
		}
		
	}
	
	/// <summary>
	/// Preloads the next ad as soon as one is closed.
	/// </summary>
	static void AdClosedEvent(object sender, EventArgs args){		
		
		fetch();
		
	}
	
	/// <summary>
	/// Requires init to have run first, since interstitial is otherwise null.
	/// </summary>
	public static void destroy(){
		interstitial.AdClosed -= AdClosedEvent;
		interstitial.AdLoaded -= AdLoadedEvent;
		interstitial.Destroy();
		isInited = false;
	}
	
	public static void fetch(){		
		
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}
	
	public static void showInterestial(){		
		
		if (interstitial != null && interstitial.IsLoaded()) {
			interstitial.Show();	
		}
	}
}
