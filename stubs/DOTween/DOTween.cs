// Stand-in for DOTween (DG.Tweening): the shortcut tweens the scripts call. A tween moves its value
// from where it is when it starts to its end over its duration, after its delay, then calls
// OnComplete. Eases run linearly here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        InQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InQuint, OutQuint, OutSine
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Func<Vector3, float, Vector3> valueAt;
        internal Vector3 startValue;
        internal float duration, delay, elapsed;
        internal bool started, active = true;
        internal TweenCallback onComplete;

        internal void Complete()
        {
            active = false;
            setter(valueAt(started ? startValue : getter(), 1));
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Extension methods, so a null tween can be asked too.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            if (complete)
                t.Complete();
            t.active = false;
        }

        public static bool IsActive(this Tween t) => t != null && t.active;
    }

    public static class ShortcutExtensions
    {
        internal static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration) =>
            To(target, getter, setter, (start, t) => Vector3.Lerp(start, end, t), duration);

        internal static Tweener To(object target, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, float, Vector3> valueAt, float duration)
        {
            Tweener tween = new Tweener { target = target, getter = getter, setter = setter, valueAt = valueAt, duration = duration };
            Core.TweenManager.tweens.Add(tween);
            return tween;
        }

        internal static Tweener ToFloat(object target, Func<float> getter, Action<float> setter, float end, float duration) =>
            To(target, () => new Vector3(getter(), 0), v => setter(v.x), new Vector3(end, 0), duration);

        /// <summary>
        /// The snapping argument is ignored by every move in this stub, where DOTween rounds the
        /// tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            ToFloat(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            ToFloat(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue, duration);

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            ToFloat(t, () => t.localPosition.x, x => t.localPosition.x = x, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            ToFloat(t, () => t.localPosition.y, y => t.localPosition.y = y, endValue, duration);

        /// <summary>
        /// Writes the whole position from its own start value, so another move on the same
        /// transform is overwritten each frame, where DOTween's blendable tweens add their change
        /// to what other tweens set.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false) =>
            To(t, () => t.position, v => t.position = v, (start, f) => start + byValue * f, duration);

        /// <summary>
        /// Each Euler angle is interpolated on its own, so 350 to 10 turns the long way through
        /// 180, where DOTween's default rotate mode takes the shorter way round.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
            To(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

        // One swing out by punch and back, ending where it started.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            To(t, () => t.localScale, v => t.localScale = v, (start, f) => start + punch * (float)Math.Sin(Math.PI * f), duration);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            ToFloat(r, () => r.color.a, a => r.color.a = a, endValue, duration);

        public static Tweener DOPitch(this AudioSource s, float endValue, float duration) =>
            ToFloat(s, () => s.pitch, p => s.pitch = p, endValue, duration);

        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> killed = Core.TweenManager.tweens.Where(t => t.active && t.target == (object)target).ToList();
            killed.ForEach(t => t.Kill(complete));
            return killed.Count;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Text text, float endValue, float duration) =>
            ShortcutExtensions.ToFloat(text, () => text.color.a, a => text.color.a = a, endValue, duration);

        public static Tweener DOFade(this Image image, float endValue, float duration) =>
            ShortcutExtensions.ToFloat(image, () => image.color.a, a => image.color.a = a, endValue, duration);
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// Runs the tweens once a frame, on scaled time. A tween whose target was destroyed is killed.
    /// </summary>
    public static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (tween.target is UnityEngine.Object target && target == null)
                    tween.active = false;
                if (!tween.active)
                    continue;

                tween.elapsed += deltaTime;
                if (tween.elapsed < tween.delay)
                    continue;
                if (!tween.started)
                {
                    tween.started = true;
                    tween.startValue = tween.getter();
                }

                float f = tween.duration <= 0 ? 1 : Math.Min(1, (tween.elapsed - tween.delay) / tween.duration);
                if (f < 1)
                    tween.setter(tween.valueAt(tween.startValue, f));
                else
                    tween.Complete();
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static void KillAll() => tweens.Clear();
    }
}
