using UnityEngine;

public class TimerTextUI : MonoBehaviour {

    UILabel timeText;

    void Awake()
    {
        // The label is fetched first, so a component enabled later has it. The rest is skipped
        // when already disabled. Without tracking info it disables itself so Update never runs.
        timeText = GetComponent<UILabel>();
        if (!enabled)
        {
            return;
        }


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

        // The time is set here so the label is correct before the first Update.
        timeText.text = Custom.Time2String(CachedComponents.Instance.playerTrackingInfo.timer);
    }


	void Update () {
        timeText.text = Custom.Time2String(CachedComponents.Instance.playerTrackingInfo.timer);
	}
}
