/*
 * Each LateUpdate writes the player's overtake score, in overtake score format, to the label.
 */
using UnityEngine;

public class OvertakesTextUI : MonoBehaviour {

    UILabel label;

    void Awake() {
        label = GetComponent<UILabel>();
    }

    void LateUpdate()
    {
        label.text = Custom.ToScoreFormat(ScoreType.Overtake, CachedComponents.Instance.playerTrackingInfo.GetOvertakeScore());
    }
}
