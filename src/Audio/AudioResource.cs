/*
 * Loads an AudioClip from Resources by path when constructed and unloads that asset on Dispose,
 * after which ResAudioClip is null.
 */
using UnityEngine;

namespace Audio
{
    public class AudioResource
    {
        public AudioResource(string resPath)
        {
            ResPath = resPath;
            ResAudioClip = Resources.Load<AudioClip>(resPath);
        }

        public string ResPath { get; private set; }

        public AudioClip ResAudioClip { get; private set; }

        public void Dispose()
        {
            Resources.UnloadAsset(ResAudioClip);
            ResAudioClip = null;
        }
    }
}
