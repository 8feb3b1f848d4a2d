/*
 * Lets plain classes hear a GameObject's OnDestroy. Get returns the object's single trigger,
 * adding the component the first time it is asked for. Listeners are kept as one combined delegate
 * per message type, and the component's own OnDestroy calls that delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Behaviours
{
    public enum MonoBehaviorEnum
    {
        OnDestroy
    }

    /// <summary>
    /// Tells plain classes of a GameObject's messages; one trigger a GameObject.
    /// </summary>
    public class MonoBehaviourTrigger : MonoBehaviour
    {
        private Dictionary<MonoBehaviorEnum, Action> mListeners = new Dictionary<MonoBehaviorEnum, Action>();

        public static MonoBehaviourTrigger Get(GameObject gameObject)
        {
            MonoBehaviourTrigger trigger = gameObject.GetComponent<MonoBehaviourTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<MonoBehaviourTrigger>();
            }
            return trigger;
        }

        public void AddListener(MonoBehaviorEnum type, Action listener)
        {
            Action current;
            mListeners.TryGetValue(type, out current);
            // For a new type, TryGetValue leaves current null, and null + listener gives just the
            // listener. Adding the same listener twice makes it run twice.
            mListeners[type] = current + listener;
        }

        public void RemoveListener(MonoBehaviorEnum type, Action listener)
        {
            Action current;
            mListeners.TryGetValue(type, out current);
            // Removing a listener that is not there leaves the delegate as it was. Removing the
            // last one stores null, which OnDestroy skips.
            mListeners[type] = current - listener;
        }

        private void OnDestroy()
        {
            Action listeners;
            if (mListeners.TryGetValue(MonoBehaviorEnum.OnDestroy, out listeners) && listeners != null)
            {
                listeners();
            }
        }
    }
}
