/*
 * Drives a 2D physics character that, while alive, moves right at a fixed horizontal speed and
 * gets an upward push on each left mouse click. A click gets no push when its ray hits an object
 * carrying one of the listed component types. Update sets kinematic mode from the dead flag and
 * handles clicks, and LateUpdate then overrides horizontal velocity and clamps rotation. Because
 * dead starts true, the body stays kinematic and LateUpdate does nothing until Init is called.
 */
using UnityEngine;
using EduUtils.Common;

namespace EduUtils.Characters
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class FlappyChar : MonoBehaviour
    {
        /// <summary>
        /// Component type names looked up by string on the clicked collider's object; a click
        /// landing on an object with any of them skips the upward push.
        /// </summary>
        public string[] hitExceptionScriptNames = new string[] { "GameCloseButton" };
        public float forceToAdd = 2f;
        public float speed = 4;
        public bool dead = true;
        
        private Rigidbody2D body;

        protected void Awake()
        {
            body = gameObject.GetComponent<Rigidbody2D>();
        }

        public void Init()
        {
            dead = false;
        }

        private bool checkHit(RaycastHit2D hit)
        {
            return hit.collider != null;
        }

        // Update is called once per frame
        private void Update()
        {
            if (dead)
            {
                body.isKinematic = true;
            }
            else
            {
                body.isKinematic = false;
            }
            
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 mousePos = EDUCam.Instance.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(mousePos);
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
                // Only a hit collider is checked against the exceptions, so a click on empty space
                // or on any other collider still pushes.
                if (checkHit(hit))
                {
                    foreach (var scriptName in hitExceptionScriptNames)
                    {
                        if (hit.collider.gameObject.GetComponent(scriptName) != null)
                        {
                            return;
                        }
                    }
                }
                
                body.AddForce(new Vector2(0, forceToAdd));
            }
        }

        private void LateUpdate()
        {
            if (dead)
            {
                return;
            }    
            
            // Runs after Update each frame, so horizontal speed is reset to the fixed value
            // whatever forces acted; rotation is then kept within -45 to 45 degrees.
            body.velocity = new Vector2(speed, body.velocity.y);
            body.rotation = Mathf.Clamp(body.rotation, -45, 45);
        }
    }
}
