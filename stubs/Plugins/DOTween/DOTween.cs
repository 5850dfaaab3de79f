// Stand-in for DOTween (DG.Tweening): transform tweens driven each frame by game time, with eases, OnComplete/OnKill, Complete and ChangeEndValue.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InOutCubic,
        InElastic,
        OutBounce,
    }

    public abstract class Tween
    {
        static readonly List<Tween> sActive = new List<Tween>();

        internal Ease mEase = Ease.OutQuad;
        internal TweenCallback mOnComplete;
        internal TweenCallback mOnKill;
        internal float mDuration;
        internal float mElapsed;
        bool mKilled;

        static Tween()
        {
            EngineHost.FrameUpdate += UpdateAll;
        }

        protected Tween(float duration)
        {
            mDuration = duration;
            sActive.Add(this);
        }

        static void UpdateAll()
        {
            foreach (Tween tween in sActive.ToArray())
            {
                try
                {
                    if (!tween.mKilled)
                    {
                        tween.Step(Time.deltaTime);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.Kill();
                }
            }
        }

        void Step(float delta)
        {
            if (!IsTargetAlive())
            {
                Kill();
                return;
            }
            mElapsed += delta;
            float t = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
            Apply(Evaluate(mEase, t));
            if (t >= 1f)
            {
                if (mOnComplete != null) mOnComplete();
                Kill();
            }
        }

        internal void CompleteNow()
        {
            if (!mKilled)
            {
                mElapsed = mDuration;
                Step(0f);
            }
        }

        internal void Kill()
        {
            if (mKilled) return;
            mKilled = true;
            sActive.Remove(this);
            if (mOnKill != null) mOnKill();
        }

        protected abstract bool IsTargetAlive();
        protected abstract void Apply(float e);

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                case Ease.InElastic:
                    return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * Mathf.PI / 3f));
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration)
        {
        }

        // Sets a new end value (and duration) and restarts the tween
        public abstract Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false);
    }

    // A tween of a transform's Vector3 property (or of one axis of it)
    class TransformTweener : Tweener
    {
        readonly Transform mTarget;
        readonly Func<Transform, Vector3> mGet;
        readonly Action<Transform, Vector3> mSet;
        readonly bool mXOnly;
        readonly bool mSnapping;
        Vector3 mFrom;
        Vector3 mTo;

        public TransformTweener(Transform target, Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 to, float duration, bool snapping, bool xOnly)
            : base(duration)
        {
            mTarget = target;
            mGet = get;
            mSet = set;
            // The start value is read when the tween is created; DOTween reads it when the tween
            // starts playing, so a transform change made in between is not picked up here.
            mFrom = get(target);
            mTo = to;
            mSnapping = snapping;
            mXOnly = xOnly;
        }

        protected override bool IsTargetAlive()
        {
            return mTarget != null;
        }

        protected override void Apply(float e)
        {
            Vector3 v = mFrom + (mTo - mFrom) * e;
            if (mSnapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            if (mXOnly)
            {
                Vector3 cur = mGet(mTarget);
                v = new Vector3(v.x, cur.y, cur.z);
            }
            mSet(mTarget, v);
        }

        public override Tweener ChangeEndValue(object newEndValue, float newDuration = -1f, bool snapStartValue = false)
        {
            // A value that is not a Vector3 is converted to a float and taken as the new x for
            // every tweener; DOTween instead rejects an end value of the wrong type with a warning
            // and leaves the tween unchanged.
            if (newEndValue is Vector3) mTo = (Vector3)newEndValue;
            else mTo.x = Convert.ToSingle(newEndValue);
            if (newDuration > 0f) mDuration = newDuration;
            if (snapStartValue) mFrom = mGet(mTarget);
            mElapsed = 0f;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TransformTweener(target, t => t.position, (t, v) => t.position = v, endValue, duration, snapping, false);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TransformTweener(target, t => t.localPosition, (t, v) => t.localPosition = v, endValue, duration, snapping, false);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new TransformTweener(target, t => t.localPosition, (t, v) => t.localPosition = v, new Vector3(endValue, 0f, 0f), duration, snapping, true);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TransformTweener(target, t => t.localScale, (t, v) => t.localScale = v, endValue, duration, false, false);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.mEase = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.mOnComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.mOnKill = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            t.CompleteNow();
        }
    }
}
