/*
 * Binds the generic mouse event to ChairButtonController so handlers receive the controller.
 */
using EduUtils.Events;
using UnityEngine;

public class ChairButtonEvent : GenericMouseEvent<ChairButtonController>
{
}
