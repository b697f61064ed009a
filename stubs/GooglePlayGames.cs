// Stand-in for the Google Play Games plug-in: a plain sign-in service and game server that keeps one local player's scores, achievements and friends.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Weekly, AllTime }
    public enum ResponseStatus { Success, NotAuthorized, InternalError }

    public struct PlayGamesClientConfiguration
    {
        public bool EnableEmail { get; private set; }

        public class Builder
        {
            private bool email;
            public Builder RequestEmail() { email = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { EnableEmail = email }; }
        }
    }

    public class LeaderboardScoreData
    {
        public bool Valid => Status == ResponseStatus.Success;
        public ResponseStatus Status { get; }
        public string Id { get; }
        public IScore PlayerScore { get; }
        public IScore[] Scores { get; }

        public LeaderboardScoreData(string id, ResponseStatus status, IScore playerScore, IScore[] scores)
        {
            Id = id; Status = status; PlayerScore = playerScore; Scores = scores;
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesScore : IScore
    {
        public string userID { get; set; }
        public long value { get; set; }
        public string formattedValue => value.ToString();
        public int rank { get; set; }
    }

    public class PlayGamesAchievement : IAchievement, IAchievementDescription
    {
        public string id { get; set; }
        public string title { get; set; }
        public string unachievedDescription { get; set; }
        public double percentCompleted { get; set; }
        public bool completed => percentCompleted >= 100;
    }

    public class PlayGamesUserProfile : IUserProfile
    {
        public PlayGamesUserProfile(string id, string name, bool isFriend, Texture2D image)
        {
            this.id = id; userName = name; this.isFriend = isFriend; this.image = image;
        }

        public virtual string id { get; }
        public virtual string userName { get; }
        public bool isFriend { get; }
        public virtual Texture2D image { get; }
    }

    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        private readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) : base(null, null, false, null) { this.platform = platform; }

        public bool authenticated { get; internal set; }
        public IUserProfile[] friends { get; internal set; } = new IUserProfile[0];

        // Signed out, the service knows no one: empty id, name and email, no image.
        public override string id => authenticated ? platform.playerId : string.Empty;
        public override string userName => authenticated ? platform.playerName : string.Empty;
        public override Texture2D image => authenticated ? platform.playerImage : null;
        public string Email => authenticated && platform.config.EnableEmail ? platform.playerEmail : string.Empty;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !platform.signInFails;
            callback(authenticated);
        }

        public void LoadFriends(Action<bool> callback)
        {
            if (authenticated)
                friends = platform.players.Values.Where(p => p.isFriend).ToArray();
            callback(authenticated);
        }
    }

    /// <summary>
    /// Every callback here runs before its method returns; in the plug-in, callbacks come later,
    /// once the server answers.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled { get; set; }

        // The one local player the service signs in; the host may change these, or make sign-in or score loads fail.
        public string playerId = "local_player", playerName = "Player", playerEmail = "player@example.com";
        public Texture2D playerImage;
        public bool signInFails, scoresFail;

        // The last leaderboard the service was asked to show.
        public string shownLeaderboard { get; private set; }

        internal readonly PlayGamesClientConfiguration config;
        internal readonly Dictionary<string, PlayGamesUserProfile> players = new Dictionary<string, PlayGamesUserProfile>();
        private readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
        private readonly Dictionary<string, PlayGamesAchievement> achievements = new Dictionary<string, PlayGamesAchievement>();
        private readonly PlayGamesLocalUser user;

        private PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            this.config = config;
            user = new PlayGamesLocalUser(this);
        }

        // Starts a fresh service: no one signed in, no scores, players or achievements.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null)
                InitializeInstance(new PlayGamesClientConfiguration());
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;

        // Host: other players the service knows (friends of the local player when isFriend).
        public void AddPlayer(string id, string name, bool isFriend, Texture2D image = null)
        {
            players[id] = new PlayGamesUserProfile(id, name, isFriend, image);
        }

        // Host: a score another player holds on a board.
        public void AddScore(string board, string id, long score)
        {
            if (!scores.ContainsKey(board))
                scores[board] = new Dictionary<string, long>();
            long old;
            // A higher score always wins here, and LoadScores ranks high scores first; Play Games
            // boards can instead be set up so that lower scores win.
            if (!scores[board].TryGetValue(id, out old) || score > old)
                scores[board][id] = score;
        }

        // Host: an achievement the game's console defines.
        public void AddAchievement(string id, string title, string unachievedDescription)
        {
            PlayGamesAchievement a = Achievement(id);
            a.title = title;
            a.unachievedDescription = unachievedDescription;
        }

        private PlayGamesAchievement Achievement(string id)
        {
            if (!achievements.ContainsKey(id))
                achievements[id] = new PlayGamesAchievement { id = id };
            return achievements[id];
        }

        public string GetUserDisplayName() => user.userName;

        public void SignOut()
        {
            user.authenticated = false;
            user.friends = new IUserProfile[0];
        }

        // A board keeps each player's best (highest) score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
                AddScore(board, playerId, score);
            callback(user.authenticated);
        }

        // Ranks are 1-based within the collection (Social: the player and friends only). The time
        // span is ignored: every score counts for every span.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            if (!user.authenticated)
            {
                callback(new LeaderboardScoreData(leaderboardId, ResponseStatus.NotAuthorized, null, new IScore[0]));
                return;
            }
            if (scoresFail)
            {
                callback(new LeaderboardScoreData(leaderboardId, ResponseStatus.InternalError, null, new IScore[0]));
                return;
            }
            Dictionary<string, long> board;
            scores.TryGetValue(leaderboardId, out board);
            List<PlayGamesScore> rows = (board ?? new Dictionary<string, long>())
                .Where(s => collection == LeaderboardCollection.Public || s.Key == playerId || (players.ContainsKey(s.Key) && players[s.Key].isFriend))
                .OrderByDescending(s => s.Value).ThenBy(s => s.Key, StringComparer.Ordinal)
                .Select((s, i) => new PlayGamesScore { userID = s.Key, value = s.Value, rank = i + 1 }).ToList();
            PlayGamesScore own = rows.FirstOrDefault(s => s.userID == playerId);
            int first = 0;
            if (start == LeaderboardStart.PlayerCentered && own != null)
                first = Math.Max(0, Math.Min(own.rank - 1 - rowCount / 2, rows.Count - rowCount));
            callback(new LeaderboardScoreData(leaderboardId, ResponseStatus.Success, own, rows.Skip(first).Take(rowCount).ToArray()));
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            List<IUserProfile> found = new List<IUserProfile>();
            foreach (string id in user.authenticated ? userIds : new string[0])
            {
                if (id == playerId) found.Add(user);
                else if (players.ContainsKey(id)) found.Add(players[id]);
            }
            callback(found.ToArray());
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
            {
                PlayGamesAchievement a = Achievement(achievementID);
                a.percentCompleted = Math.Max(a.percentCompleted, progress);
            }
            callback(user.authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(user.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback(user.authenticated ? achievements.Values.Where(a => a.title != null).ToArray<IAchievementDescription>() : new IAchievementDescription[0]);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (user.authenticated)
                shownLeaderboard = leaderboardId;
        }
    }
}
