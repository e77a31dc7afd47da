/*
 * A pause panel that lists the bus stops and can preview one. Show freezes time and refreshes
 * every entry. Choosing an entry hides the panel but keeps time frozen, turns off the follower
 * camera and hides the UI. The camera then pans to the stop, waits, and pans back on unscaled
 * time. Hide finally restores time scale 1, camera following, UI and indicators.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.UI;

public class GPSPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject[] indicators;
    [SerializeField]
    private GameObject uiManager;
    [SerializeField]
    private Bus bus;
    [SerializeField]
    private GameObject root;

    [SerializeField]
    private GPSEntry entryPrefab;

    [SerializeField]
    private Transform entryParent;

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private BusStop[] stations;

    private List<GPSEntry> gpsEntries = new List<GPSEntry>();

    [SerializeField]
    private float transitionDuration = 0.5f; // Time to transition to the target location

    [SerializeField]
    private float waitDuration = 3f; // Time to wait at the target location

    private void Start()
    {
        closeButton.onClick.AddListener(() =>
        {
            Hide();
        }
        );

        // Entries are built once, in station order. The closing Hide also sets time scale back to
        // 1.
        CreateEntries();
    }
    private void CreateEntries()
    {
        for (int i = 0; i < stations.Length; i++)
        {
            var station = stations[i];
            var entry = Instantiate(entryPrefab, entryParent);
            entry.OnShowStation += HandleShowStation;
            // Station labels count from 1, so the first stop reads "Stația 1".
            var stationName = $"Stația {i + 1}";
            var awaitingChilds = station.WaitingChildren;

            entry.Init(station, stationName, awaitingChilds);
            gpsEntries.Add(entry);
        }
        Hide();
    }

    private void HandleShowStation(BusStop station)
    {
        // Passing false keeps the game paused for the whole preview.
        Hide(false);
        // The follower camera is off so it cannot pull the camera back during the pan.
        Camera.main.GetComponent<FollowerCam>().enabled = false;
        Vector3 targetPosition = station.transform.position;
        // Keeps the camera's depth at -10 rather than taking the stop's z.
        targetPosition.z = -10;
        uiManager.SetActive(false);
        foreach (var indicator in indicators)
        {
            indicator.SetActive(false);
        }

        StartCoroutine(SmoothTransition(targetPosition));
    }

    private IEnumerator SmoothTransition(Vector3 targetPosition)
    {
        // Move to the station
        Transform cameraTransform = Camera.main.transform;
        // The return point is wherever the camera was when the preview began.
        Vector3 startPosition = cameraTransform.position;
        float elapsedTime = 0f;

        // Time is frozen here, so scaled deltaTime would be 0 and this loop would never end. With
        // a duration of 0.5, the pan takes half a real second.
        while (elapsedTime < transitionDuration)
        {
            cameraTransform.position = Vector3.Lerp(startPosition, targetPosition, elapsedTime / transitionDuration);
            elapsedTime += Time.unscaledDeltaTime; // Use unscaled time to work during pause
            yield return null;
        }
        cameraTransform.position = targetPosition; // Ensure final position is exact
        // A realtime wait for the same reason, since a scaled wait never finishes while time scale
        // is 0.
        yield return new WaitForSecondsRealtime(waitDuration); // Wait at the target

        // Return to the bus
        elapsedTime = 0f;
        while (elapsedTime < transitionDuration)
        {
            cameraTransform.position = Vector3.Lerp(targetPosition, startPosition, elapsedTime / transitionDuration);
            elapsedTime += Time.unscaledDeltaTime;
            yield return null;
        }

        cameraTransform.position = startPosition;
        Camera.main.GetComponent<FollowerCam>().enabled = true;
        Hide();
        uiManager.SetActive(true);
        foreach (var indicator in indicators)
        {
            indicator.SetActive(true);
        }
    }

    public void Show()
    {
        root.SetActive(true);

        foreach (var entry in gpsEntries)
        {
            entry.OnOpen();
        }

        // Pauses the scene until Hide runs with its default argument.
        Time.timeScale = 0f;
    }

    private void Hide(bool resetTimeScale = true)
    {
        if (resetTimeScale)
        {
            Time.timeScale = 1f;
        }
        root.SetActive(false);
    }
}
