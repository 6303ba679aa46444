// Stand-in for the Unity engine's rendering, camera, animation and audio components (no Unity code, nothing drawn or heard).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// This stub is true whenever the renderer is enabled and its object is live, whereas Unity
        /// requires some camera to actually see the renderer.
        /// </summary>
        public bool isVisible => enabled && gameObject.live;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) => this.name = name;
    }

    public sealed class Camera : Behaviour
    {
        public int cullingMask = -1;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    // No clips: the host gives each state's animation events, sent to the object when the state has played that long.
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, List<(float time, string method)>> events = new Dictionary<string, List<(float, string)>>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        float playedAt;
        int next, plays;

        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
            playedAt = Time.time;
            next = 0;
            plays++;
        }

        /// <summary>
        /// Parameters are only stored in this stub and never move the state, whereas in Unity
        /// transitions read them.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;

        public void AddEvent(string stateName, string method, float time = 0)
        {
            if (!events.TryGetValue(stateName, out var list))
            {
                events[stateName] = list = new List<(float, string)>();
            }
            list.Add((time, method));
            list.Sort((p, q) => p.time.CompareTo(q.time));
        }

        internal void Tick()
        {
            int play = plays;
            while (play == plays && state != null && events.TryGetValue(state, out var list) && next < list.Count
                && Time.time - playedAt + Host.Eps >= list[next].time)
            {
                gameObject.SendMessage(list[next++].method);
            }
        }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) => this.name = name;
    }

    // Playing adds the clip's name to Host.Sounds.
    public sealed class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                Host.Sounds.Add(clip.name);
            }
        }
    }
}
