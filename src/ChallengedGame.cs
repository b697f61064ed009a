using System;

[Serializable]
public class ChallengedGame
{
    public long playerScore;
    public long challengerScore;
    public ScoreType scoreType;

    // The player's score is worse: lower, or a slower time in a time trial.
    public bool isLoser()
    {
        if (scoreType == ScoreType.TimeTrial)
        {
            return playerScore > challengerScore;
        }
        return playerScore < challengerScore;
    }
}
