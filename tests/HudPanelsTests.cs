/*
 * Exercises the in-race HUD panels against one level built in the constructor, which has a
 * distance mission and a survival mission. Each test builds GameObjects and labels, attaches a
 * component, advances the simulated player loop with Frame or Run, and then checks label text,
 * widget alpha or active state. The components read the shared level `l`, and tests set its
 * player, game and level fields directly to drive them. Drift and Missions are builders that fill
 * fields or return objects for their tests. Prize raises driftCompleted for a single frame, so
 * each call counts as one finished drift.
 */
using UnityEngine;
using Xunit;

public class HudPanelsTests : SceneTest
{
    /// <summary>
    /// xUnit creates a new instance for each fact, so every test gets a freshly built level that it
    /// can change freely.
    /// </summary>
    Level l;

    public HudPanelsTests()
    {
        // The targets are 1000 for distance and 60 for survival. The player missions in
        // MissionsListWhatIsLeft use the same values.
        l = BuildLevel(new Mission { missionType = MissionType.Distance, visualTargetScore = 1000 },
            new Mission { missionType = MissionType.Survival, visualTargetScore = 60 });
    }

    /// <summary>
    /// Adds the component with its name/value field pairs and only then activates the object, so
    /// enabling happens after the fields are given. Plain Add leaves activation to the caller,
    /// which matters when several parts must be wired first.
    /// </summary>
    static T Ui<T>(GameObject go, params object[] f) where T : Component { T c = Add<T>(go, f); go.SetActive(true); return c; }

    [Fact]
    public void PositionShowsRankAndTotal()
    {
        UILabel rank = Label("Rank"), plain = Label("Pos"), total = Label("Total");
        // With the "unit" flag set, this label gets an ordinal suffix ("2nd"), while the plain
        // label shows only the number ("2").
        Add<PosTextUI>(rank.gameObject, "unit", true);
        Add<PosTextUI>(plain.gameObject);
        Add<TotalPosTextUI>(total.gameObject);
        // An AI count of 5 gives a total of "/6", one more than the count.
        AIManager ai = Ui<AIManager>(Go("AI"), "toplamAISayisi", 5);
        rank.gameObject.SetActive(true); plain.gameObject.SetActive(true); total.gameObject.SetActive(true);
        PlayerLoop.Frame(0.02f);
        // No position has been set yet, so both position labels stay empty.
        Assert.Equal(("", "", "/6"), (rank.text, plain.text, total.text));
        // A negative AI count makes the total read "-" instead of a number.
        l.player.position = 2; ai.toplamAISayisi = -1;
        PlayerLoop.Frame(0.02f);
        Assert.Equal(("2nd", "2", "-"), (rank.text, plain.text, total.text));
    }

    [Fact]
    public void OvertakesPopPointsAndCombo()
    {
        UILabel count = Label("Overtakes");
        Ui<OvertakesTextUI>(count.gameObject);
        GameObject w = Go("Window");
        UILabel pts = Label("Pts", w.transform), combo = Label("Combo", w.transform);
        UIWidget widget = Add<UIWidget>(w);
        OvertakedWindow win = Add<OvertakedWindow>(w, "ptsLabel", pts, "comboLabel", combo);
        w.SetActive(true);
        // The overtake score is shown with thousands separators: 1500 becomes "1,500".
        l.player.overtakeScore = 1500;
        // FadeIn(3, 250) writes the 250 points at once, but the combo still reads "0x" after one
        // frame.
        win.FadeIn(3, 250);
        PlayerLoop.Frame(0.02f);
        Assert.Equal(("1,500", "250", "0x"), (count.text, pts.text, combo.text));
        // The first FadeOut only shows the combo as "3x". The window stays fully opaque and active
        // until WillFinished lets the alpha drop, to about 0.5 after 1.6 s.
        win.FadeOut();
        PlayerLoop.Run(0.4f);
        Assert.Equal(("3x", 1f), (combo.text, widget.alpha));
        Assert.True(w.activeSelf);
        win.WillFinished();
        PlayerLoop.Run(1.6f);
        Assert.Equal(0.5f, widget.alpha, 2);
        // After WillFinished, a FadeOut deactivates the window within 0.3 s.
        win.FadeOut();
        PlayerLoop.Run(0.3f);
        Assert.False(w.activeSelf);
        w.SetActive(true);
        // A FadeIn with zero points hides the window immediately, even right after reactivation.
        win.FadeIn(2, 0);
        Assert.False(w.activeSelf);
    }

    /// <summary>
    /// Filled by Drift so the drift test can inspect the panel's parts after setup.
    /// </summary>
    UILabel cur, cur2, title;
    UISprite fill, bg;
    UIWidget panel;

    UILabel Drift()
    {
        // Limits in ascending order: perfect 1000, excellent 2000, outstanding 3000. The hits
        // value is compared against them to pick the title.
        l.game.outstandingLimit = 3000; l.game.excelentLimit = 2000; l.game.perfectLimit = 1000;
        GameObject p = Go("Drift");
        UILabel hits = Label("Hits", p.transform);
        Add<DriftTextUI>(hits.gameObject);
        cur = Label("Cur", p.transform); cur2 = Label("Cur2", p.transform); title = Label("Title", p.transform);
        fill = Add<UISprite>(Go("Fill", p.transform)); bg = Add<UISprite>(Go("Bg", p.transform));
        panel = Add<UIWidget>(p);
        Add<DriftPanelUI>(p, "currentDriftPoints", cur, "currentDriftPoints2", cur2, "totalDriftPoints", Label("Total", p.transform),
            "driftCounterFill", fill, "driftTitle", title, "bg", bg);
        p.SetActive(true);
        return hits;
    }

    /// <summary>
    /// Sets hits and lets one frame run, then raises driftCompleted for exactly one frame and
    /// lowers it again, so repeated calls count as separate drifts. Returns hits unchanged.
    /// </summary>
    float Prize(float hits)
    {
        l.player.hits = hits;
        PlayerLoop.Frame(0.02f);
        l.level.driftCompleted = true;
        PlayerLoop.Frame(0.02f);
        l.level.driftCompleted = false;
        return hits;
    }

    [Fact]
    public void ACompletedDriftEarnsThePrizeOfItsLimitAndACrashHidesThePanel()
    {
        UILabel hits = Drift();
        l.player.driftPoint = 1234.4f;
        // 999 is below the perfect limit of 1000, so the title stays "DRIFT" and the prize sound
        // does not start.
        Prize(999);
        Assert.Equal("DRIFT", title.text);
        Assert.False(Source(l.audio, "prize").isPlaying);
        // Exactly 1000 already earns PERFECT, so each limit counts as reached when equal.
        Prize(1000);
        Assert.Equal("PERFECT!", title.text);
        Prize(3000);
        Assert.Equal("OUTSTANDING!", title.text);
        l.level.driftWillCompleted = true;
        // 2500 lies between 2000 and 3000 and earns EXCELLENT. The hits label shows driftPoint
        // 1234.4 as "1,234".
        Prize(2500);
        Assert.Equal(("1,234", "EXCELLENT!"), (hits.text, title.text));
        Assert.True(Source(l.audio, "prize").isPlaying);
        // Four Prize calls give four driftEarned one-shots, so the sub-limit 999 drift played it
        // too.
        Assert.Equal(4, Source(l.audio, "driftEarned").oneShots);
        PlayerLoop.Run(0.5f);
        Assert.Equal(0.57f, fill.fillAmount, 2);
        l.level.driftWillCompleted = false;
        // A failed drift writes "CRASH!" into both current labels and fills the counter. The panel
        // stays visible while hits is nonzero; after hits is cleared it fades below 0.05 within 3
        // s.
        l.level.driftFailed = true;
        PlayerLoop.Frame(0.02f);
        Assert.Equal(("CRASH!", "CRASH!", 1f), (cur.text, cur2.text, fill.fillAmount));
        Assert.True(panel.alpha > 0.5f);
        l.player.hits = 0;
        PlayerLoop.Run(3f);
        Assert.True(panel.alpha < 0.05f);
    }

    [Fact]
    public void BonusHudAndScorePop()
    {
        GameObject h = Go("Bonus");
        UIWidget w = Add<UIWidget>(h);
        // With a delay of 2, the 0→1 alpha tween is still at 0 at 1.9 s after Started and at 1 by
        // 2.4 s.
        Add<AlphaTweener>(h, "from", 0f, "to", 1f);
        Add<BonusHUD>(h, "delay", 2f);
        UILabel score = Label("Score");
        Add<AudioSource>(score.gameObject).clip = AudioClip.Create("ui", 1, 1, 1, false);
        Add<PlayUISound>(score.gameObject);
        BonusScoreTextUI bonus = Ui<BonusScoreTextUI>(score.gameObject);
        h.SetActive(true);
        l.level.ChangeLevelState(LevelState.Started);
        PlayerLoop.Run(1.9f);
        Assert.Equal(0f, w.alpha);
        PlayerLoop.Run(0.5f);
        Assert.Equal(1f, w.alpha);
        // Unpausing leaves the already shown HUD at full alpha.
        Delegates.OnGamePaused(false);
        PlayerLoop.Run(0.4f);
        Assert.Equal(1f, w.alpha);
        // BonusPlus plays the label's sound at once, but the text counts up from "0" and reaches
        // "50" within 0.2 s.
        bonus.BonusPlus(50);
        Assert.True(score.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("0", score.text);
        PlayerLoop.Run(0.2f);
        Assert.Equal("50", score.text);
    }

    [Fact]
    public void SpeedMeterFollowsTheCamera()
    {
        GameObject m = Go("Meters"), fix = Go("Fixed", m.transform), follow = Go("Follow", m.transform);
        Add<ChooseSpeedMeter>(m, "fixedSpeedMeter", fix, "followingSpeedMeter", follow);
        m.SetActive(true);
        // On enable the following meter is shown. OnCameraChanged(false) switches to the fixed
        // meter.
        Assert.Equal((false, true), (fix.activeSelf, follow.activeSelf));
        Delegates.OnCameraChanged(false);
        Assert.Equal((true, false), (fix.activeSelf, follow.activeSelf));
    }

    [Fact]
    public void ExtendedTimeShowsAndSwitchesOff()
    {
        GameObject g = Go("Extended");
        UILabel t = Label("Time", g.transform);
        UIWidget w = Add<UIWidget>(g);
        // No label is given to the window, yet the child Time label receives the text. The window
        // reaches full alpha by 0.3 s, is still active at 1.7 s and is off by 1.9 s.
        ExtendedTimeWindow win = Ui<ExtendedTimeWindow>(g);
        win.FadeIn(2.5f);
        Assert.Equal("2.5", t.text);
        PlayerLoop.Run(0.3f);
        Assert.Equal(1f, w.alpha);
        PlayerLoop.Run(1.4f);
        Assert.True(g.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.False(g.activeSelf);
    }

    GameObject Missions()
    {
        // A row prefab with a text label and an icon sprite. The test expects one row per player
        // mission under the Missions grid.
        GameObject row = Prefab.Create("Row");
        Label("Text", row.transform);
        Add<UISprite>(Go("Icon", row.transform));
        // "open" marks an unfinished mission and "done" one whose score has reached its target.
        Add<MissionNode>(row, "normalSprite", "open", "completedSprite", "done");
        GameObject panel = Go("Panel"), g = Go("Missions", Add<UIGrid>(panel).transform);
        Add<UIGrid>(g);
        Add<MissionsUI>(g, "missionRowPrefab", row);
        panel.SetActive(true);
        return g;
    }

    [Fact]
    public void MissionsListWhatIsLeft()
    {
        l.game.hasTargetScore = true;
        l.player.playerMissions = new[] {
            new PlayerMission { missionType = MissionType.Distance, targetScore = 1000, playerScore = 650 },
            new PlayerMission { missionType = MissionType.Survival, targetScore = 60, playerScore = 60 } };
        Transform g = Missions().transform;
        l.level.ChangeLevelState(LevelState.Started);
        PlayerLoop.Frame(0.02f);
        (string, string) Row(int i) => (g.GetChild(i).GetComponentInChildren<UILabel>().text, g.GetChild(i).GetComponentInChildren<UISprite>().spriteName);
        Assert.Equal(2, g.childCount);
        // The unfinished distance row shows what is left (1000 − 650 = 350 m). The finished
        // survival row shows its full 60 s target.
        Assert.Equal(("Drive 350 m", "open"), Row(0));
        Assert.Equal(("Survive for 60 s", "done"), Row(1));
        // Once finished, the distance row shows its full 1000 m target as "1.00 km" with the done
        // sprite.
        l.player.playerMissions[0].playerScore = 1000;
        PlayerLoop.Frame(0.02f);
        Assert.Equal(("Drive 1.00 km", "done"), Row(0));
    }

    [Fact]
    public void NoMissionRowsWithoutTargetOrPlayer()
    {
        // hasTargetScore is still false, so no rows are built.
        l.player.playerMissions = new[] { new PlayerMission { missionType = MissionType.Distance } };
        Assert.Equal(0, Missions().transform.childCount);
        l.game.hasTargetScore = true;
        // With a target score but no tracking info, there are still no rows.
        CachedComponents.Instance.playerTrackingInfo = null;
        Assert.Equal(0, Missions().transform.childCount);
    }

    [Fact]
    public void BestScoreShowsTheSavedBest()
    {
        l.game.currentTrack = "Canyon";
        // Saves 65432 under the key for track Canyon and TimeTrial. The label shows it as
        // minutes'seconds.milliseconds: 65432 ms is 1 min 5.432 s, giving "01'05.432".
        ES2.Save(65432L, "HiScore_Canyon_TimeTrial");
        UILabel best = Label("Best"), none = Label("None"), dist = Label("Dist");
        Add<BestScoreTextUI>(best.gameObject, "scoreType", ScoreType.TimeTrial);
        Add<BestScoreTextUI>(dist.gameObject, "scoreType", ScoreType.Distance);
        best.gameObject.SetActive(true); dist.gameObject.SetActive(true);
        PlayerLoop.Frame(0.02f);
        l.game.currentTrack = "Dunes";
        // Enabled after switching to Dunes, which has nothing saved, so this label shows zero
        // time. The Distance label on Canyon shows "0".
        Ui<BestScoreTextUI>(none.gameObject, "scoreType", ScoreType.TimeTrial);
        PlayerLoop.Frame(0.02f);
        Assert.Equal(("01'05.432", "00'00.000", "0"), (best.text, none.text, dist.text));
    }

    [Fact]
    public void CacheAndClearCamera()
    {
        GameObject c = Go("Camera"), pose = Go("Pose"), shown = Go("Far");
        pose.transform.localPosition = new Vector3(0, 50, -10);
        Camera cam = Add<Camera>(c, "m_backgroundColor", new Color(1, 0, 0));
        Add<ClearCamera>(c);
        Add<CacheLevelComponents>(c, "cachePosition", pose.transform, "cacheObjects", new[] { shown });
        // Enabling moves the camera to the cache pose (y 50), activates the cached objects and
        // sets the far clip plane to 10000.
        c.SetActive(true);
        Assert.Equal((true, 10000f, 50f), (shown.activeSelf, cam.farClipPlane, c.transform.localPosition.y));
        PlayerLoop.Frame(0.02f);
        // ClearCamera clears with the camera's red background color.
        Assert.Equal(new Color(1, 0, 0), GL.lastClearColor);
        PlayerLoop.Run(1f);
        // After 1 s the cached objects are hidden again, the far plane is 550 and the camera is
        // back at the origin.
        Assert.Equal((false, 550f, Vector3.zero), (shown.activeSelf, cam.farClipPlane, c.transform.localPosition));
    }
}
