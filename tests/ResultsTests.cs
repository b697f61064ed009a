/*
 * Tests the end-of-round results screen and its small companion components. Results builds the
 * ResultListUI screen with one row per pts value and returns a Screen of parts to inspect. Rows
 * reads each row's label texts, and Slots uses reflection to read private slot arrays so tests can
 * wire each slot through Serialized.Set. The tests drive the level's results, state and mission
 * type, advance the player loop, and check row positions, counted labels, shown objects, sounds
 * and the level state.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ResultsTests : SceneTest
{
    /// <summary>
    /// Holds references to the built screen's parts so tests can check them after building.
    /// </summary>
    class Screen { public GameObject go, area, cup, flag, prize, next; public Transform cupFlag; public UIGrid grid; public UILabel total, money; public ResultListUI ui; }

    /// <summary>
    /// A label set up to count up and scale, as used for the total points and money.
    /// </summary>
    static UILabel Counted(string name, Transform parent)
    {
        UILabel l = Label(name, parent);
        l.gameObject.AddComponent<CountToValue>();
        l.gameObject.AddComponent<ScaleTweener>();
        return l;
    }

    // The results screen as the scene holds it (2 rows in view), one row per pts value in results.nodes.
    static Screen Results(Level l, params int[] pts)
    {
        // Each value p adds a node titled by the "distance" key (shown as "DISTANCE"), with score
        // "p m" and p points. Nodes stay in the level's results, so a later call adds to them.
        foreach (int p in pts) l.level.results.nodes.Add(new ResultNode { localizeKey = "distance", score = p + " m", pts = p });
        Screen s = new Screen { go = Go("Results") };
        // Rows are spaced 60 apart in a grid inside a scroll view.
        s.grid = Add<UIGrid>(Go("Grid", Add<UIScrollView>(Go("Scroll", s.go.transform)).transform), "cellHeight", 60f);
        s.total = Counted("Total", s.go.transform);
        s.money = Counted("Money", s.go.transform);
        // The cup and flag share a parent that tweens up to y 1 on a normal round and stays at 0
        // on game over.
        s.cupFlag = Add<PositionTweener>(Go("CupFlag", s.go.transform), "to", Vector3.up).transform;
        s.cup = Go("Cup", s.cupFlag);
        s.flag = Go("Flag", s.cupFlag);
        s.prize = Go("Prize", s.go.transform);
        // The prize title starts inactive so the bonus test can see it being switched on.
        s.prize.SetActive(false);
        s.next = Add<RoundFinishedCounterUI>(Label("Next", s.go.transform).gameObject).gameObject;
        s.area = Go("Area", s.go.transform);
        GameObject row = Prefab.Create("Row"), node = Go("Node", row.transform);
        Add<ResultNodeUI>(node, "title", Label("T", node.transform), "score", Label("S", node.transform),
            "pts", Label("P", node.transform).gameObject.AddComponent<CountToValue>());
        // rowCount 2 is the number of rows in view. With three rows the grid ends up scrolled to y
        // 64.
        s.ui = Add<ResultListUI>(s.go, "resultNode", row, "scrollArea", s.area, "totalPts", s.total.gameObject, "totalMoney", s.money.gameObject,
            "cup", s.cup, "flag", s.flag, "bonusPrizeTitle", s.prize, "roundWillStartCounter", s.next, "rowCount", 2);
        return s;
    }

    static string[] Rows(Screen s)
    {
        // Joins each row's labels with "|", giving title, score and pts, such as "DISTANCE|100
        // m|100 pts".
        return s.grid.GetComponentsInChildren<ResultNodeUI>().Select(r => string.Join("|", r.GetComponentsInChildren<UILabel>().Select(x => x.text))).ToArray();
    }

    [Fact]
    public void TheRoundResultsSlideInRowByRowThenCountTheTotal()
    {
        Level l = BuildLevel();
        l.level.results.totalPts = 1500;
        l.level.results.wonCup = true;
        l.level.results.cups.Add(CupType.Gold);
        Screen s = Results(l, 100, 200, 300);
        s.go.SetActive(true);
        AudioSource rowSound = Source(l.audio, "gameOverRow");
        Transform[] rows = s.grid.GetComponentsInChildren<ResultNodeUI>().Select(r => r.transform).ToArray();
        // All rows are built at once on enable but wait off-screen at x 3000.
        Assert.Equal(new[] { "DISTANCE|100 m|100 pts", "DISTANCE|200 m|200 pts", "DISTANCE|300 m|300 pts" }, Rows(s));
        Assert.All(rows, r => Assert.Equal(3000f, r.localPosition.x));
        // Rows slide in one at a time: after 0.45 s only the first is at 0, one row sound has
        // played, and the total and next counter are still hidden.
        PlayerLoop.Run(0.45f);
        Assert.Equal(1, rowSound.oneShots);
        Assert.Equal(new[] { 0f, 3000f }, rows.Take(2).Select(r => r.localPosition.x));
        Assert.False(s.next.activeSelf || s.total.gameObject.activeSelf);
        PlayerLoop.Run(3f);
        Assert.Equal(3, rowSound.oneShots);
        Assert.All(rows, r => Assert.Equal(0f, r.localPosition.x));
        // After all three rows have arrived, the total counts to "1,500 pts". The gold cup shows
        // without the flag, the cup parent rises to y 1, the next counter and area come on, and
        // money stays hidden outside game over.
        Assert.Equal("1,500 pts", s.total.text);
        Assert.Equal(64f, s.grid.transform.localPosition.y, 0.01f);
        Assert.True(s.cup.activeSelf && !s.flag.activeSelf && s.next.activeSelf && s.area.activeSelf);
        Assert.Equal(1f, s.cupFlag.localPosition.y);
        Assert.False(s.money.gameObject.activeSelf);
    }

    [Fact]
    public void OnGameOverTheEarningsCountWithTheirSound()
    {
        Level l = BuildLevel();
        // On game over the money appears between 2.8 s and 4 s and counts to "12,500" with the
        // earnings sound. The flag replaces the cup, no next counter is shown, and the cup parent
        // stays at 0.
        l.level.ChangeLevelState(LevelState.GameOver);
        l.level.results.totalMoney = 12500;
        l.level.results.cups.Add(CupType.Gold);
        Screen s = Results(l, 100);
        s.go.SetActive(true);
        PlayerLoop.Run(2.8f);
        Assert.False(s.money.gameObject.activeSelf);
        PlayerLoop.Run(1.2f);
        Assert.Equal("12,500", s.money.text);
        Assert.True(Source(l.audio, "totalEarnings").isPlaying && s.flag.activeSelf);
        Assert.False(s.next.activeSelf || s.cup.activeSelf);
        Assert.Equal(0f, s.cupFlag.localPosition.y);
    }

    [Fact]
    public void ABonusStageShowsTheBonusPointsAndThePrizeTitle()
    {
        Level l = BuildLevel();
        // On a bonus stage the total shows totalBonusPts (300) instead of totalPts. The prize
        // title comes on and the scroll area goes off.
        l.level.isBonusStage = true;
        l.level.results.totalBonusPts = 300;
        Screen s = Results(l, 100);
        s.go.SetActive(true);
        PlayerLoop.Run(2.5f);
        Assert.True(s.cup.activeSelf && s.prize.activeSelf && !s.area.activeSelf);
        Assert.Equal("300 pts", s.total.text);

        // The next round's results show no prize title.
        s.go.SetActive(false);
        // Re-enabling after the bonus round has ended leaves the prize title off.
        l.level.isBonusStage = false;
        s.go.SetActive(true);
        PlayerLoop.Run(2.5f);
        Assert.False(s.prize.activeSelf);
    }

    [Fact]
    public void StopHaltsTheResultsAndReEnablingRebuildsTheRows()
    {
        Level l = BuildLevel();
        l.level.results.totalPts = 5000;
        Screen s = Results(l, 100, 200);
        s.go.SetActive(true);
        PlayerLoop.Run(1.2f);
        // Stop at 1.2 s freezes the total where it was and keeps the next counter off for the next
        // 3 s.
        s.ui.Stop();
        string shown = s.total.text;
        PlayerLoop.Run(3f);
        Assert.Equal(shown, s.total.text);
        Assert.False(s.next.activeSelf);
        s.go.SetActive(false);
        // Re-enabling rebuilds the rows from the current nodes instead of adding to them. The
        // single remaining row slides in within 1 s.
        l.level.results.nodes.RemoveAt(0);
        s.go.SetActive(true);
        Assert.Equal(new[] { "DISTANCE|200 m|200 pts" }, Rows(s));
        Assert.Equal(1, s.grid.transform.childCount);
        PlayerLoop.Run(1f);
        Assert.Equal(0f, s.grid.GetComponentInChildren<ResultNodeUI>().transform.localPosition.x);
    }

    /// <summary>
    /// Sets up one mission of the given type with a player score of 1250, plus the hi-score flag.
    /// DecideScoreUI then shows exactly one of the hi and normal labels on enable.
    /// </summary>
    static UILabel[] Scores(Level l, bool hiScore, MissionType type)
    {
        l.level.mainMissionType = type;
        l.level.missions = new[] { new Mission { missionType = type } };
        l.player.playerMissions = new[] { new PlayerMission { missionType = type, playerScore = 1250 } };
        l.level.results.isHiScore = hiScore;
        GameObject go = Go("Decide");
        UILabel[] o = { Counted("Hi", go.transform), Counted("Normal", go.transform) };
        Add<DecideScoreUI>(go, "hiScoreObj", o[0].gameObject, "normalScoreObj", o[1].gameObject);
        go.SetActive(true);
        Assert.Equal(new[] { hiScore, !hiScore }, o.Select(x => x.gameObject.activeSelf));
        return o;
    }

    [Fact]
    public void AHiScoreCountsTheDistanceAfterASecond()
    {
        UILabel hi = Scores(BuildLevel(), true, MissionType.Distance)[0];
        // The hi-score count starts after about a second: "0 m" at 0.9 s and "1,250 m" by 2.1 s.
        PlayerLoop.Run(0.9f);
        Assert.Equal("0 m", hi.text);
        PlayerLoop.Run(1.2f);
        Assert.Equal("1,250 m", hi.text);
    }

    [Fact]
    public void ANormalScoreCountsAtOnceAndOnlyForADistanceMission()
    {
        Level l = BuildLevel();
        // a and c are enabled while the mission is Distance. They keep "1,250 m" even after Scores
        // switches the level to TimeTrial for b, which stays empty.
        UILabel a = Scores(l, false, MissionType.Distance)[1];
        // Without a hi-score object the normal score still shows.
        GameObject go = Go("Decide");
        UILabel c = Counted("Normal", go.transform);
        Add<DecideScoreUI>(go, "normalScoreObj", c.gameObject);
        go.SetActive(true);
        UILabel b = Scores(l, false, MissionType.TimeTrial)[1];
        PlayerLoop.Run(1.1f);
        Assert.Equal("1,250 m", a.text);
        Assert.Equal("1,250 m", c.text);
        Assert.Equal("", b.text);
    }

    /// <summary>
    /// Reads a private instance array field by name through reflection.
    /// </summary>
    static object[] Slots(object c, string f) { return (object[])c.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c); }

    [Fact]
    public void CupsShowOneSlotPerKindWonWithItsCount()
    {
        // Gold, Bronz, Gold gives one slot counting "2" and one counting "1". The slot for the
        // kind not won is hidden.
        BuildLevel().level.results.cups.AddRange(new[] { CupType.Gold, CupType.Bronz, CupType.Gold });
        GameObject go = Go("Cups");
        go.AddComponent<UIGrid>();
        // Each slot gets its own label as both obj and count. Serialized.Set is chained, returning
        // the slot it set.
        UILabel[] n = Slots(Add<CupsUI>(go), "cups").Select(c => { UILabel x = Label("Cup", go.transform); Serialized.Set(Serialized.Set(c, "obj", x.gameObject), "count", x); return x; }).ToArray();
        go.SetActive(true);
        Assert.Equal(new[] { "2", "-", "1" }, n.Select(x => x.gameObject.activeSelf ? x.text : "-"));
    }

    [Fact]
    public void TheBonusPrizeIsTheFirstWhoseLimitReachesTheScoreOrTheTopOne()
    {
        Level l = BuildLevel();
        UILabel x = Label("Prize");
        object[] p = Slots(Add<BonusPrizeName>(x.gameObject), "prizes");
        // Gives prize i the title "P"+i and the limit 1000·(i+1): P0 1000, P1 2000, P2 3000, and
        // so on.
        for (int i = 0; i < p.Length; i++) Serialized.Set(Serialized.Set(p[i], "title", "P" + i), "limit", 1000 * (i + 1));
        // 2500 first fits P2's 3000, 2000 fits P1 exactly, and 6000 exceeds every limit so the top
        // one, P4, is used.
        foreach ((int score, string title) in new[] { (2500, "P2"), (2000, "P1"), (6000, "P4") })
        {
            l.level.results.bonusScore = score;
            // Toggling the object makes the label pick the prize again for the new score.
            x.gameObject.SetActive(false);
            x.gameObject.SetActive(true);
            Assert.Equal(title, x.text);
        }
    }

    /// <summary>
    /// Adds the component to a fresh label, enables it, and returns the text written on enable.
    /// </summary>
    static string Text<T>() where T : Component
    {
        UILabel x = Label("L");
        x.gameObject.AddComponent<T>();
        x.gameObject.SetActive(true);
        return x.text;
    }

    [Fact]
    public void TheRoundPositionScoreShows()
    {
        BuildLevel().level.results.positionScore = 1250;
        // 1250 shows with a plus sign and separators as "+1,250 pts".
        Assert.Equal("+1,250 pts", Text<RoundPosText>());
    }

    [Fact]
    public void TheRoundTitleShowsTheFinishedRoundsOrTheBonusTitle()
    {
        Level l = BuildLevel();
        l.player.finishedRounds = 3;
        // The round number is padded to two digits: 3 becomes "03".
        Assert.Equal("ROUND 03 RESULTS", Text<RoundFinishedTitleUI>());
        l.level.isBonusStage = true;
        Assert.Equal("BONUS ROUND RESULTS", Text<RoundFinishedTitleUI>());
    }

    [Fact]
    public void TheNextRoundCounterTicksDownThenAsksForTheNextRound()
    {
        Level l = BuildLevel();
        l.level.ChangeLevelState(LevelState.RoundFinished);
        UILabel x = Label("Next");
        // With a delay of 1, the label is empty at 0.9 s and reads "08" by 2.1 s, with one
        // timeUpCounter tick.
        Add<RoundFinishedCounterUI>(x.gameObject, "delay", 1f);
        x.gameObject.SetActive(true);
        PlayerLoop.Run(0.9f);
        Assert.Equal("", x.text);
        PlayerLoop.Run(1.2f);
        Assert.Equal("08", x.text);
        Assert.Equal(1, Source(l.audio, "timeUpCounter").oneShots);
        PlayerLoop.Run(7.8f);
        // At 9.9 s the level is still RoundFinished. By 10.1 s the counter reads "00" and the
        // level has moved to Initialize.
        Assert.Equal(LevelState.RoundFinished, l.level.levelState);
        PlayerLoop.Run(0.2f);
        Assert.Equal(LevelState.Initialize, l.level.levelState);
        Assert.Equal("00", x.text);
    }

    static void Click<T>(Level l) where T : Component
    {
        // Builds a one-row results screen with the button on it, waits 1 s, starts the crowd
        // sound, and clicks. Both buttons must stop the crowd and keep the next-round counter
        // hidden.
        Screen s = Results(l, 100);
        GameObject b = Go("Button", s.go.transform);
        b.AddComponent<T>();
        s.go.SetActive(true);
        PlayerLoop.Run(1f);
        Source(l.audio, "crowd").Play();
        b.SendMessage("OnClick");
        Assert.False(Source(l.audio, "crowd").isPlaying || s.next.activeSelf);
    }

    [Fact]
    public void NextRoundStopsTheResultsAndStartsTheNextRoundAfterAnyAd()
    {
        Level l = BuildLevel();
        foreach (bool ad in new[] { false, true })
        {
            // Each pass resets the state to RoundFinished, so the Initialize check covers both the
            // ready-ad and the no-ad case.
            l.level.ChangeLevelState(LevelState.RoundFinished);
            AdManager.Instance.interstitialReady = ad;
            Click<RoundNextButton>(l);
            Assert.Equal(LevelState.Initialize, l.level.levelState);
        }
    }

    [Fact]
    public void GameOverStopsTheResultsAndTheCrowdAndEndsTheGame()
    {
        Level l = BuildLevel();
        Click<GameOverButton>(l);
        Assert.Equal(LevelState.GameOver, l.level.levelState);
    }

    [Fact]
    public void OnlyTheMainMissionTypesWindowShows()
    {
        // Only the window listed for the level's main mission type, TimeTrial, is activated.
        BuildLevel().level.mainMissionType = MissionType.TimeTrial;
        GameObject go = Go("W"), a = Go("A", go.transform), b = Go("B", go.transform);
        Add<MissionTypeWindow>(go, "windows", new AllWindows { resultWindows = new[] {
            new ResultWindow { missionType = MissionType.Distance, window = a }, new ResultWindow { missionType = MissionType.TimeTrial, window = b } } });
        go.SetActive(true);
        Assert.True(!a.activeSelf && b.activeSelf);
    }

    [Fact]
    public void OnlyTheExactGameModesWindowShows()
    {
        // Only the entry whose type matches the current mode, ChallengedMode, is shown. The Mode
        // entry stays off.
        BuildLevel().game.currentGameMode = typeof(ChallengedMode);
        GameObject go = Go("W"), a = Go("A", go.transform), b = Go("B", go.transform);
        Add<ModeTypeWindow>(go, "windows", new AllModeWindows { modeWindows = new[] {
            new ModeWindow { mode = new TypeReferences.ClassTypeReference(typeof(Mode)), window = a }, new ModeWindow { mode = new TypeReferences.ClassTypeReference(typeof(ChallengedMode)), window = b } } });
        go.SetActive(true);
        Assert.True(!a.activeSelf && b.activeSelf);
    }
}
