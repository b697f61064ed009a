/*
 * Counts down from timer seconds after an initial delay, shows whole seconds rounded up, ticks a
 * sound each second and switches the level to Initialize when time runs out. All counters reset on
 * each enable.
 */
using UnityEngine;

public class RoundFinishedCounterUI : MonoBehaviour {

    [SerializeField]
    private float delay = 0;
    private float counter = 0;

    private UILabel label;


    [SerializeField]
    private float timer = 9;

    private float m_time;

    private void OnEnable() {
        label = GetComponent<UILabel>();
        m_time = timer;
        counter = 0;
        audioTime = 0f;
    }
    private float audioTime = 0f;
    void Update()
    {
        if (!gameObject.activeSelf || !enabled)
        {
            return;
        }

        counter += Time.deltaTime;

        if (counter < delay)
        {
            return;
        }


        // Once time is up, Initialize is requested every frame for as long as this component stays
        // enabled.
        if (m_time <= 0f)
        {
            LevelManager.Instance.ChangeLevelState(LevelState.Initialize);
            return;
        }

        m_time -= Time.deltaTime;

        audioTime += Time.deltaTime;

        if (audioTime >= 1f)
        {
            AudioController.Instance.TimeUpCounter(true);
            audioTime = 0;
        }
        // Rounding up keeps 09 showing until a full second has passed: 8.2 seconds left shows as
        // 09.
        label.text = string.Format("{0:00}", Mathf.Ceil(m_time));
    }
}
