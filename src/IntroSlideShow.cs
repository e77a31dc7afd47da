/*
 * On start, hides the left arrow and shows the right one, which is the arrow state for the first
 * slide.
 */
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using UnityEngine;

public class IntroSlideshow : MonoBehaviour
{
    [SerializeField]
    private GameObject leftArrow, rightArrow;

    [SerializeField]
    private SpriteRenderer slideRenderer;

    // Use this for initialization
    void Start ()
    {
        leftArrow.SetActive(false);
        rightArrow.SetActive(true);
    }	
}
