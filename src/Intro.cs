/*
 * Shows intro slides chosen by the "Intro" player preference. Left and right buttons page through
 * the slides, and the continue button loads the level named by the "Game" preference. Start wires
 * the buttons, loads the sprites and shows the first one. Update hides whichever arrow cannot move
 * further.
 */
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Interface.Navigation;
using UnityEngine;

public class Intro : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer introRenderer;

    [SerializeField]
    private GameObject continueButton, leftButton, rightButton;

    [SerializeField]
    private Sprite[] introSprites;

    private int introSpriteIndex;


    // Use this for initialization
    void Start()
    {
        continueButton.AddComponent<MouseEventSystem>().MouseEvent += OnContinue;
        leftButton.AddComponent<MouseEventSystem>().MouseEvent += OnLeft;
        rightButton.AddComponent<MouseEventSystem>().MouseEvent += OnRight;
        introSprites = LoadSprites();

        LoadIntro();
    }

    private void Update()
    {
        // When no slides were found, the arrow states are left untouched.
        if (introSprites.Length == 0)
        {
            return;
        }

        // Arrows appear only when there are two or more slides. With 3 slides at index 2, left is
        // shown and right is hidden.
        leftButton.gameObject.SetActive(introSpriteIndex > 0 && introSprites.Length > 1);
        rightButton.gameObject.SetActive(introSpriteIndex < introSprites.Length - 1 && introSprites.Length > 1);
    }

    private void OnRight(GameObject target, MouseEventType eventType)
    {
        if (eventType == MouseEventType.CLICK)
        {
            introSpriteIndex++;
            // The clamp keeps the index in range, so with 3 slides, pressing right at index 2
            // stays at 2.
            introSpriteIndex = Mathf.Clamp(introSpriteIndex, 0, introSprites.Length - 1);
            introRenderer.sprite = introSprites[introSpriteIndex];
        }
    }

    private void OnLeft(GameObject target, MouseEventType eventType)
    {
        if (eventType == MouseEventType.CLICK)
        {
            introSpriteIndex--;
            introSpriteIndex = Mathf.Clamp(introSpriteIndex, 0, introSprites.Length - 1);
            introRenderer.sprite = introSprites[introSpriteIndex];
        }
    }

    /// <summary>
    /// Loads "Intro/&lt;name&gt;" and then "Intro/&lt;name&gt;_1", "_2" and so on until one is
    /// missing. The base sprite is optional, but a gap in the numbered ones ends the search, so
    /// with c0i1 and c0i1_1 present and c0i1_2 absent, c0i1_3 is never loaded.
    /// </summary>
    Sprite[] LoadSprites()
    {
        List<Sprite> sprites = new List<Sprite>();

        string introName = PlayerPrefs.GetString("Intro", "c0i1");

        Sprite firstSprite = Resources.Load<Sprite>("Intro/" + introName);

        if (firstSprite != null)
        {
            sprites.Add(firstSprite);
        }

        int i = 1;

        while(true)
        {
            string nameAtIndex = string.Format("{0}_{1}", introName, i);
            Sprite spriteAtIndex = Resources.Load<Sprite>("Intro/" + nameAtIndex);

            if (spriteAtIndex == null)
            {
                break;
            }

            sprites.Add(spriteAtIndex);

            i++;
        }

        return sprites.ToArray();
    }

    private void OnContinue(GameObject target, MouseEventType eventType)
    {
        if (eventType == MouseEventType.CLICK)
        {
            Navigator.getInstance().LoadLevel(PlayerPrefs.GetString("Game", "cap0game1"));
        }
    }

    private void LoadIntro()
    {
        // Requires introSprites to hold at least one sprite.
        introRenderer.sprite = introSprites[0];
    }
}
