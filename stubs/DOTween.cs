// Stand-in for the tween package (not the package itself): tweens and sequences that change
// positions, rotations, scales and alphas over game time and call back when they end. Every
// easing curve runs as a straight line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutSine,
        InQuad,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        internal float Duration;
        internal float Elapsed;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal TweenCallback Completed;
        internal bool Started;

        internal float FullDuration => Duration * Loops;

        /// <summary>
        /// A tween whose target was destroyed is dropped without its callback.
        /// </summary>
        internal virtual bool TargetGone => false;

        internal virtual void Begin()
        {
        }

        internal virtual void Apply(float progress)
        {
        }

        /// <summary>
        /// Sets the tweened values for the given time since the tween started.
        /// </summary>
        internal void GoTo(float time)
        {
            if (!Started)
            {
                Started = true;
                Begin();
            }

            time = Math.Min(time, FullDuration);
            var loop = Duration <= 0f ? Loops - 1 : Math.Min((int)(time / Duration), Loops - 1);
            var progress = Duration <= 0f ? 1f : Mathf.Clamp01((time - loop * Duration) / Duration);
            Apply(LoopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - progress : progress);
        }
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object _target;
        private readonly Action _begin;
        private readonly Action<float> _apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            _target = target;
            Duration = duration;
            _begin = begin;
            _apply = apply;
        }

        internal override bool TargetGone => _target == null;

        internal override void Begin() => _begin();

        internal override void Apply(float progress) => _apply(progress);
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> _items = new List<(float, Tween)>();
        private float _lastStart;

        public Sequence Append(Tween tween)
        {
            return Insert(Duration, tween);
        }

        /// <summary>
        /// Runs the tween together with the one appended last.
        /// </summary>
        public Sequence Join(Tween tween)
        {
            return Insert(_lastStart, tween);
        }

        private Sequence Insert(float at, Tween tween)
        {
            DOTween.Remove(tween);
            _items.Add((at, tween));
            _lastStart = at;
            Duration = Math.Max(Duration, at + tween.FullDuration);
            return this;
        }

        internal override bool TargetGone => _items.Any(i => i.tween.TargetGone);

        internal override void Apply(float progress)
        {
            var time = progress * Duration;
            foreach (var (at, tween) in _items)
            {
                if (time >= at)
                {
                    tween.GoTo(time - at);
                }
            }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> Running = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Running.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) => Running.Remove(tween);

        internal static void Clear() => Running.Clear();

        /// <summary>
        /// Moves every running tween on by that much game time; those that end call back.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            foreach (var tween in Running.ToList())
            {
                if (tween.TargetGone)
                {
                    Running.Remove(tween);
                    continue;
                }

                tween.Elapsed += deltaTime;
                tween.GoTo(tween.Elapsed);
                if (tween.Elapsed >= tween.FullDuration)
                {
                    Running.Remove(tween);
                    if (tween.Completed != null)
                    {
                        Engine.Guard(() => tween.Completed());
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration, () => from = target.position,
                p => target.position = Vector3.LerpUnclamped(from, endValue, p)));
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            var from = Quaternion.identity;
            return DOTween.Add(new Tweener(target, duration, () => from = target.rotation,
                p => target.rotation = Quaternion.LerpUnclamped(from, endValue, p)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = Vector3.zero;
            return DOTween.Add(new Tweener(target, duration, () => from = target.localScale,
                p => target.localScale = Vector3.LerpUnclamped(from, endValue, p)));
        }

        /// <summary>
        /// Fades an image or a text to the given alpha.
        /// </summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            var from = 0f;
            return DOTween.Add(new Tweener(target, duration, () => from = target.color.a, p =>
            {
                var color = target.color;
                color.a = from + (endValue - from) * p;
                target.color = color;
            }));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.Loops = loops;
            tween.LoopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.Completed = action;
            return tween;
        }
    }
}
