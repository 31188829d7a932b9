// Working replacement of DOTween (DG.Tweening) for this project, written from the game's calls; not the real library.
// Tweens run frame by frame on the engine's game time (Time.deltaTime), driven by a hidden "[DOTween]" object.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InCirc, InBack, OutBack, InOutQuint }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { LocalAxisAdd }

    /// <summary>One running tween. Made by the DO... extension methods; configured by chaining.</summary>
    public class Tween
    {
        const float Eps = 1e-4f;

        internal readonly UnityEngine.Object target;
        readonly float duration;
        readonly System.Func<System.Action<float>> begin; // reads the start value, returns the setter of the eased value
        System.Action<float> setter;
        float delayLeft, elapsed, overshoot = 1.70158f;
        readonly int createdFrame;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        TweenCallback onComplete;
        bool started;
        internal bool paused, killed;

        internal Tween(UnityEngine.Object target, float duration, System.Func<System.Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            createdFrame = Time.frameCount;
            DOTween.Add(this);
        }

        public Tween SetDelay(float delay) { delayLeft = delay; return this; }
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        /// <summary>The amplitude is the Back eases' overshoot; the period is for elastic eases, which are not used here.</summary>
        public Tween SetEase(Ease ease, float amplitude, float period) { overshoot = amplitude; return SetEase(ease); }
        /// <summary>-1 loops forever; 0 counts as 1.</summary>
        public Tween SetLoops(int loops) { this.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loopType = loopType; return SetLoops(loops); }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Advances by dt seconds; false once the tween is over (completed, killed, or its target destroyed).</summary>
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target == null) { killed = true; return false; } // destroyed (Unity null)
            if (paused || Time.frameCount == createdFrame) return true; // a new tween counts its time from the next frame
            if (!started)
            {
                delayLeft -= dt;
                if (delayLeft > Eps) return true;
                dt = delayLeft < 0f ? -delayLeft : 0f;
                started = true;
                setter = begin();
            }
            elapsed += dt;
            if (loops < 0 && duration > 0f && elapsed >= 2f * duration) elapsed %= 2f * duration; // keeps the yoyo parity
            bool done = loops > 0 && elapsed >= duration * loops - Eps;
            int loop; float t;
            if (done || duration <= 0f) { loop = loops > 0 ? loops - 1 : 0; t = 1f; }
            else { loop = (int)(elapsed / duration); t = elapsed / duration - loop; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            setter(Evaluate(ease, t, overshoot));
            if (!done) return true;
            killed = true;
            if (onComplete != null)
            {
                try { onComplete(); }
                catch (System.Exception e) { Debug.LogError("DOTween OnComplete: " + e); }
            }
            return false;
        }

        /// <summary>The standard ease curves; t from 0 to 1, the result 0 at the start and 1 at the end.</summary>
        internal static float Evaluate(Ease ease, float t, float s)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCirc: return 1f - (float)System.Math.Sqrt(System.Math.Max(0f, 1f - t * t));
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case Ease.InOutQuint:
                    if (t < 0.5f) return 16f * t * t * t * t * t;
                    { float u = 2f - 2f * t; return 1f - u * u * u * u * u / 2f; }
                default: return 1f - (1f - t) * (1f - t); // OutQuad, DOTween's default
            }
        }
    }

    /// <summary>The tween list and its driver.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
        }

        internal static void Update(float dt)
        {
            // A copy: callbacks may start new tweens, which begin on a later frame.
            foreach (Tween t in tweens.ToArray()) t.Step(dt);
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>Pauses every live tween of the target (e.g. a Transform); returns how many.</summary>
        public static int Pause(object target)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (!t.killed && !t.paused && ReferenceEquals(t.target, target)) { t.paused = true; n++; }
            return n;
        }
    }

    /// <summary>The hidden component of "[DOTween]" that advances all tweens each frame.</summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    /// <summary>The DO... shortcuts the scripts call. Snapping is accepted and ignored.</summary>
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }
        static float Lerp(float a, float b, float e) { return a + (b - a) * e; }

        public static Tween DOLocalMove(this Transform tr, Vector3 to, float duration, bool snapping = false)
        {
            return new Tween(tr, duration, () => { Vector3 from = tr.localPosition; return e => tr.localPosition = Lerp(from, to, e); });
        }

        public static Tween DOLocalMoveX(this Transform tr, float to, float duration, bool snapping = false)
        {
            return new Tween(tr, duration, () =>
            {
                float from = tr.localPosition.x;
                return e => { Vector3 p = tr.localPosition; tr.localPosition = new Vector3(Lerp(from, to, e), p.y, p.z); };
            });
        }

        /// <summary>LocalAxisAdd, the one mode the scripts use: turns the local rotation further by the euler angles.</summary>
        public static Tween DORotate(this Transform tr, Vector3 euler, float duration, RotateMode mode)
        {
            return new Tween(tr, duration, () => { Quaternion from = tr.localRotation; return e => tr.localRotation = from * Quaternion.Euler(euler * e); });
        }

        public static Tween DOLocalRotateQuaternion(this Transform tr, Quaternion to, float duration)
        {
            return new Tween(tr, duration, () => { Quaternion from = tr.localRotation; return e => tr.localRotation = Quaternion.Slerp(from, to, e); });
        }

        public static Tween DOScale(this Transform tr, Vector3 to, float duration)
        {
            return new Tween(tr, duration, () => { Vector3 from = tr.localScale; return e => tr.localScale = Lerp(from, to, e); });
        }

        public static Tween DOScale(this Transform tr, float to, float duration)
        {
            return tr.DOScale(new Vector3(to, to, to), duration);
        }

        public static Tween DOScaleX(this Transform tr, float to, float duration)
        {
            return new Tween(tr, duration, () =>
            {
                float from = tr.localScale.x;
                return e => { Vector3 s = tr.localScale; tr.localScale = new Vector3(Lerp(from, to, e), s.y, s.z); };
            });
        }

        public static Tween DOScaleY(this Transform tr, float to, float duration)
        {
            return new Tween(tr, duration, () =>
            {
                float from = tr.localScale.y;
                return e => { Vector3 s = tr.localScale; tr.localScale = new Vector3(s.x, Lerp(from, to, e), s.z); };
            });
        }

        /// <summary>Moves to the end value while jumping numJumps arcs of height jumpPower.</summary>
        public static Tween DOLocalJump(this Transform tr, Vector3 to, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int n = numJumps < 1 ? 1 : numJumps;
            return new Tween(tr, duration, () =>
            {
                Vector3 from = tr.localPosition;
                return e =>
                {
                    Vector3 p = Lerp(from, to, e);
                    float arc = e >= 1f ? 0f : jumpPower * Mathf.Abs(Mathf.Sin(Mathf.PI * n * e));
                    tr.localPosition = new Vector3(p.x, p.y + arc, p.z);
                };
            });
        }

        /// <summary>Swings the local position out by punch and back to where it was: vibrato half-swings,
        /// fading when more than one; swings back past the start are scaled by elasticity.</summary>
        public static Tween DOPunchPosition(this Transform tr, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            int n = vibrato < 1 ? 1 : vibrato;
            return new Tween(tr, duration, () =>
            {
                Vector3 from = tr.localPosition;
                return e =>
                {
                    float s = e >= 1f ? 0f : Mathf.Sin(Mathf.PI * n * e);
                    if (s < 0f) s *= elasticity;
                    if (n > 1) s *= 1f - e;
                    tr.localPosition = from + punch * s;
                };
            });
        }

        static Color LerpColor(Color a, Color b, float e)
        {
            return new Color(Lerp(a.r, b.r, e), Lerp(a.g, b.g, e), Lerp(a.b, b.b, e), Lerp(a.a, b.a, e));
        }

        public static Tween DOColor(this SpriteRenderer r, Color to, float duration)
        {
            return new Tween(r, duration, () => { Color from = r.color; return e => r.color = LerpColor(from, to, e); });
        }

        public static Tween DOFade(this Image img, float to, float duration)
        {
            return new Tween(img, duration, () =>
            {
                float from = img.color.a;
                return e => { Color c = img.color; img.color = new Color(c.r, c.g, c.b, Lerp(from, to, e)); };
            });
        }

        public static Tween DOFillAmount(this Image img, float to, float duration)
        {
            return new Tween(img, duration, () => { float from = img.fillAmount; return e => img.fillAmount = Lerp(from, to, e); });
        }

        /// <summary>Pauses every tween whose target is this transform; returns how many.</summary>
        public static int DOPause(this Transform tr) { return DOTween.Pause(tr); }
    }

    public enum DOTweenAnimationType { None, LocalMove, Scale }

    /// <summary>A component holding one configured tween of its transform, as set up in the editor (here by the host).
    /// DOPlay starts it the first time and resumes it if paused; once completed it is over, as in Unity.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.LocalMove;
        public Vector3 endValueV3;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;            // -1 = forever
        public LoopType loopType = LoopType.Restart;

        Tween tween;

        public void DOPlay()
        {
            if (tween != null && tween.target == (UnityEngine.Object)transform) { tween.paused = false; return; } // not a copy's
            if (animationType == DOTweenAnimationType.None) return;
            Transform tr = transform;
            bool scale = animationType == DOTweenAnimationType.Scale;
            tween = new Tween(tr, duration, () =>
            {
                Vector3 from = scale ? tr.localScale : tr.localPosition;
                return e =>
                {
                    Vector3 v = from + (endValueV3 - from) * e;
                    if (scale) tr.localScale = v; else tr.localPosition = v;
                };
            }).SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
        }
    }
}
