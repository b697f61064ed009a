/*
 * Fades the attached AlphaTweener when the level starts and again when the game resumes from
 * pause. Events are subscribed only between enable and disable.
 */
using UnityEngine;

public class BonusHUD : MonoBehaviour {

    AlphaTweener m_tween;
    AlphaTweener tween
    {
        get
        {
            if (m_tween == null)
            {
                m_tween = GetComponent<AlphaTweener>();
            }
            return m_tween;
        }
    }

    [SerializeField]
    float delay = 4f;

    void OnEnable()
    {
        Delegates.OnLevelStateChanged += OnLevelStateChanged;
        Delegates.OnGamePaused += OnGamePaused;
    }

    void OnDisable()
    {
        Delegates.OnLevelStateChanged -= OnLevelStateChanged;
        Delegates.OnGamePaused -= OnGamePaused;
    }

    void OnLevelStateChanged(LevelState state)
    {
        if (state == LevelState.Started)
        {
            // The delay is written before every Tween call because the resume path sets it to
            // zero; a start waits 4 s by default.
            tween.delay = delay;
            tween.Tween();
        }
    }

    void OnGamePaused(bool paused)
    {
        if (!paused)
        {
            tween.delay = 0f;
            tween.Tween();
        }
    }
}
