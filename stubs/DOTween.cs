// A small working replacement for DOTween (DG.Tweening), written from the game's calls: tweens
// interpolate linearly over the engine's frames, sequences place tweens and callbacks in time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float duration;
        private float mElapsed;
        private bool mKilled;
        private Func<Action<float>> mBegin;
        private Action<float> mApply;
        private TweenCallback mOnComplete;

        // begin runs when the tween starts, reads the start value, and gives the setter for a
        // fraction of the way.
        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            mBegin = begin;
            DOTween.Play(this);
        }

        public Tween OnComplete(TweenCallback action)
        {
            mOnComplete = action;
            return this;
        }

        public void Kill(bool complete = false)
        {
            if (complete && !mKilled)
            {
                Goto(duration);
                mOnComplete?.Invoke();
            }
            mKilled = true;
        }

        internal virtual void Goto(float time)
        {
            if (mApply == null)
            {
                mApply = mBegin();
            }
            // Progress is linear here; DOTween's own tweens ease with OutQuad unless another ease
            // is set.
            mApply(duration > 0 ? Math.Min(1, time / duration) : 1);
        }

        // True once the tween is over.
        internal bool Advance(float deltaTime)
        {
            if (mKilled)
            {
                return true;
            }
            mElapsed += deltaTime;
            Goto(mElapsed);
            if (mKilled || mElapsed < duration)
            {
                return mKilled;
            }
            mKilled = true;
            mOnComplete?.Invoke();
            return true;
        }
    }

    public class Sequence : Tween
    {
        private List<KeyValuePair<float, Tween>> mItems = new List<KeyValuePair<float, Tween>>();
        private float mLastStart;

        internal Sequence() : base(0, null)
        {
        }

        public Sequence Append(Tween tween)
        {
            mLastStart = duration;
            return Join(tween);
        }

        public Sequence Join(Tween tween)
        {
            DOTween.Stop(tween);
            mItems.Add(new KeyValuePair<float, Tween>(mLastStart, tween));
            duration = Math.Max(duration, mLastStart + tween.duration);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Append(new Tween(0, () =>
            {
                callback();
                return delegate { };
            }));
        }

        internal override void Goto(float time)
        {
            foreach (KeyValuePair<float, Tween> item in mItems.ToArray())
            {
                if (time >= item.Key)
                {
                    item.Value.Goto(time - item.Key);
                }
            }
        }
    }

    public static class DOTween
    {
        private static List<Tween> mPlaying = new List<Tween>();
        private static GameObject mRunner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Play(Tween tween)
        {
            if (mRunner == null)
            {
                // This runner object is not kept across scene loads, unlike DOTween's own
                // "[DOTween]" object, which is.
                mRunner = new GameObject("[DOTween]");
                mRunner.AddComponent<TweenRunner>();
            }
            mPlaying.Add(tween);
        }

        internal static void Stop(Tween tween)
        {
            mPlaying.Remove(tween);
        }

        internal static void Update()
        {
            foreach (Tween tween in mPlaying.ToArray())
            {
                if (tween.Advance(Time.deltaTime))
                {
                    mPlaying.Remove(tween);
                }
            }
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = Vector3.Lerp(from, endValue, t);
            });
        }

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                Quaternion from = target.rotation;
                return t => target.rotation = Quaternion.Lerp(from, endValue, t);
            });
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                Color from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });
        }
    }
}
