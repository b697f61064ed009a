/*
 * Counts down a retry timer for survival missions. After a delay of 3 seconds by default, it shows
 * the remaining whole seconds and plays a tick sound about once a second. When time runs out it
 * ends the game unless the level is in the Started state. StopCounter holds it at the full time
 * until Restart or the next enable.
 */
using UnityEngine;

public class TryAgainCounter : MonoBehaviour
{
    [SerializeField]
    private float delay = 3f;
    [SerializeField]
    private float time = 10f;
	private bool stopCounter;

	private float m_time;
    private UILabel label;
    private float counter;
	private float audioTime;

    public void StopCounter()
    {
        stopCounter = true;
    }

    void OnEnable()
    {
        stopCounter = false;
        label = GetComponent<UILabel>();
        m_time = time;
        counter = 0f;
		audioTime = 0f;
        label.text = Custom.ToString(time);
    }

    void Update()
    {
        if (stopCounter)
        {
            m_time = time;
            return;
        }

        if (!GameManager.Instance.HasSurvivalMission())
        {
            label.text = string.Empty;
            return;
        }

        if (!gameObject.activeSelf || !enabled)
        {
            return;
        }

        counter += Time.deltaTime;
        if (counter < delay)
        {
            return;
        }

        if (m_time <= 0f)
        {
            if (!LevelManager.Instance.levelState.Equals(LevelState.Started))
            {
                LevelManager.Instance.GameFinished();
            }
        }
        else
        {
            m_time -= Time.deltaTime;

			audioTime += Time.deltaTime;
			if(audioTime >= 1f)
			{
				AudioController.Instance.TimeUpCounter(true);
				audioTime = 0f;
			}

            // Ceil keeps the display from reaching 0 early, so 9.2 seconds left shows as 10.
            label.text = string.Format("{0:00}", Mathf.Ceil(m_time));
        }
    }

    public void Restart()
    {
        m_time = time;
        counter = 0f;
        stopCounter = false;
    }
}
