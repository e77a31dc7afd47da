/*
 * Types the generic mouse-event component so handlers receive ButtonCountBallsGame senders.
 */
using UnityEngine;
using EduUtils.Events;

public class ButtonCountMouseEvent : GenericMouseEvent<ButtonCountBallsGame>
{
}
