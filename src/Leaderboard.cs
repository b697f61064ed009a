/*
 * Pairs a board's androidId with its score type, searched by GetLeaderboardById.
 */
using System;

[Serializable]
public class Leaderboard
{
    public string androidId;
    public ScoreType scoreType;
}
