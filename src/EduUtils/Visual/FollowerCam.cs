using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Keeps the camera over its target on the axes it follows; z stays.
    /// </summary>
    public class FollowerCam : MonoBehaviour
    {
        public Transform target;
        public bool followX = true;
        public bool followY = true;

        private void LateUpdate()
        {
            if (target == null)
            {
                return;
            }

            Vector3 position = transform.position;
            transform.position = new Vector3(followX ? target.position.x : position.x, followY ? target.position.y : position.y, position.z);
        }
    }
}
