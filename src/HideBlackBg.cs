/*
 * Fades a full-screen panel from opaque to transparent over one second each time it is enabled and
 * when a replay restarts. The replay handler shows it again only on the step from PlaybackFinished
 * to Playback. Any other state change starts the fade out, and the new state is stored for the
 * next comparison.
 */
using UnityEngine;

public class HideBlackBg : MonoBehaviour {

    private UILabel label;
    private UIPanel panel;
    private float to;
    private float startTime;
    private static bool levelSetted;

    public ReplayState state;

	private bool disable = true;

    void Awake()
    {
        panel = GetComponent<UIPanel>();
    }

    void OnReplayStateChanged(ReplayState _state)
    {
        if (state == ReplayState.PlaybackFinished && _state == ReplayState.Playback)
        {
            Enable();
        }
        else
        {
            Hide();
        }
        state = _state;
    }

    void OnEnable()
    {
        Delegates.OnReplayStateChanged += OnReplayStateChanged;
        Enable();
    }

    void OnDisable()
    {
        Delegates.OnReplayStateChanged -= OnReplayStateChanged;
    }

    void Enable()
    {
        if(panel == null)
        {
            panel = GetComponent<UIPanel>();
        }

		try {
	        panel.alpha = 1f;
	        Hide();
		} catch {
			gameObject.SetActive(false);
		}
    }

    void Hide()
    {
        TweenAlpha.Begin(gameObject, 1f, 0f, 0f);
    }
}
