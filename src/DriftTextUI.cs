/*
 * Writes the player's drift points, formatted as currency, to a label in LateUpdate, skipping
 * frames where either singleton is missing.
 */
using UnityEngine;

public class DriftTextUI : MonoBehaviour {

    UILabel hitsLabel;

    void Awake()
    {
        hitsLabel = GetComponent<UILabel>();
    }

    void LateUpdate()
    {

        if (LevelManager.Instance == null || CachedComponents.Instance == null)
        {
            return;
        }

        hitsLabel.text = Custom.ToCurrency(CachedComponents.Instance.playerTrackingInfo.driftPoint);
    }
}
