// Replacement for DOTween (DG.Tweening), which no registry serves: tweens that advance over the
// stand-in engine's frames, with the shortcuts, eases and callbacks the game's scripts call.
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
        Linear,
        OutCirc,
    }

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static GameObject runner;

        readonly UnityEngine.Object target;
        readonly float duration;
        // Reads the start value when the tween first runs, and gives the setter for a fraction.
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        /// <summary>
        /// Without SetEase a tween here stays Linear, the enum's zero value, whereas DOTween's
        /// default ease is OutQuad.
        /// </summary>
        Ease ease;
        TweenCallback onKill;
        bool killed;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
            if (!runner)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
            }
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnKill(TweenCallback action)
        {
            onKill = action;
            return this;
        }

        /// <summary>
        /// Stops the tween (at its end value when complete is true) and runs OnKill; a tween that
        /// has ended already is left alone.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                (apply ??= begin())(1);
            }
            killed = true;
            running.Remove(this);
            onKill?.Invoke();
        }

        public void Complete()
        {
            Kill(true);
        }

        void Step(float deltaTime)
        {
            // A tween whose target was destroyed is dropped.
            if (!target)
            {
                killed = true;
                running.Remove(this);
                return;
            }
            apply ??= begin();
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(ease == Ease.OutCirc ? MathF.Sqrt(1 - (t - 1) * (t - 1)) : t);
            if (t >= 1)
            {
                Kill();
            }
        }

        class TweenRunner : MonoBehaviour
        {
            void Update()
            {
                foreach (Tweener tween in running.ToList())
                {
                    tween.Step(Time.deltaTime);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Component target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = get();
                return t => set(Vector3.LerpUnclamped(start, end, t));
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // The Euler angles are lerped component by component, so a turn from 350 to 10 degrees
            // runs back through 180. DOTween's default RotateMode.Fast takes the shortest way
            // instead.
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localPosition.x;
                return t => target.localPosition = new Vector3(start + (endValue - start) * t, target.localPosition.y, target.localPosition.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float start = target.localPosition.y;
                return t => target.localPosition = new Vector3(target.localPosition.x, start + (endValue - start) * t, target.localPosition.z);
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, v => target.position = v, endValue);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color start = target.color;
                return t => target.color = Color.LerpUnclamped(start, endValue, t);
            });
        }

        /// <summary>
        /// Types the text out: the end text's first characters replace the start text's.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                string start = target.text;
                int length = Math.Max(start.Length, endValue.Length);
                return t =>
                {
                    int typed = (int)Math.Round(length * t);
                    target.text = endValue.Substring(0, Math.Min(typed, endValue.Length)) + (typed < start.Length ? start.Substring(typed) : "");
                };
            });
        }
    }
}
