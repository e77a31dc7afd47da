/*
 * Typed mouse-event component that passes the FormFractionNumber under the pointer to its
 * listeners.
 */
using EduUtils.Events;
using UnityEngine;

public class FormFractionNumberEvent : GenericMouseEvent<FormFractionNumber>
{
}
