/*
 * Plays one clip on a given GameObject and reports when it ends. The constructor hooks the host's
 * destroy notification. Start takes the clip from the shared resource pool and adds an
 * AudioSource; for non-looping clips it also starts a coroutine that fires completion after the
 * clip's length. Completion also fires if the host is destroyed. Dispose undoes what the
 * constructor and Start set up.
 */
using Common.Behaviours;
using Common.Manager;
using System;
using System.Collections;
using UnityEngine;

namespace Audio
{
    public class AudioPlayer : IDisposable
    {
        public AudioPlayer(int id, string resPath, bool loop, GameObject gameObject)
        {
            mId = id;
            mResPath = resPath;
            mLoop = loop;
            mGameObject = gameObject;
            // Because the hook is registered here, completion can be reported even for a player
            // that was never started, if its host is destroyed first.
            mTrigger = MonoBehaviourTrigger.Get(mGameObject);
            mTrigger.AddListener(MonoBehaviorEnum.OnDestroy, OnGameObjectDestroy);

        }

        public void Start()
        {
            mAudioResource = AudioResourcePool.Create(mResPath);
            mAudioSource = mGameObject.AddComponent<AudioSource>();
            mAudioSource.clip = mAudioResource.ResAudioClip;
            mAudioSource.loop = mLoop;
            // A disabled sound is muted rather than stopped, so the clip keeps its timing and
            // completion still fires on schedule.
            mAudioSource.mute = !mEnable;
            mAudioSource.Play();
            if (!mLoop)
            {
                // For example, a 2.5 s clip gives WaitForSeconds(2.5), after which listeners are
                // told the sound ended. Looping clips get no timer and end only through Dispose or
                // destruction of the host.
                mCoroutine = CoroutineManager.Instance.StartCoroutine(DelayInvokeCompletedEvent(mAudioResource.ResAudioClip.length));
            }

        }

        private IEnumerator DelayInvokeCompletedEvent(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Cleared first so that a later Dispose does not try to stop a coroutine that has
            // already finished.
            mCoroutine = null;

            if (mCompletedCallback != null)
            {
                mCompletedCallback.Invoke(this);
            }
        }

        private void OnGameObjectDestroy()
        {
            if (mCompletedCallback != null)
            {
                mCompletedCallback.Invoke(this);
            }
        }

        #region Property
        public int Id { get { return mId; } }
        public bool Enable { get { return mEnable; } }

        #endregion Property

        public void SetEnable(bool enable)
        {
            // Before Start only the flag changes; Start then applies it as the source's mute
            // state.
            if (mEnable == enable) { return; }

            mEnable = enable;
            if (mAudioSource != null)
            {
                mAudioSource.mute = !mEnable;
            }
        }

        #region Event
        /// <summary>
        /// A private event reached through the add and remove methods. AudioManager subscribes
        /// while the player is in its table and unsubscribes before disposing it.
        /// </summary>
        private event Action<AudioPlayer> mCompletedCallback;

        public void AddCompletedListener(Action<AudioPlayer> action)
        {
            mCompletedCallback += action;
        }

        public void RemoveCompletedListener(Action<AudioPlayer> action)
        {
            mCompletedCallback -= action;
        }
        #endregion Event

        /// <summary>
        /// Releases the pooled clip, removes the source, stops any pending completion timer and
        /// stops listening for the host's destruction, so a disposed player never reports completion.
        /// </summary>
        public void Dispose()
        {
            mTrigger.RemoveListener(MonoBehaviorEnum.OnDestroy, OnGameObjectDestroy);

            if (mAudioResource != null)
            {
                AudioResourcePool.Release(mAudioResource);
                mAudioResource = null;
            }

            if (mAudioSource != null)
            {
                UnityEngine.Object.Destroy(mAudioSource);
                mAudioSource = null;
            }

            if (mCoroutine != null)
            {
                CoroutineManager.Instance.StopCoroutine(mCoroutine);
                mCoroutine = null;
            }
        }

        #region Field
        private int mId;
        private string mResPath;
        private bool mLoop;
        private GameObject mGameObject;
        private MonoBehaviourTrigger mTrigger;

        private AudioResource mAudioResource;
        private AudioSource mAudioSource;

        private Coroutine mCoroutine;

        private bool mEnable = true;
        #endregion Field
    }
}
