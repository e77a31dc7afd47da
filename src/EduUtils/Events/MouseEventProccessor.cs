using System.Linq;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Finds the object under the pointer each frame and sends its mouse components their events:
    /// a press gives MOUSE_DOWN then OVER; a release gives MOUSE_UP, and CLICK when it is over the
    /// object that got the press. With captureMouseMouveEvents on, ENTER and EXIT follow the
    /// pointer. Created on first use and kept across scenes.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        private static MouseEventProccessor instance;

        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject holder = new GameObject("MouseEventProccessor");
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<MouseEventProccessor>();
                }

                return instance;
            }
        }

        public bool captureMouseMouveEvents;

        private GameObject pressed;
        private GameObject hovered;

        /// <summary>
        /// The object whose enabled collider holds the point; the nearest to the camera, then the
        /// one drawn on top, where several do.
        /// </summary>
        private static GameObject ObjectUnder(Vector3 screenPosition)
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }

            Vector2 point = cam.ScreenToWorldPoint(screenPosition);
            Collider2D hit = Physics2D.OverlapPointAll(point)
                .OrderBy(c => c.transform.position.z)
                .ThenByDescending(c => c.GetComponent<SpriteRenderer>() != null ? c.GetComponent<SpriteRenderer>().sortingOrder : 0)
                .FirstOrDefault();
            return hit != null ? hit.gameObject : null;
        }

        private void Update()
        {
            GameObject under = ObjectUnder(Input.mousePosition);

            if (captureMouseMouveEvents && under != hovered)
            {
                Send(hovered, MouseEventType.EXIT);
                Send(under, MouseEventType.ENTER);
            }

            hovered = under;

            if (Input.GetMouseButtonDown(0))
            {
                pressed = under;
                Send(under, MouseEventType.MOUSE_DOWN);
                Send(under, MouseEventType.OVER);
            }

            if (Input.GetMouseButtonUp(0))
            {
                Send(under, MouseEventType.MOUSE_UP);
                if (under != null && under == pressed)
                {
                    Send(under, MouseEventType.CLICK);
                }

                pressed = null;
            }
        }

        private static void Send(GameObject target, MouseEventType type)
        {
            if (target == null)
            {
                return;
            }

            foreach (MonoBehaviour listener in target.GetComponents<MonoBehaviour>())
            {
                if (listener != null && listener.enabled && listener is IMouseEventListener mouseListener)
                {
                    mouseListener.OnMouseEvent(type);
                }
            }
        }
    }
}
