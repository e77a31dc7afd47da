using UnityEngine;

namespace DraroTro.Utils
{
    /// <summary>
    /// Geometry helpers for 2D physics.
    /// </summary>
    public static class Geom
    {
        /// <summary>
        /// Pushes the object's Rigidbody2D with the given force along the line from one point
        /// toward the other; the object is not moved to the first point.
        /// </summary>
        public static void launchObj(GameObject obj, Vector3 from, Vector3 toward, float force)
        {
            Vector2 direction = (toward - from).normalized;
            obj.GetComponent<Rigidbody2D>().AddForce(direction * force);
        }
    }
}
