/*
 * Central audio control as a lazily created singleton. It owns a hidden, persistent GameObject
 * that hosts the AudioListener and, by default, the audio sources. PlaySound creates an
 * AudioPlayer, registers it under a new id and starts it; when the player reports completion, the
 * manager stops and disposes it by that id. Background music is a single looping player kept apart
 * from the sound table, with its own enable flag. Enable flags are copied to players at creation
 * and pushed to live players when they change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Audio
{
    public class AudioManager
    {
        private static AudioManager mInstance;

        private AudioManager()
        {
            // DontDestroyOnLoad lets the listener and default sources survive scene loads, and the
            // hide flags keep the object out of the hierarchy and inspector.
            mDefault = new GameObject("Audio");
            Object.DontDestroyOnLoad(mDefault);
            mDefault.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.NotEditable;

            SetAudioListener(mDefault);
        }

        public static AudioManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new AudioManager();
                }

                return mInstance;
            }
        }

        public void SetAudioListener(GameObject gameObject)
        {
            // The old listener is destroyed before a new one is added, so this manager keeps at
            // most one AudioListener at a time.
            mTarget = gameObject;

            if (mAudioListener != null)
            {
                Object.Destroy(mAudioListener);
            }
            mAudioListener = mTarget.AddComponent<AudioListener>();
        }

        public int PlaySound(string resPath, bool loop = false)
        {
            return PlaySound(resPath, loop, mDefault);
        }

        public int PlaySound(string resPath, bool loop, GameObject target)
        {
            // Ids come from one counter shared with background music that starts at 1, so the
            // first sound gets id 1.
            int audioId = mCurrentAudioId++;
            AudioPlayer player = new AudioPlayer(audioId, resPath, loop, target);
            // The flag is set before Start so that a disabled sound begins muted.
            player.SetEnable(mSoundEnable);
            AddSoundPlayer(audioId, player);
            player.Start();
            return audioId;
        }

        private void AddSoundPlayer(int audioId, AudioPlayer player)
        {
            mPlayers.Add(audioId, player);
            // Completion routes back to StopSound, which removes the player from the table and
            // disposes it.
            player.AddCompletedListener(OnPlayerCompleted);
        }

        private void OnPlayerCompleted(AudioPlayer player)
        {
            StopSound(player.Id);
        }

        public void StopSound(int audioId)
        {
            AudioPlayer player;
            // Unknown or already stopped ids do nothing.
            if (mPlayers.TryGetValue(audioId, out player))
            {
                mPlayers.Remove(audioId);
                player.RemoveCompletedListener(OnPlayerCompleted);
                player.Dispose();
            }
        }

        public void SetSoundEnable(bool enable)
        {
            if (mSoundEnable == enable) { return; }

            mSoundEnable = enable;
            // Only players in mPlayers are updated here; background music follows
            // SetBackgroundMusicEnable instead.
            foreach (KeyValuePair<int, AudioPlayer> it in mPlayers)
            {
                it.Value.SetEnable(mSoundEnable);
            }
        }

        #region Background Music

        public void PlayBackgoundMusic(string url)
        {
            StopBackgroundMusic();
            // This player is not added to mPlayers, always loops and gets no completion listener,
            // so it stays until StopBackgroundMusic or the next call to this method.
            mBackgroundMusic = new AudioPlayer(mCurrentAudioId++, url, true, mDefault);
            mBackgroundMusic.SetEnable(mBackgroundMusicEnable);
            mBackgroundMusic.Start();
        }

        public void StopBackgroundMusic()
        {
            if (mBackgroundMusic != null)
            {
                mBackgroundMusic.Dispose();
                mBackgroundMusic = null;
            }
        }

        public void SetBackgroundMusicEnable(bool enable)
        {
            if (mBackgroundMusicEnable == enable) { return; }

            mBackgroundMusicEnable = enable;

            if (mBackgroundMusic != null)
            {
                mBackgroundMusic.SetEnable(mBackgroundMusicEnable);
            }
        }

        #endregion Background Music

        #region Property
        public bool SoundEnable { get { return mSoundEnable; } }
        public bool BackgroundMusicEnable { get { return mBackgroundMusicEnable; } }

        #endregion Property

        #region Field
        private bool mSoundEnable = true;
        private AudioPlayer mBackgroundMusic;
        private AudioListener mAudioListener;
        private GameObject mTarget;
        private GameObject mDefault;
        private Dictionary<int, AudioPlayer> mPlayers = new Dictionary<int, AudioPlayer>();
        private int mCurrentAudioId = 1;
        private bool mBackgroundMusicEnable = true;
        #endregion Field
    }
}
