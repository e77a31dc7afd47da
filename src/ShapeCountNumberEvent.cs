/*
 * Mouse event component whose handlers receive a FormCompareFractionNumber button as their target.
 */
using UnityEngine;
using EduUtils.Events;

public class ShapeCountNumberEvent : GenericMouseEvent<FormCompareFractionNumber>
{
}
