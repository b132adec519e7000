// Small working replacement for DOTween (DG.Tweening): real tweens with eases, loops, delays and callbacks,
// advanced each frame by a hidden object's Update. Only what the project calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, InOutQuad, OutBounce, InBack }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        /// <summary>
        /// Left unset, ease is Linear, the enum's first value; DOTween's own default ease is
        /// OutQuad.
        /// </summary>
        internal Ease ease;
        internal TweenCallback onComplete;
        internal Func<Action<float>> begin;
        Action<float> apply;

        /// <summary>Advances by dt; true when the tween has ended.</summary>
        internal bool Advance(float dt)
        {
            if (target == null) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            if (apply == null) apply = begin();
            float run = elapsed - delay;
            bool finished = loops >= 0 && run >= duration * loops;
            int loop = duration <= 0 ? loops - 1 : (int)Math.Floor(run / duration);
            float t = duration <= 0 ? 1 : run / duration - loop;
            if (finished) { loop = Math.Max(loops - 1, 0); t = 1; }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            apply((loopType == LoopType.Incremental ? loop : 0) + Evaluate(ease, t));
            if (finished && onComplete != null)
            {
                try { onComplete(); }
                catch (Exception e) { Debug.LogError(e); }
            }
            return finished;
        }

        internal void Complete()
        {
            elapsed = delay + Math.Max(duration, 0) * Math.Max(loops, 1);
            // An endless loop count becomes one so the tween can finish here; in DOTween, Complete
            // has no effect on tweens with infinite loops.
            if (loops < 0) loops = 1;
            Advance(0);
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
                case Ease.InBack: return 2.70158f * t * t * t - 1.70158f * t * t;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return t;
            }
        }
    }

    public class Tweener : Tween { }

    /// <summary>The hidden object whose Update advances every tween.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static DOTweenComponent Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    go.hideFlags = HideFlags.HideInHierarchy;
                    instance = go.AddComponent<DOTweenComponent>();
                }
                return instance;
            }
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tweens.Contains(tween) && tween.Advance(Time.deltaTime)) tweens.Remove(tween);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            Tweener t = new Tweener { target = target, duration = duration, begin = begin };
            DOTweenComponent.Instance.tweens.Add(t);
            return t;
        }

        static Func<Action<float>> Lerp(Func<Vector3> get, Vector3 end, Action<Vector3> set) => () =>
        {
            Vector3 start = get();
            return x => set(start + (end - start) * x);
        };

        /// <summary>
        /// snapping is ignored here; DOTween rounds the values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Add(t, duration, Lerp(() => t.position, endValue, v => t.position = v));

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            Add(t, duration, () =>
            {
                float start = t.position.x;
                return x => t.position = new Vector3(start + (endValue - start) * x, t.position.y, t.position.z);
            });

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Add(t, duration, () =>
            {
                float start = t.position.y;
                return x => t.position = new Vector3(t.position.x, start + (endValue - start) * x, t.position.z);
            });

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Add(t, duration, Lerp(() => t.localPosition, endValue, v => t.localPosition = v));

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Add(t, duration, Lerp(() => t.localScale, endValue, v => t.localScale = v));

        /// <summary>Jumps numJumps times, jumpPower high, while moving to endValue.</summary>
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            Add(t, duration, () =>
            {
                Vector3 start = t.position;
                return x =>
                {
                    float f = x * numJumps % 1f;
                    t.position = start + (endValue - start) * x + new Vector3(0, jumpPower * 4 * f * (1 - f), 0);
                };
            });

        /// <summary>Fast takes the shortest way to the angle; FastBeyond360 turns by the whole difference.</summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Add(t, duration, () =>
            {
                // Only the z angle turns and endValue.x and y are ignored, where DOTween rotates
                // on all three axes.
                float start = t.eulerAngles.z;
                float delta = endValue.z - start;
                if (mode == RotateMode.Fast)
                {
                    delta = ((delta % 360f) + 540f) % 360f - 180f;
                }
                return x => t.rotation = Quaternion.Euler(0, 0, start + delta * x);
            });

        /// <summary>Turns by byValue on top of whatever else turns the transform.</summary>
        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Add(t, duration, () =>
            {
                float applied = 0;
                return x =>
                {
                    t.Rotate(0, 0, byValue.z * x - applied);
                    applied = byValue.z * x;
                };
            });

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            Add(r, duration, () =>
            {
                float start = r.color.a;
                return x => r.color = new Color(r.color.r, r.color.g, r.color.b, start + (endValue - start) * x);
            });

        /// <summary>Kills the transform's tweens; complete = true sends them to their end first.</summary>
        public static int DOKill(this Transform t, bool complete = false)
        {
            List<Tween> tweens = DOTweenComponent.Instance.tweens;
            List<Tween> killed = tweens.FindAll(tw => ReferenceEquals(tw.target, t));
            foreach (Tween tween in killed)
            {
                tweens.Remove(tween);
                if (complete) tween.Complete();
            }
            return killed.Count;
        }
    }
}
