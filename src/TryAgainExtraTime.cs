/*
 * On enable, shows the survival extra time as a label prefixed with +, or nothing when the game
 * has no survival mission.
 */
using UnityEngine;

public class TryAgainExtraTime : MonoBehaviour
{

    UILabel label;

    void Awake()
    {
        label = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        if (!GameManager.Instance.HasSurvivalMission())
        {
            label.text = string.Empty;
            return;
        }

        label.text = " + " + Custom.ToString(LevelManager.Instance.CalculateSurvivalExtraTime());
    }
}
