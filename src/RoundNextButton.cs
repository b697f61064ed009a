/*
 * On click stops audio and any results animation, then starts the next level, through an
 * interstitial ad when one is ready.
 */
using UnityEngine;

public class RoundNextButton : MonoBehaviour {

    void OnClick()
    {
        AudioController.Instance.StopAll();
        ResultListUI rui = GetComponentInParent<ResultListUI>();
        if (rui != null) {
            rui.Stop();
        }

        if (AdManager.Instance.interstitialReady) {
            AdManager.Instance.ShowInterstitial(LevelManager.Instance.InitializeLevelAction);
        }
        else {
            LevelManager.Instance.InitializeLevelAction();
        }
    }
}
