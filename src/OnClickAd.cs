/*
 * Shows or hides ConsoliAds ads when this object is enabled or clicked, depending on the chosen
 * trigger: interstitials are requested by type, and banners are shown or hidden, unless the NoAds
 * preference holds the string true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OnClickAd : MonoBehaviour, IPointerClickHandler {

	public AdTriggerType adTriggerType;

	public AdType adType;

    public AdCategory adCategory = AdCategory.Interstitial;
    /// <summary>
    /// Runs on every activation, not only the first, so an OnEnable trigger fires again each time
    /// the object is re-enabled.
    /// </summary>
    void OnEnable()
    {
        if (this.adTriggerType != AdTriggerType.OnEnable)          
            return;
        if (this.adCategory == AdCategory.Interstitial)
        {
            ShowAd();
        }
        else
        {
            UpdateBanner();
        }
    }

    private void OnClick()
    {
        if (this.adTriggerType != AdTriggerType.OnClick)
            return;
        if (this.adCategory == AdCategory.Interstitial)
        {
            ShowAd();
        }
        else
        {
            UpdateBanner();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClick();
    }

    private void UpdateBanner()
    {
        if (this.adType == AdType.ShowBanner)
        {
            // Only showing checks NoAds; hiding always runs, and the log prints even when the
            // banner was skipped.
            if (!PlayerPrefs.GetString("NoAds").Equals("true"))
                ConsoliAds.Instance.showAdmobBanner();

            print("Show Banner Ad");
        }
        else
        {
            ConsoliAds.Instance.hideAdmobBanner();
            print("Hide Banner Ad");
        }
    }
    private void ShowAd()
    {
        // The ad type is passed as its enum integer value.
        if (!PlayerPrefs.GetString("NoAds").Equals("true"))
            ConsoliAds.Instance.ShowAd((int)this.adType);

        print("Show Ad : " +this.adType.ToString());
    }
}
