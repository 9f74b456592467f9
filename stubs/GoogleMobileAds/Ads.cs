// Stand-in for the mobile ad service (GoogleMobileAds.Api): no network. LoadAd makes the ad loaded at
// once; Show prints that it was shown and the user closes it at once.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		string _adUnitId;
		bool _loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { _adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			_loaded = true;
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded() { return _loaded; }

		public void Show()
		{
			if (!_loaded) return;
			_loaded = false;
			Console.WriteLine("Interstitial ad shown (" + _adUnitId + ")");
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { _loaded = false; }
	}
}
