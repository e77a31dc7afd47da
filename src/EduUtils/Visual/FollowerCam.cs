using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Keeps the camera over its target: x always, y where followY is set; z stays.
    /// </summary>
    public class FollowerCam : MonoBehaviour
    {
        public Transform target;
        public bool followY = true;

        private void LateUpdate()
        {
            if (target == null)
            {
                return;
            }

            Vector3 position = transform.position;
            transform.position = new Vector3(target.position.x, followY ? target.position.y : position.y, position.z);
        }
    }
}
