using UnityEngine;

/// <summary>
/// Transform helpers for 2D scenes.
/// </summary>
public static class TransformExtension
{
    /// <summary>
    /// Turns the transform about z so that its right side, the way a 2D sprite such as the bus
    /// drives, faces the target; facing right is a rotation of 0.
    /// </summary>
    public static void LookAt2D(this Transform t, Vector3 target)
    {
        Vector3 direction = target - t.position;
        t.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
    }
}
