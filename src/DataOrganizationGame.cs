/*
 * Runs a chart-matching round: each fruit box shows an amount and holds a percentage, and the
 * player selects a box, then clicks the chart part with the same percentage. DoAsk generates a
 * number, splits it by fixed percentages and writes the shares into shuffled boxes.
 * HandlePartClick compares the selected box with the clicked part, moving a copy of the fruit onto
 * the part on a match or costing a life otherwise. Once every box is found OnFinish ends the game
 * or fades, and OnFade builds the next round on VISIBLE and unlocks clicks on INVISIBLE.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataOrganizationGame : CustomGameScript
{
    #region serialized fields

    [SerializeField] private GameObject stars = null;
    [SerializeField] private LifeHUD lifeHud = null;

    [SerializeField] private AudioClip hitFx = null;
    [SerializeField] private AudioClip goodFx = null;

    [SerializeField] private ParticleSystemCleaner starsFX = null;

    [SerializeField] private ChartPart[] chartParts = null;
    [SerializeField] private FruitClickableBox[] clickableBoxes = null;

    [SerializeField] private int toAsk = 0;
    [SerializeField, ReadOnly] private int asked = 0;

    #endregion

    #region private
    private bool _canClick = true;

    private List<GameObject> _fruitList = new List<GameObject>();

    private SoundManager _sManager;
    private SoundClip _hitFXClip, _goodFXClip;

    [ReadOnly, SerializeField] private int fruitIndex, number;
    [ReadOnly, SerializeField] private FruitClickableBox clickableBox;

    private int _found;

    private FadeScreen _fsScreen;

    #endregion

    #region methods

    void Start()
    {
        // Boxes and chart parts are wired in pairs by index, so chartParts needs at least as many
        // entries as clickableBoxes.
        for (int i = 0; i < clickableBoxes.Length; i++)
        {
            var box = clickableBoxes[i];
            var part = chartParts[i];

            box.FruitBoxClick += HandleBoxClick;
            part.OnPartClick += HandlePartClick;
        }

        _fsScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "fadeScreen");
        _fsScreen.FadeEvent += OnFade;

        InitializeSoundManager();

        DoAsk();
    }

    // NOTIFY

    void OnFade(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
            DoAsk();

        else if(state == FadeState.INVISIBLE)
        {
            // Clicks were locked when the previous round finished; they are unlocked only once the
            // fade has cleared.
            _canClick = true;
        }
    }

    void HandlePartClick(int percentage, ChartPart part)
    {


        // Nothing happens until a box is selected, and a wrong answer leaves the box selected so
        // another part can be tried.
        if (clickableBox == null || !_canClick)
            return;

        if (clickableBox.Percentage == percentage)
        {
            Instantiate(starsFX, part.OriginPos, Quaternion.identity);

            Debug.Log("Good!");

            clickableBox.Lock();

            // A copy of the fruit flies to the part while the box's own fruit is hidden, which
            // leaves the box free for the next round; DoAsk destroys the copies.
            var fruit = Instantiate(clickableBox.FruitSequence, clickableBox.FruitSequence.transform.position, Quaternion.identity);


            _fruitList.Add(fruit.gameObject);

            clickableBox.FruitSequence.gameObject.SetActive(false);
            clickableBox = null;

            var fruitRenderer = fruit.CurrentChild.GetComponent<SpriteRenderer>();
            var order = fruitRenderer.sortingOrder;
            // Raising the sorting order by one draws the moving copy above sprites at its original
            // order until the move completes and the order is restored.
            fruitRenderer.sortingOrder += 1;

            var toMove = part.OriginPos;
            _found++;

            _goodFXClip.Play();

            fruit.transform.DOMove(toMove, .5f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                fruitRenderer.sortingOrder = order;

                // The _canClick check lets only the first completed move end the round.
                if (_found >= clickableBoxes.Length && _canClick)
                {
                    Debug.Log("END LEVEL!");
                    stars.SetActive(true);

                    _canClick = false;

                    Invoke("OnFinish", 2.0f);
                }
            });

            return;
        }

        Debug.Log("Bad!");

        if(lifeHud.decreaseLifes() <= 0)
        {
            Debug.Log("END GAME BAD!");
            die(0);
            return;
        }

        _hitFXClip.Play();
    }

    void OnFinish()
    {
        if (asked >= toAsk)
        {
            Debug.Log("GAME DONE!");
            die(1);
            return;
        }

        _fsScreen.FadeInOut(.7f, .5f);

    }

    void HandleBoxClick(FruitClickableBox clckBox)
    {
        foreach (var other in clickableBoxes)
            if (other != clckBox)
                other.Unselect();

        clickableBox = clckBox;
    }

    void InitializeSoundManager()
    {
        SoundManager.reset();

        _sManager = SoundManager.getInstance();
        _hitFXClip = _sManager.addSound(hitFx, "SFX");
        _goodFXClip = _sManager.addSound(goodFx, "SFX");
    }

    void DoAsk()
    {
        foreach (var f in _fruitList)
            Destroy(f);
        _fruitList.Clear();

        // GenerateAndAllocateNumbers begin = genera un numero random fra due estremi --ex. Random(1000, 9999);
        // GenerateAndAllocateNumbers end   = assegna ad un array di interi delle percentuali del numero generato moltiplicati per le percentuali nell'array di interi
        #region logica

        // get the random number + array of allocations
        var tuple = NumberAllocator.GenerateAndAllocateNumbers(1000, 9999, 45, 12, 4, 14, 25);

        Debug.Log("Generated number: " + tuple.Item1);

        // pick random fruits and shuffle the boxes
        var rand = new Randomizer(clickableBoxes[0].FruitSequence.children, false);
        ArrayUtils.randomize(ref clickableBoxes);

        // Example: with 2000 generated, the five shares are 900, 240, 80, 280 and 500; the loop
        // needs at least five boxes, and the shuffle above decides which box gets which share.
        for (int i = 0; i < tuple.Item3.Length; i++)
        {
            Debug.Log($"nr{i + 1} ({tuple.Item3[i]}%): {tuple.Item2[i]}");

            clickableBoxes[i].Set(rand.getRandom(), tuple.Item2[i], tuple.Item3[i]);
        }

        _found = 0;

        asked++;

        #endregion
    }

    #endregion
}
