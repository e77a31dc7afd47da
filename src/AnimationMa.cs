/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;

public class AnimationMa : MonoBehaviour
{
}
