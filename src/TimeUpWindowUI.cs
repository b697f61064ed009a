/*
 * Offers a continue after time-up, either through a rewarded video or through a purchase button,
 * chosen on enable by whether the ad manager will show a rewarded video. Both choices stop the
 * try-again counter first.
 */
using UnityEngine;

public class TimeUpWindowUI : MonoBehaviour {

    [SerializeField]
    private GameObject watchVideoButton;

    [SerializeField]
    private GameObject purchaseButton;

    [SerializeField]
    private TryAgainCounter counter;

    void OnEnable()
    {
        
        if (AdManager.Instance.willShowRewardedVideo)
        {
            watchVideoButton.SetActive(true);
            purchaseButton.SetActive(false);
        }
        else
        {
            watchVideoButton.SetActive(false);
            purchaseButton.SetActive(true);
        }
    }

    public void PurchaseContinue()
    {
        counter.StopCounter();
        LevelManager.Instance.TryAgain();
    }

    public void WatchVideo()
    {
        counter.StopCounter();
        AdManager.Instance.ShowRewardedAd();
    }

    /// <summary>
    /// Swaps the video button for the purchase button and restarts the try-again counter.
    /// </summary>
    public void ChangeToPurchaseMode()
    {
        Debug.Log("ChangeToPurchaseMode");
        watchVideoButton.SetActive(false);
        purchaseButton.SetActive(true);
        counter.Restart();
    }

}
