/*
 * Pops up a label showing added time to one decimal place, fading the widget in from zero alpha
 * and switching the object off 1.8 seconds after the latest call.
 */
using UnityEngine;

public class ExtendedTimeWindow : MonoBehaviour {

	[SerializeField]
	private UILabel m_timeLabel;
	private UIWidget m_widget;

	private string disable = "Disable";

	private UIWidget widget
	{
		get
		{
			if (m_widget == null)
			{
				m_widget = GetComponent<UIWidget>();
			}
			return m_widget;
		}
	}

	private UILabel timeLabel
	{
		get
		{
			if (m_timeLabel == null)
			{
				m_timeLabel = GetComponentInChildren<UILabel>();
			}
			return m_timeLabel;
		}
	}
	
	void OnEnable()
	{
		widget.alpha = 0f;
		timeLabel.text = string.Empty;
	}

	public void FadeIn(float _time)
	{
		// Resets alpha and text first so each call restarts the fade from zero.
		OnEnable();
		// The format 0.0 rounds to one decimal, so 2.46 shows as 2.5.
		timeLabel.text = string.Format("{0:0.0}", _time);
        TweenAlpha.Begin(gameObject, 0.2f, 1f, 0f);
		// The window turns itself off 1.8 s after the latest fade-in, long after its 0.2 s fade ends.
		CancelInvoke(disable);
		Invoke(disable, 1.8f);
	}

	void Disable()
	{
		gameObject.SetActive(false);
	}
}
