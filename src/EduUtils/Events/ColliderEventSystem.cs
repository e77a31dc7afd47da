/*
 * Turns the 2D trigger enter, trigger exit and collision enter messages of its own object into C#
 * events. Each event passes this component and the other collider, so listeners need no physics
 * callbacks of their own. A message with no subscriber does nothing. Unity sends these messages
 * only when one of the two objects has a Rigidbody2D.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    /// <summary>
    /// Raises the 2D trigger and collision messages of its object as events.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public event UnityAction<ColliderEventSystem, Collider2D> TriggerEntered;
        public event UnityAction<ColliderEventSystem, Collider2D> TriggerExited;
        public event UnityAction<ColliderEventSystem, Collider2D> ColliderEntered;

        private void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEntered?.Invoke(this, other);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            TriggerExited?.Invoke(this, other);
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // collision.collider is the other object's collider, which matches what the trigger
            // events pass.
            ColliderEntered?.Invoke(this, collision.collider);
        }
    }
}
