/*
 * Types the generic mouse-event component so handlers receive TrainTicketPrefabScript senders.
 */
using UnityEngine;
using EduUtils.Events;

public class TicketMouseEvent : GenericMouseEvent<TrainTicketPrefabScript>
{
}
