using System;
using System.Collections.Generic;

namespace Common.Event
{
    /// <summary>
    /// Handlers of a type run in the order they were added. A dispatch calls the handlers there
    /// were when it began, so adding or removing one during a dispatch is safe.
    /// </summary>
    public class EventDispatcher
    {
        private Dictionary<string, Action<IEvent>> mHandlers = new Dictionary<string, Action<IEvent>>();

        public void AddEventListener(string type, Action<IEvent> handler)
        {
            Action<IEvent> current;
            mHandlers.TryGetValue(type, out current);
            mHandlers[type] = current + handler;
        }

        public void RemoveEventListener(string type, Action<IEvent> handler)
        {
            Action<IEvent> current;
            if (mHandlers.TryGetValue(type, out current))
            {
                mHandlers[type] = current - handler;
            }
        }

        public void Dispatch(string type)
        {
            Dispatch(type, null);
        }

        public void Dispatch(string type, object data)
        {
            Action<IEvent> handlers;
            if (mHandlers.TryGetValue(type, out handlers) && handlers != null)
            {
                handlers(new DispatchedEvent(data));
            }
        }

        private class DispatchedEvent : IEvent
        {
            public DispatchedEvent(object data)
            {
                Data = data;
            }

            public object Data { get; private set; }
        }
    }
}
