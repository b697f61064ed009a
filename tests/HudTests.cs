/*
 * Tests the HUD text and panel components: the new-round counter, start messages, the intro and
 * black-background fades, and the round, lap, timer and distance labels. Each test builds objects,
 * activates them, advances the simulated player loop, and checks label text, panel alpha, enabled
 * flags or the level state. Events in Delegates are invoked directly to drive the components. The
 * On and Timers helpers build labelled objects so that components that write or tween text have a
 * UILabel to use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
    /// <summary>
    /// Puts a UILabel next to the component, since the components here write or fade a label. The
    /// object is left inactive for the caller to enable.
    /// </summary>
    static T On<T>(string name, params object[] fields) where T : Component
    {
        GameObject go = Go(name);
        Add<UILabel>(go);
        return Add<T>(go, fields);
    }

    [Fact]
    public void TheNewRoundCounterShowsASecondAfterEnable()
    {
        GameObject box = Go("NewRound");
        GameObject counter = Go("Counter", box.transform);
        NewRoundContainter c = Add<NewRoundContainter>(box, "counter", counter);
        box.SetActive(true);
        // The counter appears between 0.9 s and 1.1 s after the box is enabled.
        PlayerLoop.Run(0.9f);
        Assert.False(counter.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.True(counter.activeSelf);

        box.SetActive(false);
        // Re-enabling hides the counter again. HideCounter at 0.5 s keeps it hidden past the
        // one-second mark.
        box.SetActive(true);
        Assert.False(counter.activeSelf);
        PlayerLoop.Run(0.5f);
        c.HideCounter();
        PlayerLoop.Run(1f);
        Assert.False(counter.activeSelf);
    }

    [Fact]
    public void StartMessagesShowAndHideAfterTheDelay()
    {
        // fadeIn tweens from 0 to 1. fadeOut keeps its default range.
        AlphaTweener fadeIn = On<AlphaTweener>("In", "from", 0f, "to", 1f), fadeOut = On<AlphaTweener>("Out");
        GameObject extra = Go("Extra");
        StartMessagesUI m = On<StartMessagesUI>("Messages", "activeObj", new[] { extra }, "hideDelay", 1f,
            "showFunc", new[] { new EventDelegate(fadeIn, "Tween") }, "hideFunc", new[] { new EventDelegate(fadeOut, "Tween") });
        foreach (Component c in new Component[] { m, fadeIn, fadeOut }) c.gameObject.SetActive(true);
        UILabel shown = fadeIn.GetComponent<UILabel>(), hidden = fadeOut.GetComponent<UILabel>();

        // Show activates the extra objects and runs the show delegates, which start the fade-in
        // from alpha 0.
        m.Show();
        Assert.True(extra.activeSelf);
        Assert.Equal(0f, shown.alpha);
        // Hide waits hideDelay (1 s). At 0.9 s the extra object is still active and the fade-out
        // label is still at 1. By 1.4 s the object is off and the label has reached 0.
        m.Hide();
        PlayerLoop.Run(0.9f);
        Assert.True(extra.activeSelf);
        Assert.Equal(1f, hidden.alpha);
        PlayerLoop.Run(0.5f);
        Assert.False(extra.activeSelf);
        Assert.Equal(0f, hidden.alpha);
    }

    static UIPanel Intro()
    {
        UIPanel panel = Add<UIPanel>(Go("Intro"));
        Add<Intro>(panel.gameObject).gameObject.SetActive(true);
        return panel;
    }

    [Fact]
    public void TheIntroHoldsThenFadesAndARefreshRestartsTheFade()
    {
        UIPanel panel = Intro();
        // After OnLevelSetted the panel holds full alpha through 1.4 s.
        panel.GetComponent<Intro>().OnLevelSetted();
        PlayerLoop.Run(1.4f);
        Assert.Equal(1f, panel.alpha);
        PlayerLoop.Run(0.6f);
        // Refresh at 2.0 s restores full alpha and restarts the hold. The alpha is still 1 at 0.45
        // s, reaches 0 by 0.95 s while the panel stays active, and the panel deactivates by 1.15
        // s.
        panel.GetComponent<Intro>().Refresh();
        Assert.Equal(1f, panel.alpha);
        PlayerLoop.Run(0.45f);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(1f, panel.alpha);
        PlayerLoop.Run(0.5f);
        Assert.Equal(0f, panel.alpha);
        Assert.True(panel.gameObject.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.False(panel.gameObject.activeSelf);
        // Re-enabling shows the intro at full alpha again.
        panel.gameObject.SetActive(true);
        Assert.Equal(1f, panel.alpha);
    }

    [Fact]
    public void TheBlackBackgroundFadesAndShowsOnlyOnReplayAgain()
    {
        UIPanel panel = Add<UIPanel>(Go("BlackBg"));
        Add<HideBlackBg>(panel.gameObject);
        // The alpha is set to 0 before enabling to show that enabling forces it to 1. It then
        // fades to 0 within 1.1 s.
        panel.alpha = 0f;
        panel.gameObject.SetActive(true);
        Assert.Equal(1f, panel.alpha);
        PlayerLoop.Run(1.1f);
        Assert.Equal(0f, panel.alpha);

        // After a Playback followed by PlaybackFinished, the panel stays at 0. The next Playback
        // sets it to 1, and it fades out again.
        Delegates.OnReplayStateChanged(ReplayState.Playback);
        Delegates.OnReplayStateChanged(ReplayState.PlaybackFinished);
        Assert.Equal(0f, panel.alpha);
        Delegates.OnReplayStateChanged(ReplayState.Playback);
        Assert.Equal(1f, panel.alpha);
        PlayerLoop.Run(1.1f);
        Assert.Equal(0f, panel.alpha);
    }

    [Fact]
    public void TheRoundTextGoesThroughItsTweenSetter()
    {
        Level l = BuildLevel();
        l.player.currentRound = 2;
        // With a TweenSetter on the same object, the label still reads "ROUND 2" as soon as it is
        // enabled.
        TweenSetter setter = On<TweenSetter>("Round");
        Add<RoundTextUI>(setter.gameObject);
        setter.gameObject.SetActive(true);
        Assert.Equal("ROUND 2", setter.GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheRoundTextOnALabelRefreshesOnEnable()
    {
        Level l = BuildLevel();
        l.player.currentRound = 1;
        UILabel label = Label("Round");
        Add<RoundTextUI>(label.gameObject);
        label.gameObject.SetActive(true);
        Assert.Equal("ROUND 1", label.text);
        // The round is changed while disabled, and re-enabling shows the new value, so the text is
        // refreshed on every enable.
        label.gameObject.SetActive(false);
        l.player.currentRound = 3;
        label.gameObject.SetActive(true);
        Assert.Equal("ROUND 3", label.text);
    }

    [Fact]
    public void TheLapsFollowTheLapEventsWhileShown()
    {
        Level l = BuildLevel();
        l.level.lapCount = 3;
        UILabel laps = On<LapsTextUI>("Laps").GetComponent<UILabel>();
        laps.gameObject.SetActive(true);
        // Enabling with lapCount 3 shows "0/3" before any lap event.
        Assert.Equal("0/3", laps.text);
        Delegates.OnLapTriggered(1, 3);
        Assert.Equal("1/3", laps.text);

        laps.gameObject.SetActive(false);
        // The null-conditional call allows for the event having no handlers while the label is
        // disabled. Either way the text stays "1/3".
        Delegates.OnLapTriggered?.Invoke(2, 3);
        Assert.Equal("1/3", laps.text);
        laps.gameObject.SetActive(true);
        Delegates.OnLapTriggered(3, 3);
        Assert.Equal("3/3", laps.text);
    }

    /// <summary>
    /// Builds a HUD with an elapsed TimerTextUI and a CountDownTimerUI, optionally with both
    /// disabled from the start.
    /// </summary>
    static UILabel[] Timers(bool enabled = true)
    {
        GameObject hud = Go("Hud");
        UILabel time = Label("Time", hud.transform), count = Label("Count", hud.transform);
        Add<TimerTextUI>(time.gameObject).enabled = enabled;
        Add<CountDownTimerUI>(count.gameObject).enabled = enabled;
        hud.SetActive(true);
        return new[] { time, count };
    }

    [Fact]
    public void TheTimersCountWhileTheRaceIsStarted()
    {
        Level l = BuildLevel();
        l.player.countDownTimer = 12.5f;
        UILabel[] t = Timers(), off = Timers(false);
        // Before the level is Started neither timer moves: "00'00.000" and "12.5".
        PlayerLoop.Run(1f);
        Assert.Equal("00'00.000", t[0].text);
        Assert.Equal("12.5", t[1].text);
        l.level.ChangeLevelState(LevelState.Started);
        // One second after Started, the timer reads "00'01.000" and the countdown 11.5.
        PlayerLoop.Run(1f);
        Assert.Equal("00'01.000", t[0].text);
        Assert.Equal("11.5", t[1].text);

        // Switched off in the scene and on later, they show the same.
        off[0].GetComponent<TimerTextUI>().enabled = off[1].GetComponent<CountDownTimerUI>().enabled = true;
        // A zero-length frame lets the newly enabled copies write their text without advancing
        // time.
        PlayerLoop.Frame(0f);
        Assert.Equal(t.Select(x => x.text), off.Select(x => x.text));

        l.player.countDownTimer = 0.2f;
        // A 0.2 s countdown run for 0.5 s stops at "0.0". Without a survival mission the level
        // stays Started.
        PlayerLoop.Run(0.5f);
        Assert.Equal("0.0", t[1].text);
        Assert.Equal(LevelState.Started, l.level.levelState);
    }

    [Fact]
    public void ASurvivalCountdownRunningOutTimesTheRaceOut()
    {
        // With a survival mission, the countdown reaching zero moves the level to Timeout.
        Level l = BuildLevel(new Mission { missionType = MissionType.Survival });
        l.player.countDownTimer = 0.5f;
        UILabel[] t = Timers();
        l.level.ChangeLevelState(LevelState.Started);
        PlayerLoop.Run(0.6f);
        Assert.Equal(LevelState.Timeout, l.level.levelState);
        Assert.Equal("0.0", t[1].text);
        string stopped = t[0].text;
        // Once timed out, the elapsed timer no longer advances.
        PlayerLoop.Run(1f);
        Assert.Equal(stopped, t[0].text);
    }

    [Fact]
    public void TheTimersSwitchOffWithoutTrackingInfo()
    {
        // No level is built, so there is no tracking info. Timers built both before and after an
        // empty CachedComponents is enabled disable themselves within 0.1 s.
        UILabel[] t = Timers();
        Add<CachedComponents>(Go("Cache")).gameObject.SetActive(true);
        UILabel[] u = Timers();
        PlayerLoop.Run(0.1f);
        foreach (UILabel[] x in new[] { t, u })
        {
            Assert.False(x[0].GetComponent<TimerTextUI>().enabled);
            Assert.False(x[1].GetComponent<CountDownTimerUI>().enabled);
        }
    }

    [Fact]
    public void TheDistanceFreezesOnceTheRoundIsFinished()
    {
        Level l = BuildLevel();
        l.player.distance = 650f;
        UILabel d = On<DistanceTextUI>("Distance").GetComponent<UILabel>();
        d.gameObject.SetActive(true);
        PlayerLoop.Frame(0.02f);
        // Below a kilometre the distance shows in metres ("650 m"); 1250 shows as "1.25 km".
        Assert.Equal("650 m", d.text);
        l.player.distance = 1250f;
        PlayerLoop.Frame(0.02f);
        Assert.Equal("1.25 km", d.text);
        l.level.ChangeLevelState(LevelState.RoundFinished);
        // After RoundFinished, resetting the distance to 0 leaves the frozen "1.25 km".
        l.player.distance = 0f;
        PlayerLoop.Frame(0.02f);
        Assert.Equal("1.25 km", d.text);
    }
}
