// Stand-in for DOTween (DG.Tweening): tweens run on the stand-in's frame loop in scaled time, from the value at their start (after any delay) to the end
// value, through the ease, with loops, ids and callbacks, for the members that the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        OutExpo,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool active = true;
        private bool started;
        private float delayElapsed, elapsed;
        private int completedLoops;

        internal Tween()
        {
            DOTween.Add(this);
        }

        /// <summary>Reads the start value, once the delay has passed.</summary>
        internal abstract void Startup();

        /// <summary>Sets the target to the value at eased progress t (0 to 1).</summary>
        internal abstract void Apply(float t);

        private bool TargetGone => target is Object o && o == null;

        internal void Update(float dt)
        {
            if (!active) return;
            if (TargetGone)
            {
                DOTween.Remove(this);
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed += dt;
            while (active && elapsed >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Apply(Progress(1f, completedLoops - 1));
                    Complete();
                    return;
                }
                elapsed = duration <= 0 ? 0 : elapsed - duration;
                if (duration <= 0) break;
            }
            if (!active) return;
            Apply(Progress(duration <= 0 ? 1f : elapsed / duration, completedLoops));
        }

        /// <summary>Eased progress within loop number loop; a Yoyo loop of odd number runs backwards.</summary>
        private float Progress(float t, int loop)
        {
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            return Eases.Evaluate(ease, backwards ? 1f - t : t);
        }

        private void Complete()
        {
            DOTween.Remove(this);
            onComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete)
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                completedLoops = loops < 0 ? 1 : loops;
                Apply(Progress(1f, completedLoops - 1));
                Complete();
                return;
            }
            DOTween.Remove(this);
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void SetFrom(object fromValue, bool setImmediately);
    }

    internal sealed class Tweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> adjustEnd;
        private T start, end;
        private bool hasFrom;

        internal Tweener(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp,
            Func<T, T, T> adjustEnd = null)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.adjustEnd = adjustEnd;
        }

        internal override void Startup()
        {
            if (!hasFrom) start = getter();
            if (adjustEnd != null) end = adjustEnd(start, end);
        }

        internal override void Apply(float t) => setter(lerp(start, end, t));

        internal override void SetFrom(object fromValue, bool setImmediately)
        {
            hasFrom = true;
            start = (T)fromValue;
            if (setImmediately) setter(start);
        }
    }

    /// <summary>The jump that DOJump makes: across in a line, up and down numJumps times.</summary>
    public sealed class Sequence : Tween
    {
        private readonly Transform transform;
        private readonly Vector3 end;
        private readonly float power;
        private readonly int jumps;
        private Vector3 start;

        internal Sequence(Transform transform, Vector3 end, float power, int jumps, float duration)
        {
            target = transform;
            this.transform = transform;
            this.end = end;
            this.power = power;
            this.jumps = Math.Max(1, jumps);
            this.duration = duration;
            ease = Ease.Linear;
        }

        internal override void Startup() => start = transform.position;

        /// <summary>
        /// In DOTween, DOJump returns a general Sequence of tweens whose height rises and falls
        /// with OutQuad easing; in this stub, Sequence only draws the jump, each hop an arc of the
        /// absolute sine along the straight line, and it has no methods such as Append.
        /// </summary>
        internal override void Apply(float t)
        {
            Vector3 p = Vector3.LerpUnclamped(start, end, t);
            p.y += power * Math.Abs((float)Math.Sin(jumps * Math.PI * t));
            transform.position = p;
        }
    }

    internal static class Eases
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack:
                    const float c1 = 1.70158f, c3 = c1 + 1;
                    return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.BeforeLateUpdate += Update;
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            t.active = false;
            tweens.Remove(t);
        }

        private static void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                t.Update(Time.deltaTime);
            }
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new Tweener<float>(() => startValue, setter, endValue, duration, (a, b, p) => a + (b - a) * p);
            return t;
        }

        /// <summary>
        /// alsoCheckIfIsPlaying is ignored in this stub; in DOTween, true also requires the tween
        /// to be playing, but no tween here can be paused, so any active one counts.
        /// </summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) =>
            tweens.Any(t => t.active && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)));

        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = tweens.Where(t => Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)).ToList();
            foreach (Tween t in found) t.Kill(complete);
            return found.Count;
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToList();
            foreach (Tween t in all) t.Kill(complete);
            return all.Count;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> adjustEnd = null)
        {
            return new Tweener<T>(getter, setter, end, duration, lerp, adjustEnd) { target = target };
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        private static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Make(t, () => t.position, v => t.position = v, endValue, duration, Lerp);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            Make(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), endValue, duration, Lerp);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Make(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration, Lerp);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Make(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, Lerp);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            Make(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), endValue, duration, Lerp);

        /// <summary>Fast takes the shortest way to each angle; FastBeyond360 turns by the values as given.</summary>
        private static Func<Vector3, Vector3, Vector3> Angles(RotateMode mode) => (from, to) => mode == RotateMode.Fast
            ? new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z))
            : to;

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Make(t, () => t.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue, duration, Lerp, Angles(mode));

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Make(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), endValue, duration, Lerp, Angles(mode));

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerp);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            Make(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration, Lerp);

        public static Sequence DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            new Sequence(t, endValue, jumpPower, numJumps, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Make(target, () => target.color.a, v =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, v);
            }, endValue, duration, Lerp);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Starts from fromValue instead of the current value; setImmediately puts the target there now.</summary>
        public static Tweener From(this Tweener t, Vector3 fromValue, bool setImmediately = true)
        {
            t.SetFrom(fromValue, setImmediately);
            return t;
        }

        /// <summary>On a Vector3 tween (DOScale) fromValue stands for every axis.</summary>
        public static Tweener From(this Tweener t, float fromValue, bool setImmediately = true)
        {
            if (t is Tweener<Vector3>) t.SetFrom(new Vector3(fromValue, fromValue, fromValue), setImmediately);
            else t.SetFrom(fromValue, setImmediately);
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Safe on a null or finished tween.</summary>
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);
    }
}
