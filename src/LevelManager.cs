using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public LevelState levelState;
    public LevelResults results = new LevelResults();
    public Mission[] missions;
    public MissionType mainMissionType;
    public int lapCount;
    public bool isBonusStage;

    public bool driftCompleted;
    public bool driftFailed;
    public bool driftWillCompleted;
    public bool isDrifting;

    [SerializeField]
    private float survivalExtraTime = 15f;
    [SerializeField]
    private PriceGroup tryAgainPrice = new PriceGroup();

    public TrackingCarInfo playerInfo
    {
        get
        {
            return CachedComponents.Instance != null ? CachedComponents.Instance.playerTrackingInfo : null;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Callers repeat the same state every frame, so only a real change is raised.
    /// </summary>
    public void ChangeLevelState(LevelState state)
    {
        if (levelState == state)
        {
            return;
        }
        levelState = state;
        if (Delegates.OnLevelStateChanged != null)
        {
            Delegates.OnLevelStateChanged(state);
        }
    }

    public void GameFinished()
    {
        ChangeLevelState(LevelState.GameOver);
    }

    public void InitializeLevelAction()
    {
        ChangeLevelState(LevelState.Initialize);
    }

    /// <summary>
    /// The continue after time-up: extra time for the player, and the race goes on.
    /// </summary>
    public void TryAgain()
    {
        if (playerInfo != null)
        {
            playerInfo.countDownTimer += CalculateSurvivalExtraTime();
        }
        ChangeLevelState(LevelState.Started);
    }

    public float CalculateSurvivalExtraTime()
    {
        return survivalExtraTime;
    }

    public PriceGroup CalculateTryAgainPrice()
    {
        return tryAgainPrice;
    }

    /// <summary>
    /// The player's score on the main mission; 0 when there is none.
    /// </summary>
    public int GetLevelScore()
    {
        // The player's missions stand at the same indices as the level's.
        Mission main = playerInfo != null ? playerInfo.mainMission : null;
        int i = main != null ? System.Array.IndexOf(missions, main) : -1;
        if (i < 0 || playerInfo.playerMissions == null || i >= playerInfo.playerMissions.Length || !playerInfo.playerMissions[i].playerScore.HasValue)
        {
            return 0;
        }
        return Mathf.RoundToInt(playerInfo.playerMissions[i].playerScore.Value);
    }
}
