/*
 * Runs a side-scrolling flight: the bird waits until the first click throws it along the arrow,
 * and after that Update holds its horizontal speed at 11 while each later click spends one lift
 * arrow on an upward boost. OnBirdTrigger sorts entered triggers by tag: pickups add lift arrows,
 * hazards cost a life, "norTun" gives a stronger boost, and "racheta" carries the bird hidden and
 * immune until the rocket reports it was destroyed. Reaching endX flies the bird off screen and
 * calls die(1). Losing the last life calls die(0) once the bad effect finishes.
 */
using DraroTro.Utils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class FlyingBirdGame : CustomGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip clickFX;
    public AudioClip collectFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip bamfFX;
    public AudioClip rocketFlyFX;

    [ReadOnly]
    public bool done;

    public ParticleSystemCleaner badEffectPrefab;
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner pickupEffectPrefab;

    public Rigidbody2D bird;


    public Transform arrow;
    public GameObject[] liftArrows;

    public FollowerCam followerCam;

    public float startX;
    public float endX;

    public float mouseLaunchForce = 1000f;
    public float mouseMinY = -3.5f;
    public float mouseFlyZRotation = -60f;
    public float jumpMaxForce = 15f;

    private bool aiming = true;

    private bool isBad;

    /// <summary>
    /// While true, OnBirdTrigger ignores every trigger; it is set during a rocket ride and after
    /// reaching endX.
    /// </summary>
    public bool imune;

    /// <summary>
    /// Non-null only during a rocket ride, when Update handles the ride and returns early.
    /// </summary>
    RocketFly Rocket;

    private SoundManager sManager;
    private SoundClip clickFXClip;
    private SoundClip badFXClip;
    private SoundClip bamfFXClip;
    private SoundClip collectFXClip;
    private SoundClip rocketFlyFXClip;

    private TimeCalculator tCalc;
    public float moveTime;
    private bool isCannon;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickFXClip = sManager.addSound(clickFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        bamfFXClip = sManager.addSound(bamfFX, "SFX");
        collectFXClip = sManager.addSound(collectFX, "SFX");
        rocketFlyFXClip = sManager.addSound(rocketFlyFX, "SFX");

        tCalc = new TimeCalculator(moveTime, 1f);

        // Every trigger the bird enters goes through OnBirdTrigger, which sorts it by tag.
        bird.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += OnBirdTrigger;
    }

    void OnBirdTrigger(ColliderEventSystem eventTarget, Collider2D other)
    {

        if (imune)
        {
            return;
        }

        if (other.tag == "aripi")
        {
            Debug.Log("Collect lift arrow");

            //play effect                        
            Instantiate(pickupEffectPrefab, other.transform.position, Quaternion.identity);

            Destroy(other.gameObject);
            sManager.Play(collectFXClip);
            setLiftArrowCount(getLiftArrowCount() + 1);
        }

        if (other.tag == "norFulger" || other.tag == "paper" || other.tag == "zmeu")
        {
            // Turning off the hazard's collider stops the same object from taking a second life.
            other.enabled = false;
            TakeLife();
        }

        if (other.tag == "norTun")
        {
            Destroy(other.gameObject);
            // addJump reads isCannon in place of its own parameter, so the flag is set around the
            // call to pick the bamf sound.
            isCannon = true;
            addJump(jumpMaxForce * 1.25f);
            isCannon = false;
        }

        if (other.tag == "racheta")
        {

            other.enabled = false;
            Rocket = other.GetComponent<RocketFly>();
            Rocket.Fly();
            imune = true;
            // Zero velocity and kinematic mode stop physics from moving the bird while it is
            // parented to the rocket.
            bird.velocity = Vector2.zero;
            bird.isKinematic = true;
            bird.transform.SetParent(other.transform);

            var childrens = bird.GetComponentsInChildren<SpriteRenderer>();
            foreach(var child in childrens)
            {
                // Clear sprites hide the bird during the ride, and white restores them afterwards.
                child.color = Color.clear;
            }

            followerCam.target = other.transform;
        }

    }

    // Update is called once per frame
    void Update()
    {

        if (Rocket != null)
        {
            if(!sManager.IsPlaying(rocketFlyFXClip))
            {
                sManager.Play(rocketFlyFXClip);
            }

            if (Rocket.destroyed)
            {
                sManager.StopAll();

                Rocket = null;
                aiming = false;
                bird.isKinematic = false;
                bird.transform.parent = null;
                followerCam.target = bird.transform;
                imune = false;
                bird.GetComponent<PolygonCollider2D>().enabled = true;
                bird.GetComponent<ObjectSequence>().enabled = true;

                var childrens = bird.GetComponentsInChildren<SpriteRenderer>();
                foreach (var child in childrens)
                {
                    child.color = Color.white;
                }


                // A zero override means addJump uses jumpMaxForce.
                addJump(0);
            }
           

            return;
        }

        

        if (done)
        {
            return;
        }

        // At the finish, physics is stopped and Move's tweens take over the bird.
        if (bird.transform.position.x >= endX && !done)
        {
            done = true;
            imune = true;
            bird.isKinematic = true;
            bird.velocity = Vector2.zero;
            Move();
            return;
        }

        // Click or touch input
        if (aiming && Input.GetMouseButtonDown(0))
        {

            // Clearing aiming sends later clicks to the lift-arrow branch below.
            aiming = false;
            bird.isKinematic = false;
            bird.transform.parent = null;

            followerCam.enabled = true;

            sManager.Play(bamfFXClip);

            Geom.launchObj(bird.gameObject, arrow.position, arrow.GetChild(0).position, mouseLaunchForce);

            bird.transform.DORotate(new Vector3(0, 0, mouseFlyZRotation), 1.5f, RotateMode.Fast).SetEase(Ease.Linear);



        }
        else if (!aiming)
        {

            bool throwArrow = false;
            if (Input.GetMouseButtonDown(0) && getLiftArrowCount() > 0)
            {
                setLiftArrowCount(getLiftArrowCount() - 1);
                addJump();
            }

            // Move in the X axis.            
            if (bird.velocity.x != 11f)
            {
                Vector2 velocity = bird.velocity;
                velocity.x = 11f;
                bird.velocity = velocity;
            }
            // Fell to the ground.
            if (bird.transform.position.y < mouseMinY && !throwArrow && !isBad)
            {
                addJump(jumpMaxForce * 1.25f);
                isBad = true;
                TakeLife();

            }

            if (bird.transform.position.y > mouseMinY && isBad)
            {
                isBad = false;
            }

        }

    }


    void Move()
    {

        followerCam.enabled = false;

        // The bird first moves vertically to the camera's height, then tweens to x = 400 over 3 s,
        // then the round ends with die(1).
        float inTime = tCalc.calcTime(bird.transform.localPosition, new Vector3(bird.transform.localPosition.x, followerCam.transform.position.y));

        bird.transform.DOMoveY(followerCam.transform.position.y, inTime).SetEase(Ease.Linear).OnComplete(() => {
            bird.transform.DOMoveX(400, 3).SetEase(Ease.Linear).OnComplete(()=> {
                
                bird.transform.DOKill();
                die(1);

            });
        });
    }

    void TakeLife()
    {
        Debug.Log("take life!");

        sManager.Play(badFXClip);

        ParticleSystemCleaner effect = Instantiate(badEffectPrefab, bird.transform.position, Quaternion.identity);
        // At zero lives the bird is destroyed and done stops Update, and die(0) waits for the
        // effect's ParticleSystemDone.
        if (lifeHUD.decreaseLifes() == 0)
        {
            effect.ParticleSystemDone += badEffectDone;
            done = true;
            Destroy(bird.gameObject);            
            Debug.Log("END GAME BAD");
        }
    }

    void badEffectDone(ParticleSystemEvent target)
    {
        die(0);
    }

    /// <summary>
    /// Counts active arrows from the start and stops at the first inactive one; for example,
    /// active, active, inactive, active gives 2.
    /// </summary>
    int getLiftArrowCount()
    {
        int count = 0;
        for (int i = 0; i < liftArrows.Length; i++)
        {
            if (liftArrows[i].activeSelf)
                count++;
            else
                return count;
        }
        return count;
    }

    /// <summary>
    /// Clamps to 0..Length and turns on only the first count arrows; for example, 3 arrows with
    /// count 5 gives all 3 on.
    /// </summary>
    void setLiftArrowCount(int count)
    {
        if (count < 0)
            count = 0;
        if (count > liftArrows.Length)
            count = liftArrows.Length;

        for (int i = 0; i < liftArrows.Length; i++)
        {
            if (i < count)
            {
                liftArrows[i].SetActive(true);
            }
            else
            {
                liftArrows[i].SetActive(false);
            }
        }
    }

    void addJump(float overwrideForce = 0, bool cannon = false)
    {
        cannon = isCannon;

        // The force that would produce the current upward speed in one physics step: for v.y =
        // -0.5, dt 0.02 and mass 1 that is -25, so a jump of 15 adds 40.
        float currentForce = bird.velocity.y / Time.fixedDeltaTime * bird.mass;

        float jumpForce = jumpMaxForce;

        if (overwrideForce != 0)
        {
            jumpForce = overwrideForce;
        }

        // A bird already rising faster than the jump would push it gets no force and no sound.
        if ((jumpForce - currentForce) > 0)
        {
            sManager.Play(cannon ? bamfFXClip : clickFXClip);
            bird.AddForce(new Vector2(0, jumpForce - currentForce));
        }        
    }

}
