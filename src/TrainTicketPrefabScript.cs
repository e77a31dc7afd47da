using UnityEngine;

/// <summary>
/// Marks a train ticket, so TicketMouseEvent can report its mouse events.
/// </summary>
public class TrainTicketPrefabScript : MonoBehaviour
{
}
