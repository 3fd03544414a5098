/*
 * Ties ads to this object's lifetime: enabling may show an interstitial and shows or hides the
 * banner by flag, and disabling always hides the banner.
 */
using UnityEngine;


public class ShowAds : MonoBehaviour {
    public bool showbanner, showInterstitial;
    void OnEnable()
    {
        // Integer Random.Range excludes 3, so about one enable in three shows an interstitial.
        if (showInterstitial && Random.Range(0, 3) == 0)
        {
            // Find returns null when no active object named Admob exists, and this line then
            // throws.
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
        }
        if(showbanner)
        {

            print("show banner.....................");
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().showBanner();
        }
        else
        {
            GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().hideBanner();
        }

    }
    void OnDisable()
    {
        
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().hideBanner();
    }
}
