/*
 * Makes its GameObject a close button. Start attaches a mouse listener, and a click loads the
 * level named "Interface_Capitol".
 */
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using UnityEngine;

public class Mate3GameCloseButton : MonoBehaviour
{
    private void Start()
    { 
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnClick;
    }

    private void OnClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            Navigator.getInstance().LoadLevel("Interface_Capitol");
        }
    }
}
