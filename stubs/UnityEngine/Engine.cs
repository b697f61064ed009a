// Stand-in for the Unity engine (UnityEngine): time, logging, attributes, the audio and render
// devices (they keep what they are told; nothing is heard or drawn), physics data, textures, scenes
// and the social platform hub. Plain: it lets the game's scripts run.
using System;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, unscaled;

        public static float time { get { return (float)t; } }
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // deltaTime is not capped by maximumDeltaTime here, unlike Unity, which clamps it to
            // that value.
            deltaTime = dt * timeScale;
            t += deltaTime;
            unscaled += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            t = unscaled = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "Program-persistent");
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the name is kept here, unlike Unity, whose clip holds the given length,
            // channels and frequency.
            return new AudioClip { name = name };
        }
    }

    /// <summary>An audio device: it keeps its settings and play state and counts one-shots.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_clip;
        [SerializeField] float m_volume = 1f;
        [SerializeField] bool m_mute, m_loop;
        bool playing, paused;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public bool mute { get { return m_mute; } set { m_mute = value; } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public bool isPlaying { get { return playing && !paused; } }
        public int oneShots { get; private set; }

        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = paused = false; }
        public void Pause() { paused = playing; }
        public void UnPause() { paused = false; }
        public void PlayOneShot(AudioClip clip) { oneShots++; }
    }

    public class Camera : Behaviour
    {
        [SerializeField] float m_farClipPlane = 1000f;
        [SerializeField] Color m_backgroundColor = new Color(0.19f, 0.3f, 0.47f);

        public float farClipPlane { get { return m_farClipPlane; } set { m_farClipPlane = value; } }
        public Color backgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }
    }

    /// <summary>A renderer: it keeps what it was last asked to clear to.</summary>
    public static class GL
    {
        public static Color lastClearColor { get; private set; }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor) lastClearColor = backgroundColor;
        }

        internal static void Reset()
        {
            lastClearColor = default(Color);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
    }

    /// <summary>A contact as the physics engine reports it.</summary>
    public class Collision
    {
        public Collision(GameObject gameObject, Vector3 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
    }

    public class WheelCollider : Component { }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { } // nothing is drawn: no pixels are kept
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        /// <summary>
        /// With no Active set, this throws, unlike Unity, which falls back to its default platform.
        /// </summary>
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        bool completed { get; }
    }

    public interface IAchievementDescription
    {
        string id { get; }
        string title { get; }
        string unachievedDescription { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loading raises the unload of the old scene and the load of the new one; scene content
    /// is not built here.</summary>
    public static class SceneManager
    {
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// The scene loads at once, inside the call, and both events fire before it returns, unlike
        /// Unity, where LoadScene completes in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Scene old = active;
            active = new Scene { name = sceneName };
            if (old.name != null && sceneUnloaded != null) sceneUnloaded(old);
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = default(Scene);
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
