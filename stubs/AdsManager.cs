// Stand-in for the ad service: it shows no ads and keeps the state it is given. Ads should show
// until RemoveAds.
public class AdsManager {

	public static readonly AdsManager Instance = new AdsManager();

	public bool shouldShowAds = true;
	public bool bannerShown;
	public bool interstitialCached;

	public void HideBanner () {
		bannerShown = false;
	}

	public void CacheInterstitial () {
		interstitialCached = true;
	}

	// Loads a banner, shown at once when asked.
	public void CacheBanner (bool show) {
		bannerShown = show;
	}

	public void RemoveAds () {
		shouldShowAds = false;
		bannerShown = false;
		interstitialCached = false;
	}
}
