/*
 * A player's result against a mission target. A time trial completes at or under the target, other
 * types at or over it, and no score never completes.
 */
using System;

[Serializable]
public class PlayerMission
{
    public MissionType missionType;
    public float? playerScore;
    public float targetScore;

    public bool CheckIsCompleted()
    {
        if (!playerScore.HasValue)
        {
            return false;
        }
        if (missionType == MissionType.TimeTrial)
        {
            return playerScore.Value <= targetScore;
        }
        return playerScore.Value >= targetScore;
    }
}
