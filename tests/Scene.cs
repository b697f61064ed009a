using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine, the singletons and Delegates are static, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part: each test starts from a fresh scene and builds its objects as a scene
/// file would (inactive first, fields filled, then activated).
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        PlayerLoop.Reset();
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            FieldInfo f = t.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            if (f != null && !t.IsGenericTypeDefinition) f.SetValue(null, null);
        }
        foreach (FieldInfo f in typeof(Delegates).GetFields()) f.SetValue(null, null);
        AdManager.Reset();
        ChallengeServer.Reset();
        FMODUnity.RuntimeManager.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
    }

    /// <summary>A root object starts inactive; a child is created under its parent.</summary>
    protected static GameObject Go(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>Adds a component and fills its serialized fields: name, value, name, value...</summary>
    protected static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Serialized.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    protected static UILabel Label(string name, Transform parent = null)
    {
        return Add<UILabel>(Go(name, parent));
    }

    protected class Level
    {
        public GameManager game;
        public LevelManager level;
        public TrackingCarInfo player;
        public AudioController audio;
    }

    /// <summary>The level scene's managers: GameManager, LevelManager, the player's car in
    /// CachedComponents and the AudioController with a clip on each of its sources (base volume 0.8).</summary>
    protected static Level BuildLevel(params Mission[] missions)
    {
        GameObject root = Go("Level");
        Level l = new Level();
        l.game = Add<GameManager>(Go("GameManager", root.transform));
        l.level = Add<LevelManager>(Go("LevelManager", root.transform), "missions", missions);
        l.player = Add<TrackingCarInfo>(Go("Car", root.transform));
        Add<CachedComponents>(Go("Cache", root.transform), "playerTrackingInfo", l.player);
        GameObject audio = Go("Audio", root.transform);
        l.audio = Add<AudioController>(audio);
        foreach (FieldInfo f in typeof(AudioController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            if (f.FieldType != typeof(AudioSource)) continue;
            AudioSource s = Add<AudioSource>(Go(f.Name, audio.transform));
            s.clip = AudioClip.Create(f.Name, 44100, 1, 44100, false);
            s.volume = 0.8f;
            f.SetValue(l.audio, s);
        }
        root.SetActive(true);
        return l;
    }

    protected static AudioSource Source(AudioController audio, string field)
    {
        return (AudioSource)typeof(AudioController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(audio);
    }
}
