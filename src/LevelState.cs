/// <summary>
/// Level phases; ChangeLevelState raises OnLevelStateChanged only when the phase changes.
/// </summary>
public enum LevelState
{
    Initialize,
    Ready,
    Started,
    Timeout,
    RoundFinished,
    BonusRoundFinished,
    GameOver
}
