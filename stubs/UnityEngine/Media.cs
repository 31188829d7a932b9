// Stand-in for the Unity engine (UnityEngine): renderers, sound, particles, animators and UI keep their
// state and change nothing else; sounds are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        double startsAt, endsAt = double.NegativeInfinity;

        public bool isPlaying => Host.time < endsAt;

        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay) => Begin(clip, delay);
        public void Stop() => endsAt = double.NegativeInfinity;

        void Begin(AudioClip c, float delay)
        {
            if (c == null) return;
            startsAt = Host.time + delay;
            endsAt = loop ? double.PositiveInfinity : startsAt + c.length;
            Console.WriteLine("sound: " + c.name + (delay > 0 ? " (in " + delay + " s)" : ""));
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent e) => events = events.Append(e).ToArray();
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; }
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }
    }

    public class Animation : Behaviour { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state == name;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // A state per clip of its controller, "Idle" at first. A bool set true plays the clip of that
    // name for as long as it stays true; a trigger plays its clip once. Events on the clip are sent
    // to the object as the clip passes them.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "Idle";
        float normalizedTime;
        bool once;

        AnimationClip Clip(string name) => runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == name);

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        /// <summary>
        /// Any name is stored silently, whereas Unity warns when the controller has no parameter of
        /// that name.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) Enter(name, false);
            else if (state == name) Enter("Idle", false);
        }
        public void SetTrigger(string name) => Enter(name, true);

        void Enter(string name, bool trigger)
        {
            if ((Clip(name) == null && name != "Idle") || (state == name && !trigger)) return;
            state = name;
            normalizedTime = 0;
            once = trigger;
        }

        /// <summary>
        /// The layer argument is ignored because there is only one state here. Unity reports the
        /// state of the layer given.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, normalizedTime = normalizedTime };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
            => Clip(state) is AnimationClip c ? new[] { new AnimatorClipInfo { clip = c } } : new AnimatorClipInfo[0];

        internal void Advance(float dt)
        {
            var clip = Clip(state);
            if (clip == null || clip.length <= 0) return;
            float before = normalizedTime;
            normalizedTime += dt * speed / clip.length;
            foreach (var e in clip.events)
                for (int k = (int)Math.Floor(before); k <= (int)Math.Floor(normalizedTime); k++)
                    if (before < k + e.time / clip.length && k + e.time / clip.length <= normalizedTime)
                        gameObject.SendMessage(e.functionName);
            if (once && normalizedTime >= 1) Enter("Idle", false);
        }

        internal override void OnCopy()
        {
            bools = new Dictionary<string, bool>(bools);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in listeners.ToList()) l();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();
        public bool interactable { get; set; } = true;
        internal override void OnCopy() => onClick = new ButtonClickedEvent();
    }
}
