/*
 * Connects the game to Google Play Games on Android. It activates the platform and signs the
 * player in. After a successful sign-in it loads or builds a cached profile, then fetches friends,
 * the player's own score on each configured leaderboard, achievement metadata and then achievement
 * completion. Progress is tracked by four completion flags: Login clears them, the asynchronous
 * callbacks set them, and isLoginFinished reads true once the login, friends and scores flags are
 * all set. Leaderboard display runs through RetrieveScores, OnScoresRetrieved and
 * AddRetrievedScores, which fetches profiles for the listed players before raising
 * OnLeaderboardLoaded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

using System;
using System.Collections.Generic;
using System.Linq;

using Prime31;

public class Android_GameServices : GSObject
{
	/// <summary>
	/// Counts score replies during the login sync; GetPlayerAllScores resets it, and each reply or
	/// each skipped empty id adds one.
	/// </summary>
	private int loadedScores;

	/// <summary>
	/// Must run before the other members. Activate makes PlayGamesPlatform the Social.Active
	/// implementation, which is what lets the rest of the class cast Social.localUser to
	/// PlayGamesLocalUser. RequestEmail makes the Email read later available.
	/// </summary>
	public override void Init()
	{
		PlayGamesClientConfiguration playConfig = new PlayGamesClientConfiguration.Builder()
			.RequestEmail()
			.Build();

		PlayGamesPlatform.InitializeInstance(playConfig);
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();
	}

	public override Texture2D profilePhoto
	{
		get
		{
			return ((PlayGamesLocalUser)Social.localUser).image;
		}
	}
	public override bool isLoginFinished
	{
		get
		{
			// Achievements are left out of this check, so the login can read as finished while
			// achievement loading is still running.
			return isLoginCallFinished && isFriendsCallFinished && isScoresCallFinished; 
		}
	}
	public override bool IsUserLoggedIn()
	{
		return Social.Active.localUser.authenticated;
	}

	/// <summary>
	/// Authenticates first and opens the leaderboard only on success; a failed sign-in shows
	/// nothing and leaves the completion flags untouched.
	/// </summary>
	public override void LoginAndShowLeaderboard(string leaderboardId)
	{
		((PlayGamesLocalUser)Social.localUser).Authenticate((bool success) =>
			{
				if(success)
				{
					ShowLeaderboardUI(leaderboardId);
				}
			});
	}

	public override void ShowLeaderboardUI(string id)
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
	}

	public override void Login()
	{
		Custom.DebugLog("Android login cagirildi", Custom.DebugType.GameServices);

		// A second call is ignored while a sign-in is under way and the sync is unfinished, so one
		// attempt's callbacks are not doubled.
		if (isLoginFinished == false && isAuthenticating)
		{
			Custom.DebugLog("ZATEN GAME SERViSLERE GiRiŞ YAPiLiYOR", Custom.DebugType.GameServices);
			return;
		}

		// Clearing the flags keeps isLoginFinished false until the callbacks set them again, and
		// lets GetFriends, GetPlayerAllScores and GetPlayerAchievements get past their
		// early-return guards.
		isLoginCallFinished = false;
		isFriendsCallFinished = false;
		isScoresCallFinished = false;
		isAchievementsCallFinished = false;

		((PlayGamesLocalUser)Social.localUser).Authenticate(OnLoginProgress);
	}

	/// <summary>
	/// Marking every step finished makes isLoginFinished true, so code waiting on it stops even
	/// though nothing was loaded.
	/// </summary>
	public override void AbortLogin()
	{
		isLoginCallFinished = true;
		isFriendsCallFinished = true;
		isScoresCallFinished = true;
		isAchievementsCallFinished = true;
	}

	private void OnLoginProgress(bool success)
	{
		isAuthenticating = false;
		if(success)
		{
			OnLoggedIn();
		}
		else
		{
			OnLoginFailed();
		}
	}

	public override void TryGetEmail()
	{
		string email = ((PlayGamesLocalUser)Social.localUser).Email;
		// When no address comes back, the profile keeps whatever email it already had.
		if (email != string.Empty)
		{
			profile.email = email;
		}
		else
		{
			Custom.DebugLog("TryGetEmail() E-POSTA ADRESI CEKILEMEDI", Custom.DebugType.GameServices);
		}

		isTryLoadingMail = false;
	}

	public override void OnLoggedIn()
	{
		if (Delegates.OnSomethingLoading != null)
			Delegates.OnSomethingLoading(true, "sync_from_server", string.Empty, 0.9f, true, 2f);

		Custom.DebugLog("OnLoggedIn() CALISTI", Custom.DebugType.GameServices);

		if ((PlayGamesLocalUser)Social.localUser != null)
		{
			Custom.DebugLog(string.Format("LOCAL USER GIRIS YAPTI: isim: {0} {1} {2} {3}", PlayGamesPlatform.Instance.GetUserDisplayName(), ((PlayGamesLocalUser)Social.localUser).id, ((PlayGamesLocalUser)Social.localUser).userName, ((PlayGamesLocalUser)Social.localUser).Email), Custom.DebugType.GameServices);
		}
		else
		{
			Custom.DebugLog("HATA: LOCAL USER BULUNAMADI", Custom.DebugType.GameServices);
			AbortLogin();
			return;
		}

		// A profile saved for another account is replaced.
		ServiceUserProfile saved = ES2.Exists("Profile_GS") ? Json.decode<ServiceUserProfile>(ES2.Load<string>("Profile_GS")) : null;
		// Reusing the saved profile keeps the friendIds and email written in earlier sessions for
		// the same account.
		if (saved == null || saved.playerId != ((PlayGamesLocalUser)Social.localUser).id)
		{
			profile = new ServiceUserProfile();
			profile.playerId = ((PlayGamesLocalUser)Social.localUser).id;
			profile.username = ((PlayGamesLocalUser)Social.localUser).userName;
			profile.displayName = PlayGamesPlatform.Instance.GetUserDisplayName();
			profile.email = ((PlayGamesLocalUser)Social.localUser).Email;
			profile.media = SocialMediaName.GameServices;
			ES2.Save(Json.encode(profile), "Profile_GS");
		}
		else
		{
			profile = saved;
		}

		// Skipped steps are marked finished at once, so isLoginFinished does not wait on requests
		// that were never sent.
		if (shouldGetFriends)
			GetFriends();
		else
			isFriendsCallFinished = true;

		if (shouldSyncServices)
		{
			// Metadata loads first, and its callback then requests completion state, so
			// allAchievements exists before completed flags are written into it.
			GetPlayerAllScores();
			GetAchievementsMetadata();
		}
		else
		{
			isScoresCallFinished = true;
			isAchievementsCallFinished = true;
		}

		// Set after the other requests have only been started; the friends and scores flags may
		// still be false, so isLoginFinished can lag behind this.
		isLoginCallFinished = true;
	}

	public override void Logout()
	{
		((PlayGamesPlatform)Social.Active).SignOut();
	}

	private void OnLoginFailed()
	{
		AbortLogin();
		Custom.DebugLog("OnLoginFailed() CALISTI", Custom.DebugType.GameServices);
	}

	public override void GetFriends()
	{
		// Runs only while the friends step is open, which Login arranges by clearing the flag
		// before OnLoggedIn calls this.
		if (isFriendsCallFinished) return;

		Custom.DebugLog("GetFriends ()", Custom.DebugType.GameServices);
		try
		{
			((PlayGamesLocalUser)Social.localUser).LoadFriends(OnFriendsLoaded);
		}
		catch (Exception ex)
		{
			Custom.DebugLog("ARKADAS CEKERKEN HATA OLUSTU : " + ex, Custom.DebugType.None);
			// Setting the flag here stops a throwing call from leaving isLoginFinished waiting.
			isFriendsCallFinished = true;
		}
	}

	private void OnFriendsLoaded(bool success)
	{
		Custom.DebugLog("GetFriends (" + success + ") SONA ERDI", Custom.DebugType.GameServices);

		if (success && ((PlayGamesLocalUser)Social.localUser).friends != null && ((PlayGamesLocalUser)Social.localUser).friends.Length > 0)
		{
			Custom.DebugLog("ARKADAS LISTESI GELDI: " + ((PlayGamesLocalUser)Social.localUser).friends.Length, Custom.DebugType.GameServices);
			int i = 0;

			// The id array and the dictionary are rebuilt from scratch, so friends missing from
			// this reply drop out, and the profile is saved again with the new ids.
			profile.friendIds = new string[((PlayGamesLocalUser)Social.localUser).friends.Length];
			serviceFriends = new Dictionary<string, ServiceFriend>();

			foreach (IUserProfile f in ((PlayGamesLocalUser)Social.localUser).friends)
			{
				profile.friendIds[i++] = f.id;
				ServiceFriend sf = new ServiceFriend();
				sf.displayName = f.userName;
				sf.username = f.userName;
				sf.playerId = f.id;
				sf.photo = f.image;
				serviceFriends.Add(f.id, sf);

				Custom.DebugLog("ARKADASIM : " + f.id + " " + f.userName, Custom.DebugType.GameServices);
			}
			ES2.Save(Json.encode(profile), "Profile_GS");
		}
		else
		{
			Custom.DebugLog("ARKADAS LISTESI BOS", Custom.DebugType.GameServices);
		}

		// Cleared on success and on failure alike, so later OnLoggedIn calls skip the friend
		// request unless something sets the flag again.
		shouldGetFriends = false;
		isFriendsCallFinished = true;
	}

	public override void LoadFriendPhoto(string userId, UITexture uiTexture)
	{
		// Unknown ids and friends without a photo leave the texture as it was.
		if (serviceFriends.ContainsKey(userId))
		{
			if (serviceFriends[userId].photo != null)
				uiTexture.mainTexture = serviceFriends[userId].photo;
		}
	}

	public override void GetLocalUserPhoto()
	{
	}
		
	public override void SubmitScore(long _score, string _leaderboardId, bool getPlayerScore)
	{	

		if (string.IsNullOrEmpty(_leaderboardId))
			return;
        
        // Scores are dropped, not queued, while authentication is in progress.
        if(isAuthenticating)
        {
            Custom.DebugLog("auth yapiliyor, skor gonderilmicek", Custom.DebugType.GameServices);
            return;
        }
            

		// The player's cached score is refreshed after the report whether or not the report
		// succeeded.
		PlayGamesPlatform.Instance.ReportScore(_score, _leaderboardId, (bool success) =>
			{
				if (getPlayerScore)
					GetPlayerScore(_leaderboardId);

				Custom.DebugLog("LIDER TABLOSU SKOR GONDERILDI: " + _leaderboardId + " => " + _score, Custom.DebugType.GameServices);
			});
	}

	public override void GetPlayerScore(string _leaderboardId)
	{
		// An empty id counts as answered without a request, so leaderboards lacking an Android id
		// still add to the sync count.
		if(string.IsNullOrEmpty(_leaderboardId))
		{
			loadedScores++;
			return;
		}

		Custom.DebugLog("GetPlayerScore (" + _leaderboardId + ")", Custom.DebugType.GameServices);

		// One player-centred entry from the social collection over all time carries the player's
		// own score in PlayerScore.
		PlayGamesPlatform.Instance.LoadScores(_leaderboardId,
			LeaderboardStart.PlayerCentered,
			1, 
			LeaderboardCollection.Social,
			LeaderboardTimeSpan.AllTime, 
			(data) => 
			{
				OnLeaderboardScoreLoaded(data);
			});
	}

	private void OnLeaderboardScoreLoaded(LeaderboardScoreData data)
	{
		// Example: with three configured leaderboards, the third reply raises loadedScores from 2
		// to 3, which meets the count and ends the scores step.
		loadedScores++;

		// Every answer counts toward the sync, a failed one too.
		if(loadedScores >= GameManager.Instance.leaderboards.Count)
		{
			isScoresCallFinished = true;
		}

		if(data == null)
		{
			Custom.DebugLog("GetPlayerScore() cevap, data bos", Custom.DebugType.GameServices);

			return;
		}

		Custom.DebugLog("GetPlayerScore() cevap, status: " + data.Status + " Valid:" + data.Valid, Custom.DebugType.GameServices);

		if(data.Valid == false || data.Status != ResponseStatus.Success)
		{
			return;
		}

		if (data.PlayerScore != null)
		{
			Custom.DebugLog("Status: " + data.Status + " KULLANICININ SKORU GELDI, leaderboardId: " + data.Id + " " + data.PlayerScore.formattedValue, Custom.DebugType.None);

			// Only a positive rank and value are cached, so a reply without a recorded score keeps
			// any earlier cached value.
			if(data.PlayerScore.rank > 0 && data.PlayerScore.value > 0)
			{
				if(playerLeaderScores.ContainsKey(data.Id))
				{
					playerLeaderScores[data.Id] = data.PlayerScore.value;
				}
				else
				{
					playerLeaderScores.Add(data.Id, data.PlayerScore.value);
				}
			}

			Prime31.Utils.logObject(playerLeaderScores);
		}
	}

	private void GetPlayerAllScores()
	{
		if(isScoresCallFinished)
			return;
		
		// Reset so this sync counts from zero; each leaderboard then gets one request or one
		// immediate count.
		loadedScores = 0;

		Custom.DebugLog("GetPlayerAllScores() CAGIRILDI", Custom.DebugType.GameServices);

		if(GameManager.Instance.leaderboards.Count > 0)
		{
			foreach(Leaderboard l in GameManager.Instance.leaderboards)
			{	
				GetPlayerScore(l.androidId);
			}
		}
		else
		{
			// With no leaderboards configured there are no replies to wait for.
			isScoresCallFinished = true;
		}
	}

	public override void RetrieveScores(string _leaderboardId, bool _friendsOnly)
	{
		if (string.IsNullOrEmpty(_leaderboardId))
			return;
		
		// Remembers the latest request; a newer call overwrites these before an earlier reply
		// arrives.
		getOnlyFriends = _friendsOnly;
		currentLeaderboardId = _leaderboardId;

		Custom.DebugLog("RetrieveScores (" + _leaderboardId + ")", Custom.DebugType.GameServices);

		// Loads up to 30 top weekly scores, from friends only or from everyone.
		PlayGamesPlatform.Instance.LoadScores(_leaderboardId,
			LeaderboardStart.TopScores,
			30, // 30 tane skor cekilecek
			getOnlyFriends ? LeaderboardCollection.Social : LeaderboardCollection.Public,
			LeaderboardTimeSpan.Weekly,
			(data) =>
			{
				OnScoresRetrieved(data);
			});
	}

	private void OnScoresRetrieved(LeaderboardScoreData data)
	{
		// Score formatting falls back to Distance when the board id is not in the game's list.
		Leaderboard board = data != null ? GameManager.Instance.GetLeaderboardById(data.Id) : null;
		ScoreType scoreType = ScoreType.Distance;
		if(board != null)
		{
			scoreType = board.scoreType;
		}

		if(data == null)
		{
			Custom.DebugLog("RetrieveScores sonuc bos dondu", Custom.DebugType.GameServices);
			if(Delegates.OnLeaderboardLoaded != null)
				Delegates.OnLeaderboardLoaded(false);

			return;
		}

		if(data.Valid == false || data.Status != ResponseStatus.Success)
		{
			Custom.DebugLog("Scores Data Cekilirken hata olustu, status: " + data.Status + " valid: " + data.Valid, Custom.DebugType.GameServices);
			if(Delegates.OnLeaderboardLoaded != null)
				Delegates.OnLeaderboardLoaded(false);

			return;
		}

		if(data.Scores == null || data.Scores.Length == 0)
		{
			Custom.DebugLog("data.scores bos geldi: " + data.Id, Custom.DebugType.GameServices);
			if(Delegates.OnLeaderboardLoaded != null)
				Delegates.OnLeaderboardLoaded(false);

			return;
		}
			
		// When the reply holds the player's own entry it is added directly. Otherwise a second
		// query fetches it, so in both branches AddRetrievedScores runs after any own row has been
		// added.
		if (data.PlayerScore != null)
		{
			Debug.Log("Bu leaderboardta playerin skoru var: " + data.PlayerScore.userID + " => " + data.PlayerScore.rank + ". " + data.PlayerScore.formattedValue + " value: " + data.PlayerScore.value);
			LeaderboardUser lu = new LeaderboardUser();
			lu.playerId = ((PlayGamesLocalUser)Social.localUser).id;
			lu.leaderboardId = data.Id;
			lu.rank = data.PlayerScore.rank;
            lu.score = Custom.ToScoreFormat(scoreType, data.PlayerScore.value, true);
			lu.photo = ((PlayGamesLocalUser)Social.localUser).image;
			lu.username = ((PlayGamesLocalUser)Social.localUser).userName;
			// Flagging the player's own row as a friend also places it in the friends list.
			lu.isFriend = true;
			AddToLeaderboardFriends(lu);
			AddToAllScores(lu);
			AddRetrievedScores(data);
		}
		else 
		{
			Custom.DebugLog("KULLANICININ SKORU YOKTU, CEKILECEK ( "+ data.Id +" )", Custom.DebugType.GameServices);

			// This fallback asks for the all-time social score, not the weekly one, and still
			// builds the list when it fails.
			PlayGamesPlatform.Instance.LoadScores(data.Id,
				LeaderboardStart.PlayerCentered,
	            1, 
				LeaderboardCollection.Social,
				LeaderboardTimeSpan.AllTime, 
				(playerScoreData) =>
				{
					if(playerScoreData.Status == ResponseStatus.Success && playerScoreData.PlayerScore != null)
					{
						LeaderboardUser lu = new LeaderboardUser();
						lu.leaderboardId = data.Id;
						lu.playerId = playerScoreData.PlayerScore.userID;
						lu.rank = playerScoreData.PlayerScore.rank;
						lu.score = Custom.ToScoreFormat(scoreType, playerScoreData.PlayerScore.value, true);
						lu.username = ((PlayGamesLocalUser)Social.localUser).userName;
						lu.isFriend = true;
						lu.photo = ((PlayGamesLocalUser)Social.localUser).image;
						AddToLeaderboardFriends(lu);
						AddToAllScores(lu);
					}
					AddRetrievedScores(data);
				});
		}
	}

	private void AddRetrievedScores(LeaderboardScoreData data)
	{

        Custom.DebugLog("AddRetrievedScores () calisti", Custom.DebugType.None);


		// Rows are built from the scores first; names, photos and friend flags are filled in once
		// LoadUsers replies.
		List<LeaderboardUser> _leaderboardUsers = new List<LeaderboardUser>();
		string[] retrieveScoresUserIDs = new string[data.Scores.Length];

		int _key = 0;
		string localUserId = ((PlayGamesLocalUser)Social.localUser).id;
		Leaderboard board = GameManager.Instance.GetLeaderboardById(data.Id);
		ScoreType scoreType = ScoreType.Distance;
		if(board != null)
		{
			scoreType = board.scoreType;
		}

		foreach (IScore s in data.Scores)
		{
            Custom.DebugLog("Rank: " + s.rank + " userid: " + s.userID + " value:" + s.value + " formattedValue: " + s.formattedValue, Custom.DebugType.GameServices);
			retrieveScoresUserIDs[_key++] = s.userID;
			LeaderboardUser lu = new LeaderboardUser();
			lu.playerId = s.userID;
			lu.leaderboardId = data.Id;
			lu.rank = s.rank;
            lu.score = Custom.ToScoreFormat(scoreType, s.value, true);
			_leaderboardUsers.Add(lu);
		}

		if(retrieveScoresUserIDs == null || retrieveScoresUserIDs.Length == 0)
		{
			Custom.DebugLog("SKOR ICIN USER IDS YOK", Custom.DebugType.GameServices);
			if(Delegates.OnLeaderboardLoaded != null)
				Delegates.OnLeaderboardLoaded(false);
			
			return;
		}
						
		PlayGamesPlatform.Instance.LoadUsers(retrieveScoresUserIDs, 
			(_profiles) => 
			{
				if(_profiles == null || _profiles.Length == 0)
				{
                    Custom.DebugLog("SKOR PROFILLERI BOS GELDI", Custom.DebugType.GameServices);
					if(Delegates.OnLeaderboardLoaded != null)
						Delegates.OnLeaderboardLoaded(false);
					
					return;
				}
			
				// Profiles are matched to rows by position, reusing the captured index. The local
				// user's profile is skipped because OnScoresRetrieved already added that row.
				_key = 0;

				foreach (IUserProfile p in _profiles)
				{
					if(p.id != localUserId)
					{
						_leaderboardUsers[_key].username = p.userName;
						_leaderboardUsers[_key].isFriend = p.isFriend;
						_leaderboardUsers[_key].photo = p.image;
						if(p.isFriend)
						{
							AddToLeaderboardFriends(_leaderboardUsers[_key]);
						}
						AddToAllScores(_leaderboardUsers[_key]);
					}
					_key++;
				}
				GetLeaderboardCurrentUsers();
                
				// Listeners hear true only after every returned profile has been processed.
				if(Delegates.OnLeaderboardLoaded != null)
					Delegates.OnLeaderboardLoaded(true);
			});
	}

	public override void ResetPlayerAchievements()
	{
		// Only logs; no reset request is sent.
		Custom.DebugLog("ResetPlayerAchievements()", Custom.DebugType.GameServices);
	}

	public override void GetPlayerAchievements()
	{
		// Runs once per sync: Login clears the flag and OnPlayerAchievementsLoaded sets it.
		if (isAchievementsCallFinished)
			return;
		
		Custom.DebugLog("GetPlayerAchievements()", Custom.DebugType.GameServices);

		PlayGamesPlatform.Instance.LoadAchievements(OnPlayerAchievementsLoaded);
	}

	private void OnPlayerAchievementsLoaded(IAchievement[] achs)
	{
		Custom.DebugLog("GetPlayerAchievements() SONA ERDI", Custom.DebugType.GameServices);
		if(achs != null && achs.Length > 0)
		{
			// Replaced only when achievements arrive; an empty reply keeps the previous list.
			completedAchievements  = new List<string>();
			foreach(var a in achs)
			{
				if(a.completed)
				{
					completedAchievements.Add(a.id);
					if(allAchievements.ContainsKey(a.id))
					{
						allAchievements[a.id].completed = true;
					}
				}
			}
			Prime31.Utils.logObject(completedAchievements);
		}
		else
		{
			Custom.DebugLog("PLAYER ACHIEVEMENTS YOK",  Custom.DebugType.GameServices);
		}
		// The flag and SyncAchievements run on both paths, so the game syncs even when nothing
		// came back.
		isAchievementsCallFinished = true;
		GameManager.Instance.SyncAchievements();
	}

	public override void GetAchievementsMetadata()
	{
		Custom.DebugLog("GetAchievementsMetadata()", Custom.DebugType.GameServices);

		PlayGamesPlatform.Instance.LoadAchievementDescriptions(OnAchievementMetadataLoaded);
	}

	private void OnAchievementMetadataLoaded(IAchievementDescription[] descriptions)
	{
		if(descriptions.Length > 0)
		{
			// Replaced only on a non-empty reply; the unachieved text fills both description
			// fields.
			allAchievements = new Dictionary<string, Achievement>();
			foreach (var ach in descriptions)
			{
                Achievement tmp = new Achievement();
                tmp.androidId = ach.id;
                tmp.achievementId = ach.id;
                tmp.title = ach.title;
                tmp.unachievedDescription = ach.unachievedDescription;
                tmp.description = ach.unachievedDescription;
                allAchievements.Add(ach.id, tmp);
			}
			Prime31.Utils.logObject(allAchievements);
        }
		else
		{
			Custom.DebugLog("ACHIEVEMENTS META DATA YOK", Custom.DebugType.GameServices);
		}

		GetPlayerAchievements();
	}

	public override void CompleteAchievement(string identifier, bool showBanner = true)
	{
		Custom.DebugLog("CompleteAchievement(" + identifier + ")", Custom.DebugType.GameServices);

		// A progress of 100 marks the achievement complete in Unity's social API; the result is
		// only logged.
		Social.ReportProgress(identifier, 100, (bool success) =>
			{
				Custom.DebugLog("OnAchievementCompleted ( " + success + " )", Custom.DebugType.GameServices);
			});
	}

	public override void ShowCustomMsg(string title, string message, float duraction)
	{
    }

	/// <summary>
	/// Nothing to attach here, because callbacks are passed with each request.
	/// </summary>
	public override void AttachListeners()
	{
	}

	public override void DetachListeners()
	{
	}
}
