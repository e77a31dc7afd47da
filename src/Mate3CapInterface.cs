/*
 * Drives the chapter screen. Start activates the current chapter object, sorts its Element
 * children into games and lessons, wires their clicks and moves an indicator to the active
 * element. Setting ActiveELement always repositions the indicator through JumpTo. SelectActive
 * picks the element that matches the chapter's current action and can skip non-visual actions.
 * Play stores the intro key and the game name in PlayerPrefs, which the Intro scene reads back,
 * and then loads the Intro level.
 */
using System.Collections.Generic;
using EduUtils.Sound;
using MathUtil;
using UnityEngine;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.InterfacePlayList;
using System;
using EduUtils.Events;
using EduUtils.Interface.Navigation;

public class Mate3CapInterface : MonoBehaviour
{
    public GameObject backButton;
    public Indicator indicator;

    public GameObject playButton;

    public GameObject[] capitols;

    protected List<Element> lessonElements = new List<Element>();
    protected List<Element> gameElements = new List<Element>();

    /// <summary>
    /// List.ToArray returns a new array, so callers cannot change the internal list through it.
    /// </summary>
    public Element[] currentCapitolElements
    {
        get
        {
            return _currentCapitolElements.ToArray();
        }
    }


    private Element _activeElement;
    private List<Element> _currentCapitolElements = new List<Element>();

    public bool skipNoneVisual;

    /// <summary>
    /// The setter moves the indicator at once, so assigning requires indicator and a non-null
    /// element.
    /// </summary>
    public Element ActiveELement
    {
        get { return _activeElement; }
        set
        {
            _activeElement = value;

            JumpTo();
        }
    }

    public AudioClip[] capitolInterfaceSounds;

    protected virtual void Start()
    {
        GameObject targetCapitol = null;
        // In the editor with no chapter chosen (index -1), this falls back to the first chapter.
        // Otherwise the index is used directly.
        if (ActionList.currentChapterIndex == -1 && Application.isEditor)
        {
            targetCapitol = capitols[0];
        }
        else
        {
            targetCapitol = capitols[ActionList.currentChapterIndex];
        }

        targetCapitol.SetActive(true);

        // Only direct children are scanned, and children without an Element are ignored.
        foreach (Transform t in targetCapitol.transform)
        {
            Element e = t.gameObject.GetComponent<Element>();
            if (e != null)
            {
                if (e.type == CapElementType.GAME)
                {
                    gameElements.Add(e);
                }
                else
                {
                    lessonElements.Add(e);
                }

                MouseEventSystem mouseEventSystem = e.gameObject.GetOrAddComponent<MouseEventSystem>();
                // Double clicks are requested so that doElementClick can start play on a double
                // click.
                mouseEventSystem.hasDoubleClick = true;
                mouseEventSystem.MouseEvent += doElementClick;
                _currentCapitolElements.Add(e);
            }
        }
        
        SoundManager.getInstance().addSounds(capitolInterfaceSounds, SoundManager.getInstance().getLayerByName("VOICE"));
        
        // Requires at least one game element. The first game is a default that SelectActive may
        // then replace.
        ActiveELement = gameElements[0];
        SelectActive();


        backButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += handleGoBack;
        playButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += handlePlay;
    }

    protected void SelectActive()
    {
        // When there is no current action, this falls back to the action before currentIndex.
        InterfaceAction ia = ActionList.currentChapter.CurrentAction;
        if (ia == null)
        {
            ia = ActionList.currentChapter.getActionAt(ActionList.currentChapter.currentIndex - 1);
        }

        // With no action at all, the first lesson is selected.
        if(ia == null)
        {
            ActiveELement = lessonElements[0];
            return;
        }

        // With skipping on, the chapter advances past non-visual actions. If NextAction returns
        // false, the method returns and the earlier selection (the first game) stays.
        if (ia.subType == ActionSubType.NON_VISUAL && skipNoneVisual)
        {
            bool skipped = false;
            while (ia.subType == ActionSubType.NON_VISUAL && !skipped)
            {
                skipped = !ActionList.currentChapter.NextAction();
                if (!skipped)
                {
                    ia = ActionList.currentChapter.getActionAt(ActionList.currentChapter.currentIndex - 1);
                }
                else
                {
                    return;
                }   
            }
        }
        
        // Lessons are searched before games, so a lesson wins when both match the action's name.
        foreach (Element element in lessonElements)
        {
            if (element.isSameElementMetadata(ia.parseName()))
            {
                ActiveELement = element;
                return;
            }
        }

        foreach (Element element in gameElements)
        {
            if (element.isSameElementMetadata(ia.parseName()))
            {
                ActiveELement = element;
                return;
            }
        }
    }

    protected void handleGoBack(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            Navigator.getInstance().LoadLevel("Interface");
        }
    }

    private void SetIntro()
    {
        // Uses the same name scheme as Mate3CapGameButton: "cap3game2" gives "c3i2". Both keys are
        // written here because Intro reads "Intro" and "Game".
        string numberString = _activeElement.name.Replace("cap", "").Replace("game", "");
        string intro = string.Format("c{0}i{1}", numberString[0], numberString[1]);
        PlayerPrefs.SetString("Intro", intro);
        PlayerPrefs.SetString("Game", _activeElement.name);
    }


    protected virtual void handlePlay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            SetIntro();
            Navigator.getInstance().LoadLevel("Intro");
        }
    }

    protected virtual void doElementClick(GameObject targetObject, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            ActiveELement = targetObject.GetComponent<Element>();
        }

        if (type == MouseEventType.DOUBLE_CLICK)
        {
            // handlePlay works on _activeElement, not on its target, so this starts whichever
            // element is currently active.
            handlePlay(targetObject, MouseEventType.CLICK);
        }
    }

    void JumpTo()
    {
        // The indicator moves to the element's position and is then told which element it now
        // marks.
        indicator.gameObject.transform.position = _activeElement.gameObject.transform.position;
        indicator.UpdateIndicator(ActiveELement);
    }

    void Update()
    {

    }

}
