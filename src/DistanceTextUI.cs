/*
 * Updates a label every frame with the round's distance score, formatted by
 * Custom.ToDistanceFormat2.
 */
using UnityEngine;

public class DistanceTextUI : MonoBehaviour {

    private UILabel scoreUI;

    void Awake()
    {
        scoreUI = GetComponent<UILabel>();
    }

    float distance;

    void Update()
    {
        Show();
    }

    void Show()
    {
        // Once the round finishes, updates stop and the label keeps its last value.
        if (LevelManager.Instance != null && LevelManager.Instance.levelState != LevelState.RoundFinished) {
            distance = CachedComponents.Instance.playerTrackingInfo.GetRoundDistanceScore();
            scoreUI.text = Custom.ToDistanceFormat2(distance);
        }
    }
}
