/*
 * Spawns waves of waiting children at a stop, shows their count and runs a countdown bar. A wave
 * draws a random count and starts a waitTime bar that falls from 100 to 0. If the bar runs out,
 * happiness drops by the number still waiting and the stop empties. The Bus takes children through
 * PickUpChildren. Emptying the stop cancels the bar early. Either way, the next wave is scheduled
 * after a delay from the 10 to 20 randomizer.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Serialization;

public class BusStop : MapElement
{

    [SerializeField]
    private int minChildrens;

    [SerializeField]
    private int maxChildrens;

    [SerializeField]
    [ReadOnly]
    private int waitingChildren = 5;

    [SerializeField]
    private ObjectSequence waitingChildNumber;

    [SerializeField]
    private float waitTime = 30f;

    [SerializeField]
    private ScalingBar bar;

    private EduUtils.GameUtil.Randomizer waitingChildRandomizer;
    private EduUtils.GameUtil.Randomizer waitTimeRandomizer;

    public bool setWaitingChildsOnStart;

    [SerializeField]
    [ReadOnly]
    private float busDistance;

    private Bus bus;

    private Tween barTweeen;

    public int WaitingChildren
    {
        get => waitingChildren;
        private set => waitingChildren = value;
    }

    public ScalingBar Bar { get => bar; private set => bar = value; }

    private void Start()
    {
        bus = FindAnyObjectByType<Bus>();
        waitingChildRandomizer = new EduUtils.GameUtil.Randomizer(minChildrens, maxChildrens, false);

        waitTimeRandomizer = new EduUtils.GameUtil.Randomizer(10, 20, false);

        waitingChildNumber.setCurrentChildIndex(0);
        // The first wave comes at once when setWaitingChildsOnStart is set. Otherwise it waits for
        // a random delay.
        StartCoroutine(SetWaitingChilds(setWaitingChildsOnStart ? 0f : waitTimeRandomizer.getRandom(false)));
    }

    private void LateUpdate()
    {
        if (bus != null)
        {
            busDistance = Vector3.Distance(transform.position, bus.transform.position);
        }
    }


    private void StartBar()
    {
        // Writes the bar's percentage each tick, from 100 down to 0 over waitTime seconds.
        barTweeen = DOTween.To((x) =>
            {
                this.Bar.precentage = x;
            }, 100f, 0f, waitTime)
            .SetEase(Ease.Linear).OnComplete(() =>
            {
                // The penalty equals the children still waiting when time runs out.
                BusGameManager.Instance.LoseHappiness(WaitingChildren);
                waitingChildNumber.setCurrentChildIndex(0);
                WaitingChildren = 0;
                StartCoroutine(SetWaitingChilds(waitTimeRandomizer.getRandom(false)));
            });
    }

    private IEnumerator SetWaitingChilds(float delay)
    {
        yield return new WaitForSeconds(delay);
        WaitingChildren = waitingChildRandomizer.getRandom(true);
        waitingChildNumber.setCurrentChildIndex(WaitingChildren);
        StartBar();
    }

    public int PickUpChildren(int availableSeats)
    {
        if (WaitingChildren == 0)
        {
            return 0;
        }

        // With 2 free seats and 5 waiting, 2 are taken and 3 stay. The bar keeps running for those
        // 3.
        var childrenPickedUp = Mathf.Min(availableSeats, WaitingChildren);
        WaitingChildren -= childrenPickedUp;
        // The count doubles as the display's child index, so it is kept within the number of
        // display entries.
        WaitingChildren = Mathf.Clamp(WaitingChildren, 0, waitingChildNumber.children.Length);
        waitingChildNumber.setCurrentChildIndex(WaitingChildren);
        if(WaitingChildren == 0){
            // Killing the tween stops its OnComplete, so an emptied stop never costs happiness.
            barTweeen.Kill();
            StartCoroutine(SetWaitingChilds(waitTimeRandomizer.getRandom(false)));
        }

        return childrenPickedUp;
    }

    private void OnDestroy()
    {
        barTweeen?.Kill();
    }
}
