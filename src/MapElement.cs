/*
 * Tracks whether the bus is inside this element's trigger: isTrigger becomes false when an object
 * tagged bus enters and true again when it leaves. Entries while it is already false are ignored.
 * Each handler sits on its own ColliderEventSystem component.
 */
using EduUtils.Events;
using UnityEngine;

public class MapElement : MonoBehaviour
{
    [SerializeField] [ReadOnly] private bool isTrigger;
    // Start is called before the first frame update
    private void Start()
    {
        isTrigger = true;
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += HandleTriggerEnter;
        gameObject.AddComponent<ColliderEventSystem>().TriggerExited += HandleTriggerExit;

    }

    private void HandleTriggerExit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.CompareTag("bus"))
        {
            isTrigger = true;
        }
    }

    private void HandleTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!isTrigger)
            return;

        if (other.CompareTag("bus"))
        {
            isTrigger = false;         
        }
    }


}
