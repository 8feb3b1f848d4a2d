/*
 * Turns the pointer going down into TouchStart events. The single instance, made on the first use
 * of Instance, registers with the EnterFrameManager and checks button 0 each frame. Listeners
 * subscribe through the EventDispatcher it extends.
 */
using Common.Event;
using Common.Manager;
using UnityEngine;

namespace Common.Touch
{
    public class TouchEvent
    {
        public const string TouchStart = "touch_start";
    }

    /// <summary>
    /// Dispatches TouchStart in each frame in which the pointer goes down.
    /// </summary>
    public class TouchManager : EventDispatcher
    {
        private static TouchManager mInstance;

        private TouchManager()
        {
            EnterFrameManager.Instance.AddListener(OnEnterFrame);
        }

        public static TouchManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new TouchManager();
                }
                return mInstance;
            }
        }

        private void OnEnterFrame()
        {
            // GetMouseButtonDown is true only in the frame the button goes down, so holding it
            // dispatches once.
            if (Input.GetMouseButtonDown(0))
            {
                Dispatch(TouchEvent.TouchStart);
            }
        }
    }
}
