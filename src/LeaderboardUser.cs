/*
 * One board entry; GSObject files it by leaderboardId and replaces by playerId.
 */
using UnityEngine;

public class LeaderboardUser
{
    public string playerId;
    public string leaderboardId;
    public string username;
    public string score;
    public int rank;
    public bool isFriend;
    public Texture2D photo;
}
