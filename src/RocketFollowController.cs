/*
 * Player-steered rocket. While the mouse button is held and fuel remains, Update pushes the
 * Rigidbody2D toward the cursor, turns the rocket toward it and drains the fuel display on a
 * timer; releasing the button switches on gravity. FixedUpdate finds fuel pads, which refill an
 * upright rocket, and the flag, which ends the level through LevelDone. It also punishes leaving
 * the play area. Crashes raise LifeEvent and hide the rocket behind an explosion, and when that
 * effect finishes Reload is raised. defeat and a disabled game stop steering, checks and crashes,
 * and arrivedDone stops steering and checks.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class RocketFollowController : MonoBehaviour
{
    public float lookSpeed;
    [ReadOnly]
    public float flySpeed;
    public float acceptedSpeed;
    public float maxGravity = 0.1f;
    public bool follow = true;

    public ObjectSequenceNumberDisplay FuelPrecentageNumber;
    public int startFuelIndex;
    public int decreaseFuelIndex;

    public ParticleSystemCleaner BoomFX;
    public Transform DangerSprite;
    public Transform boost;

    /// <summary>
    /// Countdown in seconds shared by draining in Update and refilling in FixedUpdate. Each time it
    /// reaches zero it is reset to initRate, and the fuel moves by decreaseFuelIndex.
    /// </summary>
    public float decreaseRate;
    private float initRate;
    public float moveSpeed = 0.004f;

    private int currentPrecentageNumber;
    private bool launched = false;
    private bool arrivedDone = false;
    private bool hasFuel = true;
    private bool defeat = false;
    public bool gameDone = false;
    public float maxDangerDelay;
    private float delay;
    [ReadOnly]
    public bool gameEnabled;
    public Rigidbody2D rb;
    /// <summary>
    /// Set while a fuel pad or the flag is in reach, so that wall contact there is not counted as
    /// an empty crash.
    /// </summary>
    private bool done;

    public event UnityAction LevelDone;

    public event UnityAction Reload;
    public event UnityAction<int, bool> SoundEvent;

    public event UnityAction LifeEvent;
    void Start()
    {
        FuelPrecentageNumber.setNumber(startFuelIndex);
        initRate = decreaseRate;
        delay = maxDangerDelay;

        gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += RocketFail;
    }

    private void RocketFail(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (defeat || !gameEnabled)
        {
            return;
        }

        // Walls only hurt an empty rocket. Other contacts destroy it when it is empty or when
        // flySpeed is at least acceptedSpeed, so a fuelled rocket survives a gentle landing.
        // flySpeed is sampled only while boosting, so after a release it keeps the last boosted
        // speed.
        if (other.tag == "wall" && hasFuel == false && !done)
        {
            DestroyOnCollision();
        }

        if (other.tag != "wall")
        {
            if (hasFuel == false)
            {
                DestroyOnCollision();
            }
            else if (flySpeed >= acceptedSpeed)
            {
                DestroyOnCollision();
            }
        }
    }

    private void DestroyOnCollision()
    {
        LifeEvent?.Invoke();
        SoundEvent?.Invoke(0, true);
        SoundEvent?.Invoke(1, false);

        Debug.Log("Take life!");
        // defeat makes Update, FixedUpdate and RocketFail return early. The rocket is hidden by a
        // clear sprite colour rather than destroyed.
        defeat = true;
        boost.gameObject.SetActive(false);
        flySpeed = 0;
        GetComponent<SpriteRenderer>().color = Color.clear;
        ParticleSystemCleaner boom = Instantiate(BoomFX, transform.position, Quaternion.identity);
        boom.ParticleSystemDone += RocketFollowController_ParticleSystemDone;
    }

    private void RocketFollowController_ParticleSystemDone(ParticleSystemEvent target)
    {
        Revive();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameDone)
        {
            Destroy(gameObject);
            return;
        }

        // Cursor in world space on the z = 0 plane; toPos is the vector from the rocket to it.
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;

        Vector3 toPos = mousePosition - transform.position;

        if (arrivedDone || defeat || !gameEnabled)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (hasFuel)
            {
                // A new press with fuel drops the current velocity, so the boost starts from rest.
                rb.velocity = Vector2.zero;
            }
        }

        if (!hasFuel)
        {
            SoundEvent?.Invoke(0, true);
        }

        if (Input.GetMouseButton(0))
        {
            if (hasFuel)
            {
                SoundEvent?.Invoke(2, false);

                launched = true;

                // With initRate 0.5 and decreaseFuelIndex 5, each half second held removes 5, so
                // 100 empties in 10 s. A step that would go below zero is skipped.
                decreaseRate -= Time.deltaTime;

                if (decreaseRate <= 0)
                {
                    decreaseRate = initRate;
                    currentPrecentageNumber = FuelPrecentageNumber.currentNumber - decreaseFuelIndex;

                    if (currentPrecentageNumber >= 0)
                    {
                        FuelPrecentageNumber.setNumber(currentPrecentageNumber);
                    }
                }
                follow = true;

                rb.gravityScale = 0;

                if (!boost.gameObject.activeSelf)
                {
                    boost.gameObject.SetActive(true);
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (hasFuel)
            {
                follow = false;

                rb.angularVelocity = 0;
                SoundEvent?.Invoke(0, true);
                rb.gravityScale = maxGravity;
                boost.gameObject.SetActive(false);
            }
        }

        if (launched && hasFuel && boost.gameObject.activeSelf)
        {
            flySpeed = rb.velocity.magnitude;

            if (follow)
            {
                // The pull grows with distance, so a cursor 4 units away gives a force of 2.
                rb.AddForce(toPos * 0.5f);

                Vector3 offset = (transform.position - mousePosition) / 2;

                // Adding 90 degrees to the angle of the cursor-to-rocket vector turns the up axis
                // toward the cursor. A cursor straight above gives -90 + 90 = 0, so there is no
                // rotation. Slerp scaled by lookSpeed spreads the turn over several frames.
                float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg + 90;
                Quaternion targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);

                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * lookSpeed);
            }
        }
    }

    private void FixedUpdate()
    {
        if (gameDone)
        {
            Destroy(gameObject);
            return;
        }

        if (arrivedDone || defeat || !gameEnabled)
        {
            return;
        }

        // Pads and the flag are found by tag within 0.5 units, on every physics step.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 0.5f);

        foreach (var c in colliders)
        {
            if (c.tag == "fuel")
            {
                Debug.Log("fuel");
                done = true;

                // DeltaAngle maps z into (-180, 180], so 355 becomes -5 and counts as upright.
                // Only a rocket within 10 degrees refuels.
                float tilt = Mathf.DeltaAngle(0f, transform.eulerAngles.z);
                if (tilt <= 10f && tilt >= -10f)
                {
                    decreaseRate -= Time.deltaTime;

                    if (decreaseRate <= 0)
                    {
                        decreaseRate = initRate;
                        hasFuel = true;
                        // Each expiry of the shared timer adds decreaseFuelIndex, and a step that
                        // would pass 100 is skipped.
                        currentPrecentageNumber = FuelPrecentageNumber.currentNumber + decreaseFuelIndex;

                        if (currentPrecentageNumber <= 100)
                        {
                            FuelPrecentageNumber.setNumber(currentPrecentageNumber);
                        }
                    }
                }
            }

            if (c.tag == "flag")
            {
                Debug.Log("Flag");

                done = true;
                arrivedDone = true;
                SoundEvent?.Invoke(0, false);
                Debug.Log("LEVEL DONE!");
                LevelDone?.Invoke();
            }
        }

        // Leaving every collider but the rocket's own clears `done`, so wall hits count again.
        if (System.Array.TrueForAll(colliders, c => c.gameObject == gameObject))
        {
            done = false;
        }
        // An empty gauge turns the rocket into a falling body: no steering, gravity on and the
        // boost hidden.
        if (FuelPrecentageNumber.currentNumber <= 0)
        {
            hasFuel = false;
            follow = false;

            rb.gravityScale = maxGravity;
            boost.gameObject.SetActive(false);
        }

        // Outside x [-10, 10) or y [-6, 6], an empty rocket explodes at once and loses a life, as a
        // crash does. A fuelled one shows a warning and loses a life once maxDangerDelay runs out.
        if (transform.position.x < -10 ||
            transform.position.x >= 10f ||
            transform.position.y < -6 ||
            transform.position.y > 6f)
        {
            if (hasFuel == false && defeat == false)
            {
                Debug.Log("You need to work harder!!!");
                Debug.Log("No more fuel!");
                LifeEvent?.Invoke();
                SoundEvent?.Invoke(0, true);
                SoundEvent?.Invoke(1, false);
                Debug.Log("Take life!");
                defeat = true;
                boost.gameObject.SetActive(false);
                flySpeed = 0;
                GetComponent<SpriteRenderer>().color = Color.clear;
                ParticleSystemCleaner boom = Instantiate(BoomFX, transform.position, Quaternion.identity);
                boom.ParticleSystemDone += RocketFollowController_ParticleSystemDone;
            }
            else
            {
                if (DangerSprite.gameObject.activeSelf == false)
                {
                    DangerSprite.gameObject.SetActive(true);
                }
            }

            // maxDangerDelay is itself the countdown. delay keeps the starting value from Start
            // and restores it when the countdown expires and whenever the rocket is back in
            // bounds.
            maxDangerDelay -= Time.deltaTime;

            if (maxDangerDelay <= 0)
            {
                LifeEvent?.Invoke();
                SoundEvent?.Invoke(0, true);
                SoundEvent?.Invoke(1, false);
                maxDangerDelay = delay;
                DangerSprite.gameObject.SetActive(false);
                Debug.Log("Take life");
                Revive();
                return;
            }
        }

        else
        {
            if (DangerSprite.gameObject.activeSelf)
            {
                DangerSprite.gameObject.SetActive(false);
            }

            maxDangerDelay = delay;
        }
    }

    /// <summary>
    /// Only raises Reload; resetting the rocket is left to its subscribers.
    /// </summary>
    void Revive()
    {
        Reload?.Invoke();
    }
}
