/*
 * Shows the player's position score every frame, as a rank when unit is set and as a plain number
 * otherwise.
 */
using UnityEngine;

public class PosTextUI : MonoBehaviour {

    UILabel label;

    [SerializeField]
    private bool unit;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void Update()
    {

        float score = CachedComponents.Instance.playerTrackingInfo.GetPosScore();

        // A score of zero clears the label instead of showing 0.
        if (score == 0)
        {
            label.text = string.Empty;
        }
        else if (unit)
        {
            label.text = Custom.ToRank(score);
        }
        else {
            label.text = Custom.ToString(score);
        }
    }
}
