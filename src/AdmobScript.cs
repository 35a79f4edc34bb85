/*
 * Requests a smart-size banner ad anchored to the bottom of the screen and starts loading it as
 * soon as the object starts.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobScript : MonoBehaviour
{
	public AdmobScript ()
	{
	}

	void Start ()
	{
		RequestBanner ();
	}

	private void RequestBanner ()
	{
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";

		BannerView banner = new BannerView (adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		AdRequest request = new AdRequest.Builder ().Build ();

		banner.LoadAd (request);
	}
}
