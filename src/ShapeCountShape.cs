/*
 * Count that ShapeCountGameManager treats as the correct answer for this shape.
 */
using UnityEngine;
using EduUtils.Events;

public class ShapeCountShape : MonoBehaviour
{
    public int shapeCount;
}
