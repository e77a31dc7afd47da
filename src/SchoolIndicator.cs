using UnityEngine;

/// <summary>
/// Points an edge-of-screen arrow toward the school while the school is off camera.
/// </summary>
public class SchoolIndicator : MonoBehaviour
{
    [SerializeField] private Transform schoolTransform;   
    [SerializeField] private SpriteRenderer indicatorRenderer;
    
    [SerializeField] private float edgeBuffer = 10f;

    void Update()
    {
        // Konwersja pozycji szkoły na pozycję ekranu
        Vector3 screenPos = Camera.main.WorldToScreenPoint(schoolTransform.position);

        // Sprawdzanie, czy szkoła jest w zasięgu widoku
        if (screenPos.z > 0 && screenPos.x > 0 && screenPos.x < Screen.width && screenPos.y > 0 && screenPos.y < Screen.height)
        {
            // Szkoła jest w widoku - wyłączamy sprite
            indicatorRenderer.enabled = false;
        }
        else
        {
            // Szkoła jest poza zasięgiem - włączamy sprite
            indicatorRenderer.enabled = true;

            // Obliczenie kierunku skoro szkoły
            Vector3 direction = (schoolTransform.position - Camera.main.transform.position).normalized;

            // Obliczenie pozycji strzałki na brzegu ekranu
            Vector3 edgePosition = new Vector3(Screen.width, Screen.height, 0) / 2 + new Vector3(direction.x, direction.y, 0) * 1080; // Kierunek w płaszczyźnie ekranu
            // The 1080 pixel reach places the arrow beyond most screens; the clamp then pins it to
            // the border less edgeBuffer. On a 1920x1080 screen with direction (1,0), x = 960 +
            // 1080 = 2040, which clamps to 1910.
            edgePosition.x = Mathf.Clamp(edgePosition.x, edgeBuffer, Screen.width - edgeBuffer);
            edgePosition.y = Mathf.Clamp(edgePosition.y, edgeBuffer, Screen.height - edgeBuffer);

            // Przenieś na stałą pozycję Z i obróć strzałkę w kierunku szkoły
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(edgePosition);
            worldPos.z = 0; // Zmieniamy na odpowiednią głębokość, by strzałka była na powierzchni 2D.

            // Ustawienie pozycji i rotacji strzałki
            indicatorRenderer.transform.position = worldPos;
            // Subtracting 90 degrees makes the sprite's up axis face the target, because Atan2
            // measures its angle from +x.
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            indicatorRenderer.transform.rotation = Quaternion.Euler(0, 0, angle - 90f);
        }
    }
}
