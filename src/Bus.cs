/*
 * Drives the school bus and reacts to trigger contacts with tagged objects. Each frame Update
 * moves the bus along its local right axis at moveSpeed. Setting busStopped makes that speed decay
 * to zero instead of stopping at once. At a station the bus is tweened into place, takes children
 * into free seats and raises OnChildPickUp. At the school it hands the occupied seat count to
 * BusGameManager and frees every seat. Red or yellow traffic lights stop it. Each of these waits
 * ends by clearing busStopped and restoring the speed saved in Start.
 */
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

public class Bus : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed = 10f;

    [SerializeField]
    private float decelerationRate = 5f;

    [SerializeField]
    [ReadOnly]
    private bool busStopped = true;

    [SerializeField]
    private SpriteRenderer[] seats;

    [SerializeField]
    private Vector2 minPosition;

    [SerializeField]
    private Vector2 maxPosition;

    [SerializeField]
    [ReadOnly]
    private int availableSeats = 0;

    /// <summary>
    /// Takes only the values 0 and 1. The first school contact only sets it, and every later school
    /// contact delivers children.
    /// </summary>
    private int schoolContacts;

    private float defaultMoveSpeed;

    public event UnityAction OnChildPickUp;

    public void Start()
    {
        defaultMoveSpeed = moveSpeed;
        // availableSeats counts free seats, so the occupied count is always seats.Length -
        // availableSeats. Green marks a free seat.
        availableSeats = seats.Length;
        busStopped = false;
        // The collider event component is added at runtime, so OnTrigger only receives contacts
        // after Start has run.
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += OnTrigger;

        foreach (var seat in seats)
        {
            seat.color = Color.green;
        }
    }

    private void OnTrigger(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.CompareTag("station"))
        {
            var stop = other.GetComponent<BusStop>();
            // When the bus is full or the stop is empty, nothing happens and the bus drives past
            // without slowing.
            if (availableSeats == 0 || stop.WaitingChildren == 0)
            {
                Debug.Log("1");
                return;
            }

            StopBus();

            var target =
                new Vector3(other.transform.position.x,
                    transform.position.y, 0f);

            // A stop with any nonzero z rotation lines the bus up on the stop's y and keeps the
            // bus's x. Any other stop lines it up on x and keeps y.
            if (other.transform.rotation.eulerAngles.z != 0f)
            {
                target = new Vector3(transform.position.x, other.transform.position.y, 0f);
            }
            else
            {
                target = new Vector3(other.transform.position.x, transform.position.y, 0f);
            }

            transform.DOMove(target, 1f)
                .SetEase(Ease.Linear)
                .OnComplete(() => {
                var childrenPickedUp = stop.PickUpChildren(availableSeats);
                // With 4 seats all free and 3 children waiting, 3 are picked up and availableSeats
                // drops to 1.
                availableSeats -= Mathf.Clamp(childrenPickedUp, 0, seats.Length);

                // Seats fill from index 0. In that example seats 0 to 2 turn red.
                for (var i = 0; i < seats.Length - availableSeats; i++)
                {
                    seats[i].color = Color.red;
                }

                OnChildPickUp?.Invoke();
                StartCoroutine(WaitForChildPickUp());
            });
        }
        else if (other.CompareTag("school"))
        {
            if (schoolContacts == 0)
            {
                schoolContacts = 1;
                return;
            }
            busStopped = true;

            transform.DOMoveX(other.transform.position.x, 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Occupied seats are counted before availableSeats is reset; swapping these two
                // lines would always deliver zero.
                BusGameManager.Instance.DeliverChildren(seats.Length - availableSeats);
                // Every seat is free again.
                availableSeats = seats.Length;

                foreach (var seat in seats)
                {
                    seat.color = Color.green;
                }

                StartCoroutine(OnChildrenDelivered());
            });
        }
        else if (other.CompareTag("trafficLight"))
        {
            var crosswalk = other.GetComponent<Crosswalk>();

            // The bus always stops here, but OnTrafficLight only holds it while the light reads
            // red.
            if (crosswalk.CurrentState == LightState.Red || crosswalk.CurrentState == LightState.Yellow)
            {
                busStopped = true;
                StartCoroutine(OnTrafficLight(crosswalk));
            }
        }
    }

    IEnumerator OnChildrenDelivered()
    {
        yield return new WaitForSeconds(2f);
        busStopped = false;
        moveSpeed = defaultMoveSpeed;
    }

    IEnumerator OnTrafficLight(Crosswalk crosswalk)
    {
        // Polls the light once per frame until it is no longer red.
        while (crosswalk.CurrentState == LightState.Red)
        {
            yield return null;
        }

        busStopped = false;
        moveSpeed = defaultMoveSpeed;
    }

    private IEnumerator WaitForChildPickUp()
    {
        yield return new WaitForSeconds(2f);
        busStopped = false;
        moveSpeed = defaultMoveSpeed;
    }

    private void Update()
    {
        MoveBus();
    }

    public void StopBus()
    {
        busStopped = true;
    }

    /// <summary>
    /// Expects at least two points. The bus reaches path[0] in one second and then turns to face
    /// path[1]. The second tween waits that same second before moving on, then the bus resumes
    /// driving at default speed.
    /// </summary>
    public void MoveBus(Vector3[] path)
    {
        transform.DOMove(path[0], 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            transform.LookAt2D(path[1]);
        });
        transform.DOMove(path[1], 1f).SetDelay(1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            moveSpeed = defaultMoveSpeed;
            busStopped = false;
        });
    }

    public void MoveBus()
    {
        if (busStopped)
        {
            // With moveSpeed 10 and decelerationRate 5, the bus coasts for 2 seconds while still
            // being translated. After that, this early return freezes it.
            if (moveSpeed > 0f)
            {
                moveSpeed -= decelerationRate * Time.deltaTime;
                if (moveSpeed < 0f)
                {
                    moveSpeed = 0f;
                }
            }
            else
            {
                return;
            }
        }

        // Translate works in local space by default, so the direction of travel follows the bus's
        // rotation.
        transform.Translate(moveSpeed * Time.deltaTime * Vector3.right);
    }
}
