/*
 * Singleton holding tuning values for the candy game: explosion and fall durations, selection
 * scale and animation length, and start and remix flags. A scene instance claims the static slot
 * in Awake and frees it in OnDestroy; when none exists, getInstance creates a new GameObject that
 * carries the defaults.
 */
using UnityEngine;

public class CandyCrushConfig : MonoBehaviour
{
    public static CandyCrushConfig getInstance()
    {
        if (instance == null)
        {
            Debug.Log("Creating default config!");

            GameObject gameObject = new GameObject();
            gameObject.name = "CandyCrushConfig";
            instance = gameObject.AddComponent<CandyCrushConfig>();
        }

        return instance;
    }

    public float explosionLength = 0.8f;
    public bool startFilled = false;
    public bool canHaveIntialMatches = false;
    public Vector3 selectedScale = new Vector3(0.9f, 0.9f, 0.9f);
    public float selectedAnimLength = .25f;
    public float candyFallSpeed = .25f;

    public bool RemixOnNoMoves = true;

    private static CandyCrushConfig instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
