/*
 * Specializes the generic mouse event component so that handlers receive FormSideBox targets.
 */
using EduUtils.Events;
using UnityEngine;
using UnityEngine.EventSystems;

public class FormSideBoxEvent : GenericMouseEvent<FormSideBox> {
}
