using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises the pointer events of its object with the object's T component as the target.
    /// </summary>
    public class GenericMouseEvent<T> : MonoBehaviour, IMouseEventListener where T : Component
    {
        public event UnityAction<T, MouseEventType> MouseEvent;

        private void Awake()
        {
            MouseEventProccessor.Instance.enabled = true;
        }

        public void OnMouseEvent(MouseEventType type)
        {
            MouseEvent?.Invoke(GetComponent<T>(), type);
        }
    }
}
