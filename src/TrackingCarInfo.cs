/*
 * Holds race figures that the getters below return as they are, except GetCurrentRound, which
 * turns the round into a string. Each frame, while LevelManager.Instance exists and its state is
 * Started, Update adds the frame time to timer and counts countDownTimer down. Once the countdown
 * is at zero and GameManager reports a survival mission, Update switches the level to Timeout.
 */
using UnityEngine;

/// <summary>
/// The player's race values. The car's gameplay sets them; only the timers run here.
/// </summary>
public class TrackingCarInfo : MonoBehaviour
{
    public float timer;
    public float countDownTimer;
    public float driftPoint;
    public float hits;
    public float driftScore;
    public float distance;
    public int position;
    public long overtakeScore;
    public int currentRound;
    public int finishedRounds;
    public PlayerMission[] playerMissions;

    /// <summary>
    /// Walks the level's missions and returns the first whose type equals the level's main mission
    /// type. It returns null when there is no LevelManager, no mission list or no match.
    /// </summary>
    public Mission mainMission
    {
        get
        {
            LevelManager level = LevelManager.Instance;
            if (level == null || level.missions == null)
            {
                return null;
            }
            foreach (Mission m in level.missions)
            {
                if (m.missionType == level.mainMissionType)
                {
                    return m;
                }
            }
            return null;
        }
    }

    void Update()
    {
        LevelManager level = LevelManager.Instance;
        if (level == null || level.levelState != LevelState.Started)
        {
            return;
        }

        timer += Time.deltaTime;
        // Clamped at zero: with 0.01 left and a 0.02 s frame the result is 0, not -0.01, so the
        // countdown never goes negative.
        countDownTimer = Mathf.Max(0f, countDownTimer - Time.deltaTime);

        if (countDownTimer <= 0f && GameManager.Instance != null && GameManager.Instance.HasSurvivalMission())
        {
            level.ChangeLevelState(LevelState.Timeout);
        }
    }

    public string GetCurrentRound()
    {
        return currentRound.ToString();
    }

    public int GetFinishedRounds()
    {
        return finishedRounds;
    }

    public long GetOvertakeScore()
    {
        return overtakeScore;
    }

    public float GetPosScore()
    {
        return position;
    }

    public float GetRoundDistanceScore()
    {
        return distance;
    }

    public float GetDriftScore()
    {
        return driftScore;
    }
}
