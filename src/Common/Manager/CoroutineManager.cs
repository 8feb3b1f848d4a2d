/*
 * Gives plain classes a MonoBehaviour to run coroutines on. The first use of Instance creates a
 * hidden object that is kept across scene loads. SetTimeOut then runs an action once, after a
 * delay, through a coroutine on that object.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Common.Manager
{
    /// <summary>
    /// Runs coroutines and timeouts for plain classes, on a hidden object that survives scene
    /// loads.
    /// </summary>
    public class CoroutineManager : MonoBehaviour
    {
        private static CoroutineManager mInstance;

        public static CoroutineManager Instance
        {
            get
            {
                // Unity's == null is also true for a destroyed object, so a new manager object is
                // made then.
                if (mInstance == null)
                {
                    GameObject gameObject = new GameObject("CoroutineManager");
                    gameObject.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(gameObject);
                    mInstance = gameObject.AddComponent<CoroutineManager>();
                }
                return mInstance;
            }
        }

        public void SetTimeOut(float seconds, Action action)
        {
            StartCoroutine(DelayInvoke(seconds, action));
        }

        private IEnumerator DelayInvoke(float seconds, Action action)
        {
            // WaitForSeconds counts scaled game time; the action runs in the frame the wait ends.
            yield return new WaitForSeconds(seconds);
            action();
        }
    }
}
