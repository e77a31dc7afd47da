/*
 * Drifts its object around its start position. Each frame it covers a fraction, speed × deltaTime,
 * of the remaining distance to a random point within radius, which slows it as it gets close. Once
 * within 0.1 units, it picks a new point.
 */
using UnityEngine;

public class MovableTarget : MonoBehaviour
{
    [SerializeField] private float speed = 5f;
    [SerializeField] private float radius = 3f;

    private Vector3 _originPosition;
    private Vector3 _targetPosition;

    private void Start()
    {
        _originPosition = transform.position;
        SetNewTargetPosition();
    }

    private void Update()
    {
        MoveTowardsTarget();
    }

    private void MoveTowardsTarget()
    {
        // With speed 5 at 60 frames per second, each step covers about one twelfth of the
        // remaining gap.
        transform.position = Vector3.Lerp(transform.position, _targetPosition, speed * Time.deltaTime);

        if (Vector3.Distance(transform.position, _targetPosition) < 0.1f)
        {
            SetNewTargetPosition();
        }
    }

    private void SetNewTargetPosition()
    {
        var randomPoint = Random.insideUnitCircle * radius;
        _targetPosition = _originPosition + new Vector3(randomPoint.x, randomPoint.y, 0f);
    }
}
