// Stand-in for DOTween: tweens that move a value over game time after their delay, with loops, eases,
// From and OnComplete, run by the engine stand-in's frame loop.
using System;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, InBack }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        Func<Vector3> get;
        Action<Vector3> set;
        Vector3 start, end;
        float duration, delay, elapsed, overshoot;
        int loops = 1;
        bool started;
        internal bool relative;
        LoopType loopType;
        /// <summary>
        /// Without SetEase the ease is Linear here, while DOTween eases by OutQuad unless its
        /// default is changed.
        /// </summary>
        Ease ease;
        Action onComplete;

        internal Tween(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            Engine.jobs.Add(Step);
        }

        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetEase(Ease ease, float overshoot = 1.70158f) { this.ease = ease; this.overshoot = overshoot; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        // Goes from the given value to the current one, and jumps to the given value now.
        public Tween From()
        {
            started = true;
            start = end;
            end = get();
            set(start);
            return this;
        }

        bool Step()
        {
            elapsed += Time.deltaTime;
            float t = elapsed - delay;
            if (t < 0) return true;
            if (!started)
            {
                started = true;
                start = get();
                if (relative) end += start;
            }
            bool done = loops >= 0 && t >= duration * loops;
            int loop = done ? loops - 1 : (int)(t / duration);
            float p = done ? 1 : t / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            set(start + (end - start) * Eased(p));
            if (done) onComplete?.Invoke();
            return !done;
        }

        float Eased(float p)
        {
            float s = overshoot;
            if (ease == Ease.OutBack) return (p - 1) * (p - 1) * ((s + 1) * (p - 1) + s) + 1;
            if (ease == Ease.InBack) return p * p * ((s + 1) * p - s);
            return p;
        }
    }

    public static class ShortcutExtensions
    {
        static Tween Fade(Func<Color> get, Action<Color> set, float to, float duration)
        {
            return new Tween(() => new Vector3(get().a, 0, 0), v => { Color c = get(); c.a = v.x; set(c); }, new Vector3(to, 0, 0), duration);
        }

        public static Tween DOFade(this SpriteRenderer r, float to, float duration) => Fade(() => r.color, c => r.color = c, to, duration);
        public static Tween DOFade(this TMP_Text r, float to, float duration) => Fade(() => r.color, c => r.color = c, to, duration);
        public static Tween DOScale(this Transform t, float to, float duration) => t.DOScale(Vector3.one * to, duration);
        public static Tween DOScale(this Transform t, Vector3 to, float duration) => new Tween(() => t.localScale, v => t.localScale = v, to, duration);

        public static Tween DOLocalMoveY(this Transform t, float to, float duration)
        {
            return new Tween(() => new Vector3(t.localPosition.y, 0, 0), v => t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z), new Vector3(to, 0, 0), duration);
        }

        public static Tween DOBlendableRotateBy(this Transform t, Vector3 by, float duration)
        {
            // The whole rotation is set from this tween's own start, so, unlike DOTween's
            // blendable tween, two such tweens running at once do not add up; the last one to step
            // wins.
            return new Tween(() => t.rotation.eulerAngles, v => t.rotation.eulerAngles = v, by, duration) { relative = true };
        }
    }

    public static class DOVirtual
    {
        public static Tween Float(float from, float to, float duration, Action<float> onVirtualUpdate)
        {
            return new Tween(() => new Vector3(from, 0, 0), v => onVirtualUpdate(v.x), new Vector3(to, 0, 0), duration);
        }

        public static Tween DelayedCall(float delay, Action callback)
        {
            return new Tween(() => Vector3.zero, v => { }, Vector3.zero, 0).SetDelay(delay).OnComplete(callback);
        }
    }
}
