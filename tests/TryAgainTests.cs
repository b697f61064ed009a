/*
 * Covers what follows a Survival level that has timed out. TryAgainCounter waits, then counts a
 * label down to "00" and ends the game. TimeUpWindowUI shows the video or the purchase button
 * depending on AdManager, and either continue adds 15 s and restarts the race. The extra-time and
 * price labels read their values from the level. TryAgainButton reloads the track or opens the
 * purchase window. OnPauseUI fades its screen in and, after tap to play, fades it out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using S = LevelState;

public class TryAgainTests : SceneTest
{
    /// <summary>
    /// Shorthand for advancing the shared PlayerLoop by the given seconds.
    /// </summary>
    static void Run(float s) { PlayerLoop.Run(s); }

    /// <summary>
    /// A Survival mission is what makes the level show extra time: with it TryAgainExtraTime reads
    /// " + 15", with no missions it reads "".
    /// </summary>
    static readonly Mission Survival = new Mission { missionType = MissionType.Survival };

    // A Survival level whose countdown ran out: Timeout.
    static Level TimedOut()
    {
        Level l = BuildLevel(Survival);
        l.level.ChangeLevelState(S.Started);
        Run(0f);
        return l;
    }

    static UILabel Counter(Transform parent = null)
    {
        UILabel label = Label("Counter", parent);
        Add<TryAgainCounter>(label.gameObject);
        return label;
    }

    /// <summary>
    /// Built inactive with the serialized references filled in, then activated, so TimeUpWindowUI
    /// sees its buttons and counter when it is enabled.
    /// </summary>
    static TimeUpWindowUI Window(out GameObject video, out GameObject buy, out UILabel count)
    {
        GameObject w = Go("TimeUp");
        video = Go("Video", w.transform);
        buy = Go("Buy", w.transform);
        count = Counter(w.transform);
        var ui = Add<TimeUpWindowUI>(w, "watchVideoButton", video, "purchaseButton", buy,
            "counter", count.GetComponent<TryAgainCounter>());
        w.SetActive(true);
        return ui;
    }

    [Fact]
    public void PurchaseContinueGivesExtraTimeAndRestartsTheRace()
    {
        Level l = TimedOut();
        var ui = Window(out GameObject video, out GameObject buy, out UILabel count);
        // With no rewarded video available, only the purchase button is shown.
        Assert.Equal((false, true), (video.activeSelf, buy.activeSelf));
        Run(5.5f);
        ui.PurchaseContinue();
        // The purchase continue sets the player's countdown to 15 and puts the level back to
        // Started.
        Assert.Equal(15f, l.player.countDownTimer);
        Assert.Equal(S.Started, l.level.levelState);
        Run(1f);
        // A second after the purchase, 6.5 s in total, the label reads "08". The video test below
        // reads "07" at the same elapsed time with no continue.
        Assert.Equal("08", count.text);
    }

    [Fact]
    public void AVideoContinuesAndPurchaseModeRestartsTheCounter()
    {
        Level l = TimedOut();
        AdManager.Instance.willShowRewardedVideo = true;
        var ui = Window(out GameObject video, out GameObject buy, out UILabel count);
        // Setting willShowRewardedVideo before the window is enabled makes the video button show
        // instead of the purchase button.
        Assert.Equal((true, false), (video.activeSelf, buy.activeSelf));
        Run(6.5f);
        Assert.Equal("07", count.text);
        ui.ChangeToPurchaseMode();
        Assert.Equal((false, true), (video.activeSelf, buy.activeSelf));
        Run(4.5f);
        // ChangeToPurchaseMode swaps the buttons and restarts the counter: 4.5 s later it reads
        // "09", the same as 4.5 s after Restart in the test below.
        Assert.Equal("09", count.text);
        ui.WatchVideo();
        Assert.Equal(15f, l.player.countDownTimer);
        Assert.Equal(S.Started, l.level.levelState);
    }

    [Fact]
    public void TheCounterWaitsTicksDownAndEndsTheGame()
    {
        Level l = TimedOut();
        UILabel count = Counter();
        count.gameObject.SetActive(true);
        Run(3f);
        // The counter first holds at "10"; 3 s in, it has not started counting.
        Assert.Equal("10", count.text);
        Run(9.5f);
        Assert.Equal("01", count.text);
        // Counting from "10" down to "01" takes 9 steps, one tick sound each. The level is still
        // in Timeout until the label reaches "00", which sends it to GameOver.
        Assert.Equal(9, Source(l.audio, "timeUpCounter").oneShots);
        Assert.Equal(S.Timeout, l.level.levelState);
        Run(1f);
        Assert.Equal(S.GameOver, l.level.levelState);
        Assert.Equal("00", count.text);
    }

    [Fact]
    public void TheCounterHoldsRestartsAndSparesARestartedRace()
    {
        Level l = TimedOut();
        UILabel count = Counter();
        count.gameObject.SetActive(true);
        var c = count.GetComponent<TryAgainCounter>();
        Run(5f);
        // StopCounter holds the count: 20 s later the level is still in Timeout.
        c.StopCounter();
        Run(20f);
        Assert.Equal(S.Timeout, l.level.levelState);
        c.Restart();
        Run(4.5f);
        Assert.Equal("09", count.text);
        // With 100 s of countdown and the level restarted, 12 s of counter time must not end the
        // race.
        l.player.countDownTimer = 100f;
        l.level.ChangeLevelState(S.Started);
        Run(12f);
        Assert.Equal(S.Started, l.level.levelState);
        // With the missions emptied, the label is blank after the next frame.
        l.level.missions = new Mission[0];
        Run(0f);
        Assert.Equal("", count.text);
    }

    [Fact]
    public void ExtraTimeAndPriceShowTheLevelsValues()
    {
        Level l = BuildLevel(Survival);
        Serialized.Set(l.level, "tryAgainPrice", new PriceGroup { type = PriceType.Money, amount = 250 });
        GameObject w = Go("Window"), icon = Go("Icon", w.transform);
        UILabel extra = Label("Extra", w.transform), price = Label("Price", w.transform);
        Add<TryAgainExtraTime>(extra.gameObject);
        Add<TryAgainPriceUI>(w, "price", price, "moneyIcon", icon);
        icon.SetActive(false);
        w.SetActive(true);
        Assert.Equal((" + 15", "250", true), (extra.text, price.text, icon.activeSelf));
        // Deactivating and reactivating the window makes both labels and the icon read the changed
        // level values again.
        w.SetActive(false);
        l.level.missions = new Mission[0];
        Serialized.Set(l.level, "tryAgainPrice", new PriceGroup { type = PriceType.Gold, amount = 3 });
        w.SetActive(true);
        Assert.Equal(("", "3", false), (extra.text, price.text, icon.activeSelf));
    }

    static GameObject TryAgain(out GameObject purchase)
    {
        GameObject b = Go("TryAgain");
        purchase = Go("Purchase", b.transform);
        Add<TryAgainButton>(b, "purchaseWindow", purchase);
        b.SetActive(true);
        return b;
    }

    [Fact]
    public void TryAgainReloadsAPlainLevel()
    {
        Level l = BuildLevel();
        AudioClip song = AudioClip.Create("Song", 1, 1, 1, false);
        l.game.currentTrack = "Track1";
        // The tracksByName key matches currentTrack, so the reload loads the Track1 scene and uses
        // its soundtrack.
        l.game.tracksByName["Track1"] = new TrackData { soundtrack = song };
        string loading = null;
        Delegates.OnSomethingLoading = (show, key, sub, a, b, c) => loading = key;
        TryAgain(out GameObject purchase).SendMessage("OnClick");
        // The click raises OnSomethingLoading with the key "LOADING" straight away.
        Assert.Equal("LOADING", loading);
        AudioSource music = Source(l.audio, "levelSoundtrack");
        Run(0.5f);
        // The music is still off 0.5 s after the click. By 0.7 s the scene is active and the
        // soundtrack is playing.
        Assert.False(music.isPlaying);
        Run(0.2f);
        Assert.Equal("Track1", SceneManager.GetActiveScene().name);
        Assert.Same(song, music.clip);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void ALostChallengeOpensThePurchaseAWonOneReloads()
    {
        Level l = BuildLevel();
        l.game.currentTrack = "Track1";
        l.game.currentGameMode = typeof(ChallengedMode);
        // The player's score of 10 is below the challenger's 20, so the click opens the purchase
        // window and loads no scene.
        l.game.currentChallengedGame = new ChallengedGame { playerScore = 10, challengerScore = 20 };
        GameObject button = TryAgain(out GameObject purchase);
        button.SendMessage("OnClick");
        Assert.True(purchase.activeSelf);
        Run(1f);
        Assert.Null(SceneManager.GetActiveScene().name);
        // After raising the player's score to 30, the same click reloads Track1.
        l.game.currentChallengedGame.playerScore = 30;
        button.SendMessage("OnClick");
        Run(1f);
        Assert.Equal("Track1", SceneManager.GetActiveScene().name);
    }

    // The screen and its pause, tap-to-play and options panels.
    static OnPauseUI Pause(bool tree, out GameObject[] p)
    {
        GameObject screen = Go("Pause");
        Add<UIPanel>(screen);
        p = new[] { Go("Pause", screen.transform), Go("Tap", screen.transform), Go("Options", screen.transform) };
        if (tree) Add<MenuTree>(p[0]);
        var ui = Add<OnPauseUI>(screen, "pausePanel", p[0], "tapToPlayPanel", p[1], "optionsPanel", p[2]);
        screen.SetActive(true);
        return ui;
    }

    [Fact]
    public void ThePauseScreenFadesInAndTapToPlaySwitchesItOff()
    {
        OnPauseUI ui = Pause(true, out GameObject[] p);
        UIPanel panel = ui.GetComponent<UIPanel>();
        // Enabling the screen turns on only the pause panel.
        Assert.Equal((true, false, false), (p[0].activeSelf, p[1].activeSelf, p[2].activeSelf));
        Run(0.25f);
        // The alpha is about half after 0.25 s and full after 0.55 s.
        Assert.InRange(panel.alpha, 0.4f, 0.6f);
        Run(0.3f);
        Assert.Equal(1f, panel.alpha);
        // The options panel is turned on here to show that the switch-off clears every panel, not
        // just the pause panel.
        p[2].SetActive(true);
        ui.TapToPlayClicked();
        Run(0.2f);
        // The screen is still on 0.2 s after tap to play and off at 0.35 s, with every panel off
        // and the alpha at 0.
        Assert.True(ui.gameObject.activeSelf);
        Run(0.15f);
        Assert.False(ui.gameObject.activeSelf);
        Assert.Equal((false, false, false), (p[0].activeSelf, p[1].activeSelf, p[2].activeSelf));
        Assert.Equal(0f, panel.alpha);
    }

    [Fact]
    public void ReopeningThePauseScreenWithinTheFadeKeepsItOn()
    {
        OnPauseUI ui = Pause(false, out GameObject[] p);
        Run(0.6f);
        ui.TapToPlayClicked();
        Run(0.1f);
        // Disabling and re-enabling the screen 0.1 s into the fade-out leaves it on, with the
        // pause panel shown and full alpha a second later.
        ui.gameObject.SetActive(false);
        ui.gameObject.SetActive(true);
        Run(1f);
        Assert.True(ui.gameObject.activeSelf && p[0].activeSelf);
        Assert.Equal(1f, ui.GetComponent<UIPanel>().alpha);
    }
}
