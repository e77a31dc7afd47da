/*
 * Acts as a chapter game button. A single click raises OnCapClick with the button itself, and a
 * double click loads the Intro level. Start also derives an intro key from the object's name.
 */
using System;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.Navigation;

using UnityEngine;
using UnityEngine.Events;

public class Mate3CapGameButton : MonoBehaviour
{
    public event UnityAction<Mate3CapGameButton> OnCapClick;

    public string Intro { get; private set; }

    // Use this for initialization
    void Start()
    {
        MouseEventSystem mouse = gameObject.AddComponent<MouseEventSystem>();
        // Double clicks are raised only when asked for; a double click opens the Intro.
        mouse.hasDoubleClick = true;
        mouse.MouseEvent += OnClick;
        SetIntro();
    }

    private void SetIntro()
    {
        // "cap3game2" becomes "32" and then "c3i2". Only the first two remaining characters are
        // used.
        string numberString = name.Replace("cap", "").Replace("game","");
        Intro = string.Format("c{0}i{1}",numberString[0], numberString[1]);
    }
    
    private void OnClick(GameObject target, MouseEventType eventType)
    {
        if(eventType == MouseEventType.DOUBLE_CLICK)
        {
            Navigator.getInstance().LoadLevel("Intro");
            return;
        }

        if (eventType == MouseEventType.CLICK)
        {
            OnCapClick?.Invoke(this);
        }
    }
}
