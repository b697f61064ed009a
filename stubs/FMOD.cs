// Stand-in for the FMOD Studio audio engine and its Unity integration (1.x-era API): events keep their state and parameters; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_EVENT_NOTFOUND }

    public struct ATTRIBUTES_3D
    {
        public Vector3 position, velocity, forward;
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    public enum EVENT_PROPERTY { MINIMUM_DISTANCE, MAXIMUM_DISTANCE }

    public class ParameterInstance
    {
        private float value;

        public RESULT getValue(out float value) { value = this.value; return RESULT.OK; }
        public RESULT setValue(float value) { this.value = value; return RESULT.OK; }
    }

    public class EventInstance
    {
        public readonly string path;
        public bool playing, paused, released;
        public float volume = 1f;
        public ATTRIBUTES_3D attributes;
        public readonly Dictionary<EVENT_PROPERTY, float> properties = new Dictionary<EVENT_PROPERTY, float>();
        public readonly Dictionary<string, ParameterInstance> parameters = new Dictionary<string, ParameterInstance>();

        public EventInstance(string path, IEnumerable<string> parameterNames)
        {
            this.path = path;
            foreach (string n in parameterNames) parameters[n] = new ParameterInstance();
        }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            return parameters.TryGetValue(name, out instance) ? RESULT.OK : RESULT.ERR_EVENT_NOTFOUND;
        }

        public RESULT start() { playing = true; return RESULT.OK; }
        /// <summary>
        /// The mode is ignored and playing ends at once; in FMOD, ALLOWFADEOUT lets the event fade
        /// out through its envelope first.
        /// </summary>
        public RESULT stop(STOP_MODE mode) { playing = false; return RESULT.OK; }
        /// <summary>
        /// Only sets a flag, and later calls on the instance still succeed; FMOD destroys a
        /// released instance once it has stopped, and its handle stops working after that.
        /// </summary>
        public RESULT release() { released = true; return RESULT.OK; }
        public RESULT getPaused(out bool paused) { paused = this.paused; return RESULT.OK; }
        public RESULT setPaused(bool paused) { this.paused = paused; return RESULT.OK; }
        public RESULT setVolume(float volume) { this.volume = volume; return RESULT.OK; }
        public RESULT set3DAttributes(ATTRIBUTES_3D attributes) { this.attributes = attributes; return RESULT.OK; }
        public RESULT setProperty(EVENT_PROPERTY index, float value) { properties[index] = value; return RESULT.OK; }
    }
}

namespace FMODUnity
{
    using FMOD.Studio;

    public static class RuntimeManager
    {
        private static readonly Dictionary<string, string[]> events = new Dictionary<string, string[]>();
        public static readonly List<EventInstance> Instances = new List<EventInstance>();
        public static Transform Listener { get; private set; }

        // The host registers the events a bank would hold, by path, with their parameter names.
        public static void AddEvent(string path, params string[] parameters) { events[path] = parameters; }

        public static EventInstance CreateInstance(string path)
        {
            // An unknown path still gives an instance, with no parameters; FMOD's Unity
            // integration throws EventNotFoundException instead.
            events.TryGetValue(path ?? "", out string[] names);
            EventInstance e = new EventInstance(path, names ?? new string[0]);
            Instances.Add(e);
            return e;
        }

        public static void SetListenerLocation(Transform transform) { Listener = transform; }

        public static void Reset()
        {
            events.Clear();
            Instances.Clear();
            Listener = null;
        }
    }

    public static class RuntimeUtils
    {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(Transform transform, Rigidbody rigidbody = null)
        {
            FMOD.ATTRIBUTES_3D a = new FMOD.ATTRIBUTES_3D();
            a.position = transform.position;
            a.forward = transform.forward;
            a.velocity = rigidbody != null ? rigidbody.velocity : Vector3.zero;
            return a;
        }
    }
}
