/*
 * Moves a 2D physics character sideways within the minX to maxX band, from arrow or A/D keys or
 * the goLeft/goRight flags. addJump gives it upward pushes, capped so the push plus the current
 * upward momentum does not exceed jumpMaxForce. Trigger and collision callbacks from the physics
 * engine are forwarded through two events, passing this instance so one handler can serve several
 * characters. Horizontal movement writes the transform position directly rather than going through
 * the rigidbody.
 */
using EduUtils.Common;
using UnityEngine;

namespace EduUtils.Characters
{
    public class RocketChar : MonoBehaviour
    {
        public event UnityEngine.Events.UnityAction<RocketChar, Collider2D, Collision2D> RocketCharHit; 
        public event UnityEngine.Events.UnityAction<RocketChar, Collider2D> RocketCharTriggered;       
        
        public string[] exceptioNames = new string[] { "Arrow" };
        public float minX;
        public float maxX;
        public bool canMove = true;
        public float horizontalSpeed = 0.5f;
        public float jumpMaxForce = 500;
        public GameObject leftArrow;
        public GameObject rightArrow;

        [ReadOnly] public Rigidbody2D body;

        private bool goLeft;
        private bool goRight;

        private void Awake()
        {
            body = GetComponent<Rigidbody2D>();
            // The arrow objects are optional; when assigned they start hidden.
            if (leftArrow != null)
            {
                leftArrow.SetActive(false);
            }
            
            if (rightArrow != null)
            {
                rightArrow.SetActive(false);
            }
        }

        public void addJump()
        {
            // A falling body has its whole velocity zeroed, horizontal included, so the jump
            // starts from rest instead of working against the fall.
            if (body.velocity.y < 0) {
                body.velocity = Vector2.zero;
            }

            // Estimates the force that would produce the current upward velocity in one physics
            // step, velocity / fixedDeltaTime * mass. Example: y = 1, fixedDeltaTime 0.02, mass 1
            // gives 50, so with jumpMaxForce 500 a push of 450 is added; at y = 10 the estimate is
            // 500 and no push is added.
            float curForce = (body.velocity.y / Time.fixedDeltaTime) * body.mass;

            if ((jumpMaxForce - curForce) > 0)
            {
                body.AddForce(new Vector2(0, jumpMaxForce - curForce));
            }
        }
        
        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (RocketCharTriggered != null)
            {
                RocketCharTriggered(this, collider);
            }
        }

        private void OnCollisionEnter2D(Collision2D col)
        {
            if (RocketCharHit != null)
            {
                RocketCharHit(this, col.collider, col);
            }
        }

        /// <summary>
        /// The two directions are checked independently, so holding left and right together moves
        /// one step each way in the same physics step.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || goLeft)
            {
                moveLeft();
            }

            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || goRight)
            {
                moveRight();
            }
        }

        public void moveLeft()
        {
            if (!canMove)
            {
                return;
            }

            // Called from FixedUpdate, where Time.deltaTime returns the fixed step, so
            // horizontalSpeed is in units per second.
            float moveSpeed = horizontalSpeed * Time.deltaTime;
            
            Vector3 pos = gameObject.transform.position;
            // A step that would cross minX is skipped entirely, so the character can stop short of
            // the bound by up to one step rather than landing on it.
            if ((pos.x - moveSpeed) >= minX)
            {
                pos.x -= moveSpeed;
            }

            gameObject.transform.position = pos;
        }
        
        public void moveRight()
        {
            if (!canMove)
            {
                return;
            }

            float moveSpeed = horizontalSpeed * Time.deltaTime;
            
            Vector3 pos = gameObject.transform.position;
            if ((pos.x + moveSpeed) <= maxX)
            {
                pos.x += moveSpeed;
            }

            gameObject.transform.position = pos;
        }
    }
}
