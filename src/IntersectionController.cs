/*
 * Stops the bus when it drives into this intersection and works out which side of the box it came
 * in from. It then spawns clickable arrows for the turns allowed by that side's
 * IntersectionHandler. Clicking an arrow moves the bus from the intersection's position to the
 * arrow and destroys the arrows. isTrigger blocks repeat hits until 0.25 s after the bus leaves
 * the collider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using UnityEngine;

public class IntersectionController : MonoBehaviour
{
    [SerializeField] private GameObject arrowPrefab;
    [SerializeField] private BoxCollider2D boxCollider;
    [SerializeField] private IntersectionHandler[] intersectionHandler;
    /// <summary>
    /// Cleared on each accepted hit and set again 0.25 s after the bus exits, so one pass through
    /// the box gives one stop.
    /// </summary>
    [SerializeField] [ReadOnly] private bool isTrigger = true;
    /// <summary>
    /// Kept as a field, so when no side wins strictly (for example two equal distances) the
    /// previous hit's side is reused.
    /// </summary>
    private HitSide hitSide;
    private List<GameObject> arrows = new List<GameObject>();
    private Bus bus;

    private void Start()
    {
        bus = FindAnyObjectByType<Bus>();
        boxCollider = GetComponent<BoxCollider2D>();
        // Two separate ColliderEventSystem components are added, one per subscribed event.
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += OnBusHit;
        gameObject.AddComponent<ColliderEventSystem>().TriggerExited += OnBusExit;
    }
    private void OnBusExit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.CompareTag("bus"))
        {
            StartCoroutine(ReactivateIntersactionTrigger());
        }
    }
    private IEnumerator ReactivateIntersactionTrigger()
    {
        float animationTime = 0.25f;
        yield return new WaitForSeconds(animationTime);
        isTrigger = true;
    }

    private void OnBusHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (!other.CompareTag("bus") || !isTrigger)
            return;

        isTrigger = false;

        // Point on the bus collider nearest this object's position; it is measured against the
        // box's four edges below.
        Vector2 hitPoint = other.ClosestPoint(transform.position);
        Vector2 centerPoint = boxCollider.bounds.center;
        bus.StopBus();
        // Define margin for detecting side hits
        float margin = boxCollider.bounds.extents.x;
        // centerPoint.x - margin is the left edge and centerPoint.y + verticalMargin the top edge;
        // a side wins only when its edge distance (x for left and right, y for top and bottom) is
        // strictly smaller than the other three.
        float verticalMargin = boxCollider.bounds.extents.y;
        // Determine hit side
        if (Mathf.Abs(hitPoint.x - (centerPoint.x - margin)) <
            Mathf.Abs(hitPoint.y - (centerPoint.y + verticalMargin)) &&
            Mathf.Abs(hitPoint.x - (centerPoint.x - margin)) <
            Mathf.Abs(hitPoint.y - (centerPoint.y - verticalMargin)) &&
            Mathf.Abs(hitPoint.x - (centerPoint.x - margin)) <
            Mathf.Abs(hitPoint.x - (centerPoint.x + margin)))
        {
            Debug.Log("Hit from the left side");
            // With the box centred at (0,0), extents (1,1) and hit point (-0.9,0.2), the distances
            // are 0.1 left, 1.9 right, 0.8 top and 1.2 bottom, so Left wins.
            hitSide = HitSide.Left;
        }
        else if (Mathf.Abs(hitPoint.x - (centerPoint.x + margin)) <
                 Mathf.Abs(hitPoint.y - (centerPoint.y + verticalMargin)) &&
                 Mathf.Abs(hitPoint.x - (centerPoint.x + margin)) <
                 Mathf.Abs(hitPoint.y - (centerPoint.y - verticalMargin)) &&
                 Mathf.Abs(hitPoint.x - (centerPoint.x + margin)) <
                 Mathf.Abs(hitPoint.x - (centerPoint.x - margin)))
        {
            Debug.Log("Hit from the right side");
            hitSide = HitSide.Right;
        }
        else if (Mathf.Abs(hitPoint.y - (centerPoint.y + verticalMargin)) <
                 Mathf.Abs(hitPoint.x - (centerPoint.x - margin)) &&
                 Mathf.Abs(hitPoint.y - (centerPoint.y + verticalMargin)) <
                 Mathf.Abs(hitPoint.x - (centerPoint.x + margin)) &&
                 Mathf.Abs(hitPoint.y - (centerPoint.y + verticalMargin)) <
                 Mathf.Abs(hitPoint.y - (centerPoint.y - verticalMargin)))
        {
            Debug.Log("Hit from the top side");
            hitSide = HitSide.Top;
        }
        else if (Mathf.Abs(hitPoint.y - (centerPoint.y - verticalMargin)) <
                 Mathf.Abs(hitPoint.x - (centerPoint.x - margin)) &&
                 Mathf.Abs(hitPoint.y - (centerPoint.y - verticalMargin)) <
                 Mathf.Abs(hitPoint.x - (centerPoint.x + margin)) &&
                 Mathf.Abs(hitPoint.y - (centerPoint.y - verticalMargin)) <
                 Mathf.Abs(hitPoint.y - (centerPoint.y + verticalMargin)))
        {
            Debug.Log("Hit from the bottom side");
            hitSide = HitSide.Bottom;
        }

        // A fresh list collects this hit's arrows; OnArrowClick destroys whatever it holds.
        arrows = new List<GameObject>();
        CreateArrowsByHitSide(hitSide);
    }

    private void CreateArrowsByHitSide(HitSide side)
    {
        // Uses the first handler configured for the side; with none, no arrows appear.
        var handler = intersectionHandler.FirstOrDefault(e => e.hitSide == side);
        if (handler == null)
            return;
        switch (side)
        {
            case HitSide.Left:
                // Tuples are (local x, local y, z rotation), and the forward arrow sits opposite
                // the entry side. Entering from the left means heading +x, so left is up at (0,
                // 0.75) and right is down. Each rotation matches its offset: 0 for +y, 90 for -x,
                // -90 for +x, -180 for -y.
                CreateArrows(handler, (0, 0.75f, 0), (0, -0.75f, -180), (0.75f, 0, -90));
                break;
            case HitSide.Right:
                CreateArrows(handler, (0, -0.75f, -180), (0, 0.75f, 0), (-0.75f, 0, 90));
                break;
            case HitSide.Top:
                CreateArrows(handler, (0.75f, 0, -90), (-0.75f, 0, 90), (0, -0.75f, -180));
                break;
            case HitSide.Bottom:
                CreateArrows(handler, (-0.75f, 0, 90), (0.75f, 0, -90), (0, 0.75f, 0));
                break;
        }
    }

    /// <summary>
    /// Creates up to three arrows, one for each direction the handler enables.
    /// </summary>
    private void CreateArrows(IntersectionHandler handler, (float, float, float) left, (float, float, float) right, (float, float, float) forward)
    {
        if (handler.canGoLeft)
        {
            CreateArrow(left.Item1, left.Item2, left.Item3);
        }

        if (handler.canGoRight)
        {
            CreateArrow(right.Item1, right.Item2, right.Item3);
        }

        if (handler.canGoForward)
        {
            CreateArrow(forward.Item1, forward.Item2, forward.Item3);
        }
    }

    private void CreateArrow(float offsetX, float offsetY, float z)
    {
        GameObject arrow = Instantiate(arrowPrefab, transform);
        arrow.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        arrow.transform.rotation = Quaternion.Euler(0, 0, z);
        arrows.Add(arrow);
        arrow.AddComponent<MouseEventSystem>().MouseEvent += OnArrowClick;
    }

    private void OnArrowClick(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            var fromPosition = transform.position;
            var toPosition = target.transform.position;

            // The bus path has two points, the intersection centre and the clicked arrow's
            // position.
            bus.MoveBus(new Vector3[] { fromPosition, toPosition });

            // Every arrow is destroyed, clicked or not, so the turn is offered once per hit.
            foreach (var arrow in arrows)
            {
                Destroy(arrow);
            }
        }
    }



    /// <summary>
    /// Inspector-set turn options for a bus entering from hitSide.
    /// </summary>
    [Serializable]
    public class IntersectionHandler
    {
        public HitSide hitSide;
        public bool canGoLeft;
        public bool canGoRight;
        public bool canGoForward;
    }

}
