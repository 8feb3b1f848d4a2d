/*
 * Calls listeners once a frame through one endless coroutine, which the first use of Instance
 * starts on the CoroutineManager's object. Listeners are combined into a single delegate that the
 * coroutine invokes after each yield.
 */
using System;
using System.Collections;

namespace Common.Manager
{
    /// <summary>
    /// Calls its listeners once every frame, from a coroutine of the CoroutineManager.
    /// </summary>
    public class EnterFrameManager
    {
        private static EnterFrameManager mInstance;
        private Action mListeners;

        private EnterFrameManager()
        {
            CoroutineManager.Instance.StartCoroutine(EnterFrame());
        }

        public static EnterFrameManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new EnterFrameManager();
                }
                return mInstance;
            }
        }

        public void AddListener(Action listener)
        {
            mListeners += listener;
        }

        public void RemoveListener(Action listener)
        {
            mListeners -= listener;
        }

        private IEnumerator EnterFrame()
        {
            while (true)
            {
                // Yielding first means listeners first run in the frame after the manager is made,
                // not at once.
                yield return null;
                if (mListeners != null)
                {
                    // The delegate read here is fixed for this call, so a listener added or
                    // removed during it takes effect from the next frame.
                    mListeners();
                }
            }
        }
    }
}
