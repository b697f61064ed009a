/*
 * Checks the start lights with a running LevelManager. The lights come on one by one, each step
 * plays a one-shot on the AudioController's timeUpCounter source, and the race switches from
 * Initialize to Started. The counter object then switches itself off. Re-enabling it runs the
 * whole sequence again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartLightsTest : SceneTest
{
    [Fact]
    public void TheStartLightsTakeTheRaceToStarted()
    {
        Level l = BuildLevel();
        GameObject counter = Go("Counter");
        // Lights are children of the still-inactive counter, so they start inactive and CounterUI
        // receives them before it is enabled.
        GameObject[] lights = Enumerable.Range(0, 4).Select(i => Go("Light" + i, counter.transform)).ToArray();
        Add<CounterUI>(counter, "lights", lights);
        counter.SetActive(true);

        // 1.9 s shows nothing lit yet; after 2.1 s in total the first light is on.
        PlayerLoop.Run(1.9f);
        Assert.All(lights, light => Assert.False(light.activeSelf));
        PlayerLoop.Run(0.2f);
        Assert.True(lights[0].activeSelf);
        PlayerLoop.Run(1.2f);
        Assert.True(lights[2].activeSelf);
        // At 3.3 s the third light is lit but the race has not started; by 3.9 s it has.
        Assert.Equal(LevelState.Initialize, l.level.levelState);
        PlayerLoop.Run(0.6f);
        Assert.Equal(LevelState.Started, l.level.levelState);
        PlayerLoop.Run(0.6f);
        Assert.False(counter.activeSelf);
    }

    [Fact]
    public void EachStepTicksAndEachEnableStartsTheRaceOnce()
    {
        Level l = BuildLevel();
        int started = 0;
        Delegates.OnLevelStateChanged += s => started += s == LevelState.Started ? 1 : 0;
        GameObject counter = Go("Counter");
        GameObject[] lights = Enumerable.Range(0, 3).Select(i => Go("Light" + i, counter.transform)).ToArray();
        Add<CounterUI>(counter, "lights", lights);
        AudioSource tick = Source(l.audio, "timeUpCounter");

        counter.SetActive(true);
        PlayerLoop.Run(2.1f);
        // One tick per lit light: 1 at 2.1 s, 3 at 3.3 s.
        Assert.Equal(1, tick.oneShots);
        PlayerLoop.Run(1.2f);
        Assert.Equal(3, tick.oneShots);
        PlayerLoop.Run(0.6f);
        Assert.Equal(1, started);
        PlayerLoop.Run(1f);
        Assert.False(counter.activeSelf);

        // The level must be put back to Initialize before the second enable, otherwise there is no
        // transition to Started to count.
        l.level.ChangeLevelState(LevelState.Initialize);
        counter.SetActive(true);
        PlayerLoop.Run(5f);
        // The second enable adds three more ticks (6 in total) and exactly one more start.
        Assert.Equal(6, tick.oneShots);
        Assert.Equal(2, started);
        Assert.Equal(LevelState.Started, l.level.levelState);
    }
}
