// Stand-in for Unity's engine (UnityEngine.Events and UnityEngine.UI): UnityAction, UnityEvent,
// and the UI Button and Slider that the game uses. A Button is clicked when the pointer is
// pressed and released over a collider on its object.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        private bool pressed;

        public UnityEvent onClick { get; } = new UnityEvent();

        private bool PointerOver()
        {
            Camera cam = Camera.main;
            if (cam == null) return false;
            Vector2 point = cam.ScreenToWorldPoint(Input.mousePosition);
            foreach (Collider2D c in GetComponents<Collider2D>())
            {
                if (c.Live && c.OverlapPoint(point)) return true;
            }
            return false;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0)) pressed = PointerOver();
            if (Input.GetMouseButtonUp(0))
            {
                if (pressed && PointerOver()) onClick.Invoke();
                pressed = false;
            }
        }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }
}
