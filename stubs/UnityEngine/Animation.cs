// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): the animator with the animation
// events a controller asset would fire, and silent audio. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour, ITick
    {
        private class Running
        {
            public string parameter, method;
            public float length, left;
            public bool repeat;
        }

        private readonly List<(string parameter, string method, float length)> _events = new List<(string, string, float)>();
        private readonly List<string> _overrides = new List<string>();
        private Dictionary<string, float> _values;
        private List<Running> _running;

        public float speed { get; set; } = 1f;

        /// <summary>Host: the clip that the parameter starts calls the method by name when it ends.</summary>
        public void AddEvent(string parameter, string method, float length) => _events.Add((parameter, method, length));

        /// <summary>Host: while the parameter is on, its state takes over and the other clips hold where they are.</summary>
        public void AddOverride(string parameter) => _overrides.Add(parameter);

        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => _values != null && _values.TryGetValue(name, out var v) ? v : 0;
        public void SetFloat(string name, float value) => (_values ??= new Dictionary<string, float>())[name] = value;

        public void SetBool(string name, bool value)
        {
            var was = GetBool(name);
            SetFloat(name, value ? 1 : 0);
            if (!value) _running?.RemoveAll(r => r.parameter == name);
            else if (!was) Schedule(name, true);
        }

        public void SetTrigger(string name)
        {
            SetFloat(name, 1);
            Schedule(name, false);
        }

        private void Schedule(string parameter, bool repeat)
        {
            foreach (var e in _events.Where(e => e.parameter == parameter))
                (_running ??= new List<Running>()).Add(new Running { parameter = parameter, method = e.method, length = e.length, left = e.length, repeat = repeat });
        }

        void ITick.Tick(float deltaTime)
        {
            if (!enabled || speed == 0 || _running == null) return;
            var held = _overrides.Any(GetBool);
            foreach (var run in _running.ToList())
            {
                if (held && !_overrides.Contains(run.parameter)) continue;
                run.left -= deltaTime * speed;
                if (run.left > 1e-4f) continue;
                if (run.repeat) run.left += run.length;
                else
                {
                    _running.Remove(run);
                    // A trigger stays set here until its clip's event ends, and it stays set for
                    // good when no event was added; Unity clears a trigger as soon as a transition
                    // uses it.
                    SetFloat(run.parameter, 0);
                }
                Engine.SendAll(gameObject, run.method);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Nothing is audible.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true returned here; Unity's mixer returns false for a parameter
        /// that is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _values.TryGetValue(name, out value);
    }
}
