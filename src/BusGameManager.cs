/*
 * Keeps score for the bus game as a single shared instance. Happiness stays within 0 to 100. Each
 * delivered child adds pointsPerChild, and LoseHappiness subtracts penalties. Update ends the game
 * with die(0) once happiness hits 0. Delivering childsToDeliver children in total ends it with
 * die(1). Sounds are registered in Start and played on pickups, deliveries and losses.
 */
using EduUtils.Sound;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class BusGameManager : CustomGameScript
{
    [SerializeField]
    private AudioClip goodFXClip;

    [SerializeField]
    private AudioClip badFXClip;

    [SerializeField]
    private Bus bus;

    [SerializeField]
    private UIManager uiManager;

    [SerializeField]
    private float happiness = 100f;

    [SerializeField]
    private int pointsPerChild = 10;

    [SerializeField]
    private int pointsLostPerExpiredChild = 5;

    [SerializeField]
    private int pointsLostRunningRedLight = 10;
    public int PointsLostRunningRedLight
    {
        get => pointsLostRunningRedLight;
        private set => pointsLostRunningRedLight = value;
    }

    /// <summary>
    /// The first instance to wake claims this. Any later one destroys its own GameObject, so Bus
    /// and BusStop always reach the first manager.
    /// </summary>
    public static BusGameManager Instance;

    [SerializeField]
    private int childsToDeliver = 0;
    [SerializeField]
    [ReadOnly]
    private int totalChildrenDelivered = 0;

    public float Happiness
    {
        get => happiness;
        private set => happiness = value;
    }

    private SoundManager sManager;

    private SoundClip goodFXSoundClip;

    private SoundClip badFXSoundClip;

    public int ChildsToDeliver
    {
        get => childsToDeliver;
        private set => childsToDeliver = value;
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // The sound manager is reset before the two clips are registered as SFX.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundClip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundClip = sManager.addSound(badFXClip, "SFX");

        bus.OnChildPickUp += BusChildPickUp;
    }

    private void BusChildPickUp()
    {
        goodFXSoundClip.Play();
    }

    private void Update()
    {
        if (Happiness <= 0f)
        {
            // Once the base class flags the game dead, this skips calling die again on every later
            // frame.
            if (gameIsDead)
            {
                return;
            }

            die(0);
        }
    }

    public void DeliverChildren(int numberOfChildren)
    {
        totalChildrenDelivered += numberOfChildren;
        // At 80 happiness, 3 children at 10 points each give 110, which the clamp cuts to 100.
        Happiness += numberOfChildren * pointsPerChild;
        Happiness = Mathf.Clamp(Happiness, 0, 100);

        uiManager.OnChildsDeliver(totalChildrenDelivered);
        uiManager.OnHappinessChange();
        goodFXSoundClip.Play();

        if (totalChildrenDelivered >= childsToDeliver)
        {
            Debug.Log("END GAME!");
            die(1);
        }
    }

    public void LoseHappiness(int points)
    {
        // The penalty is clamped to 0 to 100 first, so a negative value can never raise happiness.
        Happiness -= Mathf.Clamp(points, 0, 100);
        Happiness = Mathf.Clamp(Happiness, 0f, 100f);
        uiManager.OnHappinessChange();
        badFXSoundClip.Play();
    }
}
