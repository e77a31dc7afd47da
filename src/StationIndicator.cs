using System.Threading.Tasks.Sources;
using UnityEngine;

/// <summary>
/// Points an arrow at the nearest station, but only while the bus is within disableDistance of it.
/// </summary>
public class StationIndicator : MonoBehaviour
{
    [SerializeField] private Transform[] stations;   
    [SerializeField] private Transform closestStation;   
    [SerializeField] private SpriteRenderer indicator;   
    [SerializeField] private Camera mainCamera;

    [SerializeField] private float edgeBuffer = 10f;
    [SerializeField] private float disableDistance = 25f;

    private Bus bus;


    private void Start()
    {
        bus = FindAnyObjectByType<Bus>();
    }

    void Update()
    {       
        closestStation = GetClosestStation();
      // When the bus is 25 units or more away from the nearest station, the arrow hides.
      if(bus != null && closestStation != null && Vector3.Distance(bus.transform.position, closestStation.position) >= disableDistance)
        {
            indicator.enabled = false;
            return;
        }

        if (closestStation == null)
        {
            indicator.enabled = false;
            return;
        }
        // Konwersja pozycji stacji na pozycję ekranu
        Vector3 screenPos = EduUtils.Common.EDUCam.Instance.attachedCamera.WorldToScreenPoint(closestStation.position);

        // Sprawdzanie, czy stacja jest w zasięgu widoku
        if (screenPos.z > 0 && screenPos.x > 0 && screenPos.x < Screen.width && screenPos.y > 0 && screenPos.y < Screen.height)
        {
            // Stacja jest w widoku - wyłączamy sprite
            indicator.enabled = false;
        }
        else
        {
            // Stacja jest poza zasięgiem - włączamy sprite
            indicator.enabled = true;

            // Obliczenie kierunku do stacji
            Vector3 direction = (closestStation.position - mainCamera.transform.position).normalized;

            // Obliczenie pozycji strzałki na brzegu ekranu
            Vector3 edgePosition = new Vector3(Screen.width, Screen.height, 0) / 2 + new Vector3(direction.x, direction.y, 0) * 500; // Kierunek w płaszczyźnie ekranu
            edgePosition.x = Mathf.Clamp(edgePosition.x, edgeBuffer, Screen.width - edgeBuffer);
            edgePosition.y = Mathf.Clamp(edgePosition.y, edgeBuffer, Screen.height - edgeBuffer);

            // Przenieś na stałą pozycję Z i obróć strzałkę w kierunku stacji
            Vector3 worldPos = mainCamera.ScreenToWorldPoint(edgePosition);
            worldPos.z = 0; // Zmieniamy na odpowiednią głębokość, by strzałka była na powierzchni 2D.

            // Ustawienie pozycji i rotacji strzałki
            indicator.transform.position = worldPos;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            indicator.transform.rotation = Quaternion.Euler(0, 0, angle - 90f);
        }
    }

    private Transform GetClosestStation()
    {
        Transform closestStation = null;
        // With an empty stations array this returns null, and the arrow is hidden.
        float closestDistance = Mathf.Infinity;

        foreach (var station in stations)
        {
            float distance = Vector3.Distance(bus.transform.position, station.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestStation = station;
            }
        }

        return closestStation;
    }
}
