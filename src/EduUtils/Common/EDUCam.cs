using UnityEngine;

namespace EduUtils.Common
{
    public class EDUCam : MonoBehaviour
    {
        public Camera attachedCamera;
        public bool levelLoadRequested;
        private float targetaspect = 16.0f / 9.0f;
        /// <summary>
        /// Set by the most recent Awake; other scripts read the mouse position through it.
        /// </summary>
        public static EDUCam Instance;

        private void Awake()
        {
            attachedCamera = GetComponent<Camera>();

            Instance = this;

            // set the desired aspect ratio (the values in this example are
            // hard-coded for 16:9, but you could make them into public
            // variables instead so you can set them at design time)
            updateAspect();
        }

        public void updateAspect()
        {
            updateAspect(Screen.width, Screen.height);
        }

        /// <summary>
        /// Fits a 16:9 viewport inside the screen. Example: 1024x768 gives 1.333/1.778 = 0.75, so
        /// height 0.75 with 0.125 bars top and bottom; 2560x1080 gives 1.333, so width 0.75 with
        /// 0.125 bars each side.
        /// </summary>
        public void updateAspect(int sWidth, int sHeight)
        {
            float windowaspect = (float) sWidth / sHeight / targetaspect;


            // if scaled height is less than current height, add letterbox
            if (windowaspect < 1.0f)
            {
                Rect rect = attachedCamera.rect;

                rect.width = 1.0f;
                rect.height = windowaspect;
                rect.x = 0;
                rect.y = (1.0f - windowaspect) / 2.0f;

                attachedCamera.rect = rect;
            }
            else // add pillarbox
            {
                float scalewidth = 1.0f / windowaspect;
                Rect rect = attachedCamera.rect;

                rect.width = scalewidth;
                rect.height = 1.0f;
                rect.x = (1.0f - scalewidth) / 2.0f;
                rect.y = 0;

                attachedCamera.rect = rect;
            }
        }

        public Vector3 mousePosition { get { return getMousePosition(); } }
        
        private Vector3 getMousePosition()
        {
            return Input.mousePosition;
        }

        private void Update()
        {
        }
    }
}
