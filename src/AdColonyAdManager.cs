/*
 * Sets up AdColony with one zone at Start unless GameInfo.IsKDDI, then plays that zone's video on
 * request and passes its end to a stored callback. Instance is set before the KDDI check, so
 * callers always find it.
 */
using UnityEngine;

public class AdColonyAdManager : MonoBehaviour
{
    public bool IsAdRevival { set; get; }
    public static AdColonyAdManager Instance;
    public delegate void Callback(bool isOk);
    private AdColonyAdManager.Callback mCallback;

    private string appId    = "YOUR_ADCOLONY_APP_ID";
    private string zoneString  = "YOUR_ADCOLONY_ZONE_ID";

    void Start()
    {
        Instance = this;

		// Returning here leaves AdColony unconfigured and no finish handler registered, so a video
		// never triggers VideoAdCallback on this edition.
		if (GameInfo.IsKDDI) {
			return;
		}

        AdColony.Configure("1.0", appId, new string[] { zoneString });
        AdColony.OnVideoStarted = OnVideoStarted;
        AdColony.OnVideoFinished = OnVideoFinished;
    }

    public void Init()
    {   
        mCallback = null;
    }

    void OnVideoStarted()
    {
        Debug.Log("AdColony playing.");
    }


    void OnVideoFinished(bool ad_shown)
    {
        Debug.Log("AdColony Finished.");
        VideoAdCallback(ad_shown);
    }

    public bool IsVideoAvailable
    {
        get 
        {
			if (GameInfo.IsKDDI) {
				return false;
			}

            return AdColony.IsVideoAvailable(zoneString);
        }
    }

    public void ShowRevivalVideoAd(AdColonyAdManager.Callback _call)
    {
        mCallback = _call;
        Debug.Log(gameObject.name + " triggered playing a video ad.");
        AdColony.ShowVideoAd(zoneString);
    }

    public void VideoAdCallback(bool isOk)
    {
        // IsAdRevival holds isOk only while the callback runs and is reset to false afterwards.
        IsAdRevival = isOk;
        if (mCallback != null)
        {
            mCallback(isOk);
        }

        IsAdRevival = false;
    }

}
