// Stand-in for the ConsoliAds ad SDK: no ad is shown, each call logs what it would show.
using UnityEngine;

public enum AdTriggerType {
	OnEnable,
	OnClick,
}

public enum AdType {
	ShowBanner,
	HideBanner,
}

public enum AdCategory {
	Interstitial,
	Banner,
}

public class ConsoliAds {
	public static ConsoliAds Instance = new ConsoliAds ();

	public void ShowAd (int sceneIndex) {
		Debug.Log ("Ad: interstitial " + sceneIndex);
	}

	public void showAdmobBanner () {
		Debug.Log ("Ad: banner shown");
	}

	public void hideAdmobBanner () {
		Debug.Log ("Ad: banner hidden");
	}
}
