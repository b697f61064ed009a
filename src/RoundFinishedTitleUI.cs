/*
 * Sets the results title on enable. Normal stages use the round_results_title key with the
 * finished round count padded to two digits (3 becomes 03); bonus stages use the
 * bonus_results_title key.
 */
using UnityEngine;

public class RoundFinishedTitleUI : MonoBehaviour {

    UILabel m_label;

    UILabel label
    {
        get
        {
            if (m_label == null)
            {
                m_label = GetComponent<UILabel>();
            }
            return m_label;
        }
    }

    void OnEnable()
    {
        if (!LevelManager.Instance.isBonusStage)
        {
            label.text = Custom.GetLocalizeStr("round_results_title", string.Format("{0:00}", CachedComponents.Instance.playerTrackingInfo.GetFinishedRounds()));
        }
        else {
            label.text = Custom.GetLocalizeStr("bonus_results_title", string.Empty);
        }
    }
}
