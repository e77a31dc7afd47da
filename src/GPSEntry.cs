/*
 * One row of the GPS panel for a bus stop. Init binds the stop and its label. OnOpen refreshes the
 * bar and the waiting text, and the location button raises OnShowStation with the bound stop.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GPSEntry : MonoBehaviour
{
    [SerializeField]
    private TMP_Text stationNameText;

    [SerializeField]
    private TMP_Text awaitingChildText;

    [SerializeField]
    private Slider bar;

    [SerializeField]
    private Button locationButton;

    private BusStop busStop;

    public event UnityAction<BusStop> OnShowStation;

    private void Start()
    {
        locationButton.onClick.AddListener(ShowStation);
    }

    public void Init(BusStop station, string stationName, int awaitingChilds)
    {
        busStop = station;
        stationNameText.SetText(stationName);
        awaitingChildText.SetText(awaitingChilds.ToString());
        // The stop bar runs from 0 to 100 and the slider from 0 to 1, so 40 percent becomes 0.4.
        // OnOpen also needs Init to have run first, or busStop is null.
        bar.value = busStop.Bar.precentage / 100f;
    }

    public void OnOpen()
    {
        bar.value = busStop.Bar.precentage / 100f;
        awaitingChildText.SetText($"Așteaptă {busStop.WaitingChildren} copii!");
    }

    private void ShowStation()
    {
        OnShowStation?.Invoke(busStop);
    }
}
