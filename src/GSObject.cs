/*
 * Subclasses implement the platform calls, while this base keeps progress flags, the profile and
 * per-board user lists. AddToLeaderboardFriends and AddToAllScores file users into dictionaries
 * keyed by leaderboardId. GetLeaderboardCurrentUsers then reads one of those dictionaries, chosen
 * by getOnlyFriends, for currentLeaderboardId, so both fields must be set before it is called.
 * GameManager.SyncAchievements reads completedAchievements and appends to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base of a platform's game services: login state, the player's profile, friends, scores and
/// achievements, and the leaderboard users collected per board.
/// </summary>
public abstract class GSObject
{
    protected bool isLoginCallFinished;
    protected bool isFriendsCallFinished;
    protected bool isScoresCallFinished;
    protected bool isAchievementsCallFinished;
    protected bool isAuthenticating;
    protected bool isTryLoadingMail;
    protected bool getOnlyFriends;
    // On login, friends, scores and achievements are loaded unless these are turned off.
    protected bool shouldGetFriends = true;
    protected bool shouldSyncServices = true;

    protected string currentLeaderboardId;
    protected ServiceUserProfile profile;

    protected Dictionary<string, long> playerLeaderScores = new Dictionary<string, long>();
    protected Dictionary<string, ServiceFriend> serviceFriends = new Dictionary<string, ServiceFriend>();
    protected Dictionary<string, Achievement> allAchievements = new Dictionary<string, Achievement>();
    /// <summary>
    /// Public because GameManager.SyncAchievements reads it and adds the ids that only the game
    /// had.
    /// </summary>
    public List<string> completedAchievements = new List<string>();

    // Users per leaderboard id.
    protected Dictionary<string, List<LeaderboardUser>> leaderboardFriends = new Dictionary<string, List<LeaderboardUser>>();
    /// <summary>
    /// Holds every user per board, while leaderboardFriends holds friends only; getOnlyFriends
    /// picks between them.
    /// </summary>
    protected Dictionary<string, List<LeaderboardUser>> allScores = new Dictionary<string, List<LeaderboardUser>>();
    // The users of currentLeaderboardId in rank order, set by GetLeaderboardCurrentUsers.
    public List<LeaderboardUser> currentLeaderboardUsers = new List<LeaderboardUser>();

    public abstract Texture2D profilePhoto { get; }
    public abstract bool isLoginFinished { get; }

    public abstract void Init();
    public abstract bool IsUserLoggedIn();
    public abstract void Login();
    public abstract void LoginAndShowLeaderboard(string leaderboardId);
    public abstract void AbortLogin();
    public abstract void OnLoggedIn();
    public abstract void Logout();
    public abstract void TryGetEmail();
    public abstract void GetFriends();
    public abstract void LoadFriendPhoto(string userId, UITexture uiTexture);
    public abstract void GetLocalUserPhoto();
    public abstract void ShowLeaderboardUI(string id);
    public abstract void SubmitScore(long score, string leaderboardId, bool getPlayerScore);
    public abstract void GetPlayerScore(string leaderboardId);
    public abstract void RetrieveScores(string leaderboardId, bool friendsOnly);
    public abstract void ResetPlayerAchievements();
    public abstract void GetPlayerAchievements();
    public abstract void GetAchievementsMetadata();
    public abstract void CompleteAchievement(string identifier, bool showBanner = true);
    public abstract void ShowCustomMsg(string title, string message, float duration);
    public abstract void AttachListeners();
    public abstract void DetachListeners();

    protected void AddToLeaderboardFriends(LeaderboardUser user)
    {
        AddUser(leaderboardFriends, user);
    }

    protected void AddToAllScores(LeaderboardUser user)
    {
        AddUser(allScores, user);
    }

    /// <summary>
    /// A user already on the board is replaced by the new entry.
    /// </summary>
    private static void AddUser(Dictionary<string, List<LeaderboardUser>> byBoard, LeaderboardUser user)
    {
        List<LeaderboardUser> users;
        // The first user filed for a board creates that board's list.
        if (!byBoard.TryGetValue(user.leaderboardId, out users))
        {
            users = new List<LeaderboardUser>();
            byBoard.Add(user.leaderboardId, users);
        }
        // Removing by playerId before adding keeps one entry per player: if A with rank 3 is on
        // the board, adding A with rank 1 leaves a single A with rank 1.
        users.RemoveAll(u => u.playerId == user.playerId);
        users.Add(user);
    }

    protected void GetLeaderboardCurrentUsers()
    {
        Dictionary<string, List<LeaderboardUser>> source = getOnlyFriends ? leaderboardFriends : allScores;
        List<LeaderboardUser> users;
        // A null id or an unknown board yields an empty list, so users from a previous board are
        // not left behind.
        if (currentLeaderboardId == null || !source.TryGetValue(currentLeaderboardId, out users))
        {
            users = new List<LeaderboardUser>();
        }
        // OrderBy is stable, so equal ranks keep their filing order. ToList makes a new list, so
        // later filings show up only after another call.
        currentLeaderboardUsers = users.OrderBy(u => u.rank).ToList();
    }
}
