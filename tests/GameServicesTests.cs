/*
 * Tests GSObject, the game-services layer, against the PlayGamesPlatform and ES2 storage of this
 * setup, together with the achievement pop-up and the challenge-friends UI. Services builds the
 * level, runs one frame, then sets the signed-in player's id and name and records every
 * OnLeaderboardLoaded result in loaded. Field reads GSObject's private state through reflection,
 * and Saved decodes the profile stored under "Profile_GS". Sign-in and leaderboard calls complete
 * within the call itself, which lets assertions follow them directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class GameServicesTests : SceneTest
{
    const string Rally = GPGSIds.leaderboard_rally, Offroad = GPGSIds.leaderboard_offroad;
    Level l;
    PlayGamesPlatform p;
    /// <summary>
    /// One entry per leaderboard load, true when the load succeeded.
    /// </summary>
    List<bool> loaded = new List<bool>();

    GSObject Services()
    {
        l = BuildLevel();
        Tick();
        p = PlayGamesPlatform.Instance;
        p.playerId = "me";
        p.playerName = "Me";
        // Assigning here replaces any earlier handler, so only this test's loads are recorded.
        Delegates.OnLeaderboardLoaded = loaded.Add;
        return l.game.gameServices;
    }

    static void Tick()
    {
        PlayerLoop.Frame(1 / 60f);
    }

    static T Field<T>(GSObject gs, string name)
    {
        return (T)typeof(GSObject).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gs);
    }

    static ServiceUserProfile Saved()
    {
        return Prime31.Json.decode<ServiceUserProfile>(ES2.Load<string>("Profile_GS"));
    }

    [Fact]
    public void SignInLoadsProfileFriendsScoresAndAchievements()
    {
        GSObject gs = Services();
        Texture2D photo = new Texture2D(8, 8);
        p.AddPlayer("f1", "Ann", true, photo);
        p.AddScore(Rally, "me", 700);
        p.AddScore(Offroad, "me", 300);
        p.AddAchievement("A", "Ace", "Win");
        // Completed in the game before sign-in, so logging in is expected to mark it completed on
        // the service.
        l.game.completedAchievements.Add("A");
        Assert.False(gs.isLoginFinished);

        // Login finishes inside the call: the profile, friends, board scores and achievements are
        // all loaded before it returns.
        gs.Login();
        Assert.True(gs.isLoginFinished && gs.IsUserLoggedIn());
        Assert.Equal("Me", Saved().username);
        Assert.Equal(new[] { "f1" }, Saved().friendIds);
        UITexture t = Add<UITexture>(Go("Photo"));
        gs.LoadFriendPhoto("f1", t);
        Assert.Same(photo, t.mainTexture);
        Assert.Equal(new Dictionary<string, long> { { Rally, 700 }, { Offroad, 300 } }, Field<Dictionary<string, long>>(gs, "playerLeaderScores"));
        p.LoadAchievements(a => Assert.True(a.Single().completed));

        // Later: the saved profile; the service's achievement joins.
        gs.CompleteAchievement("B");
        // The second login keeps the saved username "Me" despite the rename. B, completed in the
        // meantime, is appended after A.
        p.playerName = "Renamed";
        gs.Login();
        Assert.Equal("Me", Field<ServiceUserProfile>(gs, "profile").username);
        Assert.Equal(new[] { "A", "B" }, l.game.completedAchievements);

        // Another account gets its own profile; boards that fail to answer still end the sync.
        gs.Logout();
        p.playerId = "you";
        p.scoresFail = true;
        gs.Login();
        Assert.True(gs.isLoginFinished);
        // The new account saves a profile with the name the platform reports now.
        Assert.Equal("Renamed", Saved().username);
    }

    [Fact]
    public void AFailedSignInAbortsEveryCall()
    {
        GSObject gs = Services();
        p.signInFails = true;
        l.game.completedAchievements.Add("A");
        // A failed sign-in still marks login finished, but it saves no profile and leaves the
        // service's completed achievements empty.
        gs.Login();
        Assert.True(gs.isLoginFinished);
        Assert.False(gs.IsUserLoggedIn() || ES2.Exists("Profile_GS"));
        Assert.Empty(gs.completedAchievements);
        // While signed out, showing a leaderboard does nothing. Once sign-in works, the same call
        // signs in and then shows the board.
        gs.LoginAndShowLeaderboard(Rally);
        Assert.Null(p.shownLeaderboard);

        p.signInFails = false;
        gs.LoginAndShowLeaderboard(Rally);
        Assert.Equal(Rally, p.shownLeaderboard);
        gs.Logout();
        Assert.False(gs.IsUserLoggedIn());
    }

    [Fact]
    public void SubmitScoreReportsToTheBoard()
    {
        GSObject gs = Services();
        gs.Login();
        gs.SubmitScore(800, Rally, true);
        Assert.Equal(800, Field<Dictionary<string, long>>(gs, "playerLeaderScores")[Rally]);
    }

    [Fact]
    public void RetrieveScoresListsTheTop30WithNamesAndThePlayerOrFails()
    {
        GSObject gs = Services();
        Texture2D photo = new Texture2D(8, 8);
        p.AddPlayer("f1", "Ann", true, photo);
        p.AddScore(Rally, "f1", 5000);
        p.AddScore(Rally, "me", 2000);
        // Thirty-one other players score 100 to 130. With Ann's 5000 and the player's 2000 that
        // makes 33 entries, three more than the 30 kept.
        for (int i = 0; i < 31; i++)
        {
            p.AddPlayer("o" + i, "O" + i, false);
            p.AddScore(Rally, "o" + i, 100 + i);
        }
        p.AddScore(Offroad, "ghost", 10);
        p.AddScore(GPGSIds.leaderboard_asphalt, "o1", 50);
        gs.RetrieveScores(Rally, false); // signed out
        gs.Login();
        gs.RetrieveScores("none", false); // no scores
        gs.RetrieveScores(Offroad, false); // no known users
        gs.RetrieveScores("", false);
        gs.RetrieveScores(GPGSIds.leaderboard_asphalt, false); // the player has none
        // The five calls are expected to produce four reports, and only the last one succeeds.
        Assert.Equal(new[] { false, false, false, true }, loaded);
        // The asphalt board lists its single scorer, O1, even though the player has no score
        // there.
        Assert.Equal("O1", gs.currentLeaderboardUsers.Single().username);

        gs.RetrieveScores(Rally, false);
        List<LeaderboardUser> u = gs.currentLeaderboardUsers;
        Assert.Equal(30, u.Count);
        // Scores are sorted high to low: 5000, 2000, 130, 129.
        Assert.Equal(new[] { "Ann", "Me", "O30", "O29" }, u.Take(4).Select(x => x.username));
        // 2000 is shown with a thousands separator and an " m" suffix.
        Assert.Equal("2,000 m", u[1].score);
        Assert.Same(photo, u[0].photo);

        // Passing true keeps only friends and the player.
        gs.RetrieveScores(Rally, true);
        Assert.Equal(new[] { "f1", "me" }, gs.currentLeaderboardUsers.Select(x => x.playerId));
    }

    GameObject msg;
    UILabel title;

    TopMsgUI PopUp()
    {
        msg = Go("TopMsg");
        title = Label("Title", msg.transform);
        return Add<TopMsgUI>(msg, "title", title, "description", Label("Desc", msg.transform));
    }

    static Achievement Ach(string id)
    {
        return new Achievement { achievementId = id, title = id + "!", description = "done" };
    }

    GameObject Listener(TopMsgUI ui)
    {
        GameObject go = Go("Listener");
        Add<AchievementListenerUI>(go, "completedUI", ui);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void AchievementsPopUpFor3SecondsAnd4SecondsApartOnceEach()
    {
        Level lv = BuildLevel();
        TopMsgUI ui = PopUp();
        GameObject listener = Listener(ui);
        Tick();
        // The repeated A is queued only once.
        foreach (string id in new[] { "A", "B", "A" }) Delegates.OnAchievementCompleted(Ach(id));
        Tick();
        Assert.True(msg.activeSelf);
        Assert.Equal("A!", title.text);
        Assert.True(Source(lv.audio, "achievementUnlocked").isPlaying);
        // Each pop-up stays up for about 3 s, and the next one starts about 4 s after the previous
        // one. After 3.1 s the panel is hidden, after 3.9 s it is still hidden, and by 4.1 s it
        // shows B.
        PlayerLoop.Run(2.9f);
        Assert.True(msg.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.False(msg.activeSelf);
        PlayerLoop.Run(0.8f);
        Assert.False(msg.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.True(msg.activeSelf);
        Assert.Equal("B!", title.text);
        PlayerLoop.Run(5f);
        Assert.False(msg.activeSelf);

        // Nothing is queued without a TopMsgUI.
        listener.SetActive(false);
        GameObject bare = Listener(null);
        Tick();
        Delegates.OnAchievementCompleted(Ach("C"));
        // Attaching the pop-up after C was completed shows nothing, so C was dropped rather than
        // held.
        Serialized.Set(bare.GetComponent<AchievementListenerUI>(), "completedUI", ui);
        PlayerLoop.Run(1f);
        Assert.False(msg.activeSelf);
    }

    UIToggle all;
    UIToggle[] friends;
    UIButton button;
    UILabel text;

    GameObject ChallengeScreen()
    {
        l = BuildLevel(new Mission { missionType = MissionType.Distance });
        l.level.mainMissionType = MissionType.Distance;
        // A Distance mission score of 1234 becomes the challenge score 1234.
        l.player.playerMissions = new[] { new PlayerMission { missionType = MissionType.Distance, playerScore = 1234f } };
        Tick();
        l.game.gameServices.Login();
        GameObject list = Go("Friends");
        Add<ChallengeFriendList>(list);
        GameObject a = Go("All", list.transform);
        all = Add<UIToggle>(a);
        Add<SelectAllFriendsToggle>(a);
        friends = new[] { "f1", "f2", "f3" }.Select(id =>
        {
            GameObject f = Go(id, list.transform);
            Add<SelectChallengeFriendToggle>(f, "friendId", id);
            return Add<UIToggle>(f);
        }).ToArray();
        GameObject b = Go("Send", list.transform);
        button = Add<UIButton>(b);
        text = Label("Text", b.transform);
        text.text = "Send";
        Add<SendChallengeButton>(b);
        list.SetActive(true);
        return b;
    }

    [Fact]
    public void SendChallengeGoesToTheSelectedFriendsAndAClickOnAllSelectsOrClearsEveryFriend()
    {
        GameObject send = ChallengeScreen();
        // The All toggle starts selected, and the friend toggles start cleared.
        Assert.True(all.value);
        Assert.False(friends[0].value);
        friends[0].value = true;
        // Clicking All while a friend is selected clears every toggle, All included.
        all.gameObject.SendMessage("OnClick");
        Assert.False(all.value);
        Assert.All(friends, f => Assert.False(f.value));
        friends[1].value = true;
        // Sending disables the button, shows the wait text and sends one challenge per selected
        // friend, here only f2.
        send.SendMessage("OnClick");
        Assert.False(button.isEnabled);
        Assert.Equal("Please wait...", text.text);
        ChallengeServer.Challenge c = ChallengeServer.Sent.Single();
        Assert.Equal(("f2", "local_player", 1234L), (c.to, c.from, c.score));
        // Clicking All while nothing is selected selects every friend.
        all.gameObject.SendMessage("OnClick");
        Assert.All(friends, f => Assert.True(f.value));
        PlayerLoop.Run(1f);
        send.SendMessage("OnClick");
        // The second send goes to f1, f2 and f3 in list order.
        Assert.Equal(new[] { "f2", "f1", "f2", "f3" }, ChallengeServer.Sent.Select(x => x.to));
        PlayerLoop.Run(1f);
        // One second after the second send the button is still disabled. By 1.6 s it is enabled
        // again and its text is restored.
        Assert.False(button.isEnabled);
        PlayerLoop.Run(0.6f);
        Assert.True(button.isEnabled);
        Assert.Equal("Send", text.text);
    }
}
