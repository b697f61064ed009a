/*
 * Shows the player's countdown timer, with one decimal place, on a label every frame.
 */
using UnityEngine;

public class CountDownTimerUI : MonoBehaviour {

    UILabel timeText;

    void Awake()
    {
        // The label is fetched first, so a component enabled later has it.
        timeText = GetComponent<UILabel>();
        if (!enabled)
        {
            return;
        }

        // Without cached tracking info the component disables itself, so Update, which reads that
        // info unguarded, never runs.
        if (CachedComponents.Instance == null)
        {
            enabled = false;
            return;
        }
        if (CachedComponents.Instance.playerTrackingInfo == null)
        {
            enabled = false;
            return;
        }

        timeText.text = format;
    }


    void Update()
    {
        timeText.text = format;
    }


    string format
    {
        get
        {
            // The format rounds to one decimal: 12.345 shows as 12.3.
            return string.Format("{0:0.0}", CachedComponents.Instance.playerTrackingInfo.countDownTimer);
        }
    }

}
