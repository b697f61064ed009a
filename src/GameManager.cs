using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameOptions options = new GameOptions();

    // Drift prize tiers, highest first: OUTSTANDING, EXCELLENT, PERFECT.
    public float outstandingLimit;
    public float excelentLimit;
    public float perfectLimit;

    public bool hasTargetScore;
    // A plain level's mode until the game chooses another.
    public Type currentGameMode = typeof(Mode);
    public ChallengedGame currentChallengedGame;

    // Keyed by the track's scene name.
    public Dictionary<string, TrackData> tracksByName = new Dictionary<string, TrackData>();
    public string currentTrack;
    public string menuScene;

    public List<Leaderboard> leaderboards = new List<Leaderboard>();
    // The game's own record of completed achievement ids.
    public List<string> completedAchievements = new List<string>();

    public GSObject gameServices;

    void Awake()
    {
        Instance = this;

        leaderboards = new List<Leaderboard>();
        foreach (KeyValuePair<string, string> mode in GPGSIds.modeLeaderboards)
        {
            // The mode boards rank the distance driven.
            Leaderboard board = new Leaderboard();
            board.androidId = mode.Value;
            board.scoreType = ScoreType.Distance;
            leaderboards.Add(board);
        }
    }

    void Start()
    {
        gameServices = new Android_GameServices();
        gameServices.Init();
    }

    public Leaderboard GetLeaderboardById(string id)
    {
        foreach (Leaderboard board in leaderboards)
        {
            if (board.androidId == id)
            {
                return board;
            }
        }
        return null;
    }

    /// <summary>
    /// The saved best of the current track, stored under "HiScore_{track}_{type}"; 0 when none.
    /// </summary>
    public long GetCurrentTrackHiScore(ScoreType type)
    {
        string key = "HiScore_" + currentTrack + "_" + type;
        if (!ES2.Exists(key))
        {
            return 0;
        }
        return ES2.Load<long>(key);
    }

    public bool HasSurvivalMission()
    {
        if (LevelManager.Instance == null || LevelManager.Instance.missions == null)
        {
            return false;
        }
        foreach (Mission m in LevelManager.Instance.missions)
        {
            if (m.missionType == MissionType.Survival)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// After delay seconds loads the current track (level true) or the menu.
    /// </summary>
    public void LoadGame(float delay, bool level)
    {
        StartCoroutine(LoadAfter(delay, level ? currentTrack : menuScene));
    }

    IEnumerator LoadAfter(float delay, string scene)
    {
        yield return Yielders.Get(delay);
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Ids only the game has are reported to the service; ids only the service has join the
    /// game's record.
    /// </summary>
    public void SyncAchievements()
    {
        List<string> serviceList = gameServices.completedAchievements;
        List<string> onlyGame = completedAchievements.FindAll(id => !serviceList.Contains(id));
        List<string> onlyService = serviceList.FindAll(id => !completedAchievements.Contains(id));

        foreach (string id in onlyGame)
        {
            gameServices.CompleteAchievement(id);
            serviceList.Add(id);
        }
        completedAchievements.AddRange(onlyService);
    }
}
