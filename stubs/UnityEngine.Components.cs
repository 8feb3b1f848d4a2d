// Stand-in for the Unity engine's assets, components and platform services (UnityEngine):
// components only keep what the scripts set on them, assets are blank placeholders, nothing is
// drawn or heard, and Social reaches no platform.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>
    /// Every path gives a blank placeholder, loaded once: a shared Material, a short AudioClip
    /// or a GameObject prefab, named after the path's last part.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, Object> mAssets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (!mAssets.TryGetValue(key, out asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (typeof(T) == typeof(GameObject))
                {
                    GameObject prefab = new GameObject(name);
                    EngineHost.objects.Remove(prefab);
                    prefab.placeholder = true;
                    asset = prefab;
                }
                else
                {
                    asset = typeof(T) == typeof(AudioClip) ? new AudioClip { length = 0.5f } : new Material();
                    asset.name = name;
                }
                mAssets.Add(key, asset);
            }
            return (T)asset;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> asset in new List<KeyValuePair<string, Object>>(mAssets))
            {
                if (asset.Value == assetToUnload)
                {
                    mAssets.Remove(asset.Key);
                }
            }
        }
    }

    public enum LineAlignment { View, TransformZ }

    public class LineRenderer : Component
    {
        private Vector3[] mPositions = new Vector3[0];

        public bool allowOcclusionWhenDynamic { get; set; }
        public ShadowCastingMode shadowCastingMode { get; set; }
        public bool useWorldSpace { get; set; }
        public bool receiveShadows { get; set; }
        public LineAlignment alignment { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public Material sharedMaterial { get; set; }

        public int positionCount
        {
            get { return mPositions.Length; }
            set { Array.Resize(ref mPositions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            mPositions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return mPositions[index];
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Component
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        private Color mStartColor = Color.white;

        public MainModule main { get { return new MainModule(this); } }

        /// <summary>
        /// A handle: what is set through it is set on its system.
        /// </summary>
        public struct MainModule
        {
            private ParticleSystem mSystem;

            internal MainModule(ParticleSystem system)
            {
                mSystem = system;
            }

            public Color startColor
            {
                get { return mSystem.mStartColor; }
                set { mSystem.mStartColor = value; }
            }
        }
    }

    public class Animator : Behaviour
    {
        private static Dictionary<int, string> mStates = new Dictionary<int, string>();

        /// <summary>
        /// The state asked for last (the stand-in plays no animation).
        /// </summary>
        public string state { get; private set; }

        public static int StringToHash(string name)
        {
            int hash = name.GetHashCode();
            mStates[hash] = name;
            return hash;
        }

        public void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            state = mStates[stateHashName];
        }
    }

    public class Camera : Behaviour
    {
        private static Camera mMain;

        // The scene's default camera, made on first use.
        public static Camera main
        {
            get
            {
                if (mMain == null || mMain.gameObject.destroyed)
                {
                    mMain = new GameObject("Main Camera").AddComponent<Camera>();
                }
                return mMain;
            }
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        public void Play()
        {
            Debug.Log("AudioSource plays " + clip.name + (loop ? ", looping" : "") + (mute ? ", muted" : ""));
        }
    }

    public class AudioListener : Behaviour
    {
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> mInts = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return mInts.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            mInts[key] = value;
        }
    }

    /// <summary>
    /// The platform's leaderboards are a sign-in service that is not here: a report is logged
    /// and answered as not sent.
    /// </summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + score + " to " + board + ": no platform, not sent");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
