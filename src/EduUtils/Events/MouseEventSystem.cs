using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises the pointer events of its object. With hasDoubleClick set, a second click on the
    /// object within DoubleClickTime seconds also raises DOUBLE_CLICK, after its CLICK.
    /// </summary>
    public class MouseEventSystem : MonoBehaviour, IMouseEventListener
    {
        public event UnityAction<GameObject, MouseEventType> MouseEvent;

        public bool hasDoubleClick;
        private const float DoubleClickTime = 0.4f;

        private float lastClickTime = float.NegativeInfinity;

        private void Awake()
        {
            // Makes sure the pointer is read in this scene.
            MouseEventProccessor.Instance.enabled = true;
        }

        public void OnMouseEvent(MouseEventType type)
        {
            MouseEvent?.Invoke(gameObject, type);

            if (type == MouseEventType.CLICK && hasDoubleClick)
            {
                if (Time.realtimeSinceStartup - lastClickTime <= DoubleClickTime)
                {
                    lastClickTime = float.NegativeInfinity;
                    MouseEvent?.Invoke(gameObject, MouseEventType.DOUBLE_CLICK);
                }
                else
                {
                    lastClickTime = Time.realtimeSinceStartup;
                }
            }
        }
    }
}
