// Stand-in for the ad service: no ad is ever loaded here, so nothing is ready unless a test sets it.
using System;

public class AdManager
{
    private static AdManager instance;

    public static AdManager Instance
    {
        get
        {
            if (instance == null)
                instance = new AdManager();
            return instance;
        }
    }

    public bool interstitialReady;
    public bool willShowRewardedVideo;

    // Tests start from a fresh service.
    public static void Reset()
    {
        instance = null;
    }

    // The ad shows and closes at once.
    public void ShowInterstitial(Action onClosed)
    {
        onClosed();
    }

    // The video plays to its end and gives its reward: the continue.
    public void ShowRewardedAd()
    {
        if (willShowRewardedVideo)
            LevelManager.Instance.TryAgain();
    }
}
