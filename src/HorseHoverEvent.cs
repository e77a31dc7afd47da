/*
 * Mouse event component whose handlers receive a HorseHover as their target.
 */
using UnityEngine;
using EduUtils.Events;

public class HorseHoverEvent : GenericMouseEvent<HorseHover>
{

}
