/*
 * Builds a level hierarchy under an inactive root, wiring each game component through Add's
 * name/value pairs and through reflection, then activates it and loads the current track's scene.
 * It then drives the level in phases, calling PlayerLoop.Run and printing label text after each
 * call: start lights until the state reaches Started, three one-second runs of racing, and a
 * raised lap event. Finally it sets RoundFinished, shows the results panel and prints its grid
 * rows, the total and the next-round label.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part as a level scene would. It builds the level's objects with the
/// game's classes, steps frames and prints what the labels show.
/// </summary>
static class Example
{
    static GameObject Child(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale instead of
        // recomputing them to hold its world placement.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// fields alternates member names and values, e.g. ("lapCount", 3) makes one Serialized.Set
    /// call. An odd count overruns fields[i + 1], and a non-string name makes the cast throw.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Serialized.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static UILabel Label(string name, GameObject parent) { return Add<UILabel>(Child(name, parent)); }

    static void Main()
    {
        GameObject scene = new GameObject("Level");
        // While the root is inactive, Awake and OnEnable of each component added below are held
        // back until the scene is activated, so they run after every field has been set.
        scene.SetActive(false);

        GameManager game = Add<GameManager>(Child("GameManager", scene));
        game.currentTrack = "Asphalt_1";
        // The entry is stored under the same string as currentTrack, so a lookup by the current
        // track finds it.
        game.tracksByName[game.currentTrack] = new TrackData { musicVolume = 0.6f, soundtrack = AudioClip.Create("asphalt", 44100, 2, 44100, true) };

        LevelManager level = Add<LevelManager>(Child("LevelManager", scene), "lapCount", 3);
        level.results.nodes.Add(new ResultNode { localizeKey = "distance", score = Custom.ToDistanceScore(1250), pts = 1250 });
        level.results.nodes.Add(new ResultNode { localizeKey = "overtakes", score = Custom.ToString(7), pts = 700 });
        // Sums the two rows' points: 1250 + 700 = 1950.
        level.results.totalPts = level.results.nodes.Sum(n => n.pts);

        TrackingCarInfo player = Add<TrackingCarInfo>(Child("PlayerCar", scene));
        // LevelManager.playerInfo reads the player through
        // CachedComponents.Instance.playerTrackingInfo, so this link must point at the player's
        // TrackingCarInfo.
        Add<CachedComponents>(Child("CachedComponents", scene), "playerTrackingInfo", player);

        GameObject audioObj = Child("AudioController", scene);
        AudioController audio = Add<AudioController>(audioObj);
        // Each private instance AudioSource field of AudioController gets its own child object
        // named after the field. That child holds a one-second mono clip (44100 samples at 44100
        // Hz) at volume 0.8. Source later reads these fields back by name.
        foreach (FieldInfo f in typeof(AudioController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AudioSource)))
        {
            AudioSource source = Add<AudioSource>(Child(f.Name, audioObj));
            source.clip = AudioClip.Create(f.Name, 44100, 1, 44100, false);
            source.volume = 0.8f;
            f.SetValue(audio, source);
        }

        GameObject hud = Child("HUD", scene);
        GameObject lightsObj = Child("StartLights", hud);
        // Range(1, 4) yields Light1 through Light4, in the order the status line prints them.
        GameObject[] lights = Enumerable.Range(1, 4).Select(i => Child("Light" + i, lightsObj)).ToArray();
        Add<CounterUI>(lightsObj, "lights", lights);
        UILabel timer = Label("Timer", hud);
        timer.gameObject.AddComponent<TimerTextUI>();
        UILabel laps = Label("Laps", hud);
        laps.gameObject.AddComponent<LapsTextUI>();

        GameObject resultsObj = Child("Results", scene);
        // The results panel stays hidden until the round is finished.
        resultsObj.SetActive(false);
        GameObject scroll = Child("ScrollView", resultsObj);
        scroll.AddComponent<UIScrollView>();
        UIGrid grid = Add<UIGrid>(Child("Grid", scroll), "cellHeight", 60f);
        UILabel total = Label("TotalPts", resultsObj);
        total.gameObject.AddComponent<CountToValue>();
        total.gameObject.AddComponent<ScaleTweener>();
        GameObject nextRound = Child("NextRoundCounter", resultsObj);
        nextRound.AddComponent<UILabel>();
        nextRound.AddComponent<RoundFinishedCounterUI>();

        GameObject row = Prefab.Create("ResultRow");
        GameObject node = Child("Node", row);
        UILabel title = Label("Title", node), score = Label("Score", node), rowPts = Label("Pts", node);
        // The pts entry is the CountToValue component itself, because AddComponent returns it.
        // That counter sits on the Pts label's object.
        Add<ResultNodeUI>(node, "title", title, "score", score, "pts", rowPts.gameObject.AddComponent<CountToValue>());

        Add<ResultListUI>(resultsObj, "resultNode", row, "scrollArea", Child("ScrollArea", resultsObj),
            "totalPts", total.gameObject, "roundWillStartCounter", nextRound);

        // Activation runs the deferred Awake and OnEnable calls for the whole hierarchy.
        scene.SetActive(true);
        SceneManager.LoadScene(game.currentTrack);
        Console.WriteLine("Scene {0} loaded, level soundtrack playing: {1}", game.currentTrack, Source(audio, "levelSoundtrack").isPlaying);

        Console.WriteLine("-- Start lights");
        // Stops once the level reaches Started, or after nine calls of half a second each,
        // whichever comes first.
        for (int step = 0; step < 9 && level.levelState != LevelState.Started; step++)
        {
            PlayerLoop.Run(0.5f);
            // Each light shows "(O)" when active and "( )" otherwise, e.g. "(O)(O)( )( )" with the
            // first two lit.
            string shown = string.Concat(lights.Select(l => l.activeSelf ? "(O)" : "( )"));
            Console.WriteLine("t={0:0.0}s lights {1}  state {2}  timer {3}", Time.time, shown, level.levelState, timer.text);
        }

        Console.WriteLine("-- Racing");
        for (int second = 1; second <= 3; second++)
        {
            PlayerLoop.Run(1f);
            Console.WriteLine("timer {0}  laps {1}", timer.text, laps.text);
        }

        Console.WriteLine("-- Lap");
        // Invoked directly without a null check, so a subscriber must exist by now. The arguments
        // are 1 and the level's lapCount of 3.
        Delegates.OnLapTriggered(1, level.lapCount);
        Console.WriteLine("laps {0}", laps.text);

        Console.WriteLine("-- Round finished");
        // The state differs from the current one here, so ChangeLevelState raises
        // OnLevelStateChanged.
        level.ChangeLevelState(LevelState.RoundFinished);
        resultsObj.SetActive(true);
        for (int step = 0; step < 6; step++)
        {
            PlayerLoop.Run(0.5f);
            // Each ResultNodeUI's labels are joined with " | ", and the rows are joined with "; ".
            string rows = string.Join("; ", grid.GetComponentsInChildren<ResultNodeUI>().Select(r =>
                string.Join(" | ", r.GetComponentsInChildren<UILabel>().Select(x => x.text))));
            Console.WriteLine("rows {0}: {1}  total {2}", grid.transform.childCount, rows, total.text);
        }
        Console.WriteLine("next round in {0}", nextRound.GetComponent<UILabel>().text);
    }

    static AudioSource Source(AudioController audio, string field)
    {
        // GetField returns null for an unknown name, so the field must exist or the GetValue call
        // throws.
        return (AudioSource)typeof(AudioController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(audio);
    }
}
