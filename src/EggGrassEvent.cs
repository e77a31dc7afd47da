/*
 * Typed mouse-event component that reports egg clicks with the clicked EggGrass as target.
 */
using EduUtils.Events;
using UnityEngine;

public class EggGrassEvent : GenericMouseEvent<EggGrass>
{

}
