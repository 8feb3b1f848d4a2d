// Stand-in for Unity's UI, event and input-module API (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): nothing is drawn; a host clicks a Button by invoking its onClick.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // A call runs the listeners present when it starts, in the order they were added.
    public class UnityEvent
    {
        private UnityAction mCalls;

        public void AddListener(UnityAction call)
        {
            mCalls += call;
        }

        public void RemoveListener(UnityAction call)
        {
            mCalls -= call;
        }

        public void Invoke()
        {
            if (mCalls != null)
            {
                mCalls();
            }
        }
    }

    public class UnityEvent<T0, T1>
    {
        private UnityAction<T0, T1> mCalls;

        public void AddListener(UnityAction<T0, T1> call)
        {
            mCalls += call;
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            mCalls -= call;
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            if (mCalls != null)
            {
                mCalls(arg0, arg1);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : Behaviour
    {
        public void ActivateModule()
        {
        }

        // True while the host's pointer is on a UI object.
        public bool IsPointerOverGameObject(int pointerId)
        {
            return EngineHost.pointerOver != null;
        }
    }
}
