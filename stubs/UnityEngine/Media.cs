// Stand-in for the Unity engine (UnityEngine.Video, .Playables, .Timeline) and a plain stand-in for
// the ad service (UnityEngine.Advertisements): no video is decoded, no timeline is evaluated and no
// ad is fetched. Not Unity's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Video
{
    /// <summary>Plays from the scene's start and reaches its loop point once its clip length has passed.</summary>
    public class VideoPlayer : Behaviour, ITick
    {
        public delegate void EventHandler(VideoPlayer source);

        private double _time;
        public double length { get; set; }
        public event EventHandler loopPointReached;

        void ITick.Tick(float deltaTime)
        {
            if (!enabled || _time >= length - 1e-4) return;
            _time += deltaTime;
            if (_time >= length - 1e-4) loopPointReached?.Invoke(this);
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableAsset : Object
    {
    }

    public struct PlayableBinding
    {
        public Object sourceObject { get; internal set; }
    }

    public class PlayableDirector : Behaviour
    {
        private readonly Dictionary<Object, Object> _bindings = new Dictionary<Object, Object>();
        public double duration { get; set; }
        public PlayableAsset playableAsset { get; set; }
        public PlayState state { get; private set; }
        public void Play() => state = PlayState.Playing;
        public void SetGenericBinding(Object key, Object value) => _bindings[key] = value;
        public Object GetGenericBinding(Object key) => _bindings.TryGetValue(key, out var value) ? value : null;
    }
}

namespace UnityEngine.Timeline
{
    public class TrackAsset : PlayableAsset
    {
    }

    public class TimelineAsset : PlayableAsset
    {
        public List<TrackAsset> tracks { get; } = new List<TrackAsset>();
        public IEnumerable<PlayableBinding> outputs => tracks.Select(t => new PlayableBinding { sourceObject = t });
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show(string placementId) => Debug.Log("Ad shown for placement '" + placementId + "'");
    }
}
