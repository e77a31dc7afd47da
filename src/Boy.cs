/*
 * Drives a player character that runs right by itself, jumps with one extra air jump, slides on
 * key input and blinks after a hit. Update moves it every frame until x reaches 590, then raises
 * OnFinish once. Callbacks from two added ColliderEventSystem components restore grounding on
 * contact and report trigger hits through OnHitEvent. OnDie stops input handling while the
 * automatic running goes on, and while Fade runs, its isBlinking flag makes further hits be
 * ignored.
 */
using System.Collections;
using EduUtils.Common;
using EduUtils.Events;
using UnityEngine;

public class Boy : MonoBehaviour
{
    [SerializeField] private SpriteRenderer boyRenderer;
    [SerializeField] private BoxCollider2D boxCollider;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Animator animator;
    public SpriteRenderer BoyRenderer { get => boyRenderer; private set => boyRenderer = value; }


    [SerializeField] private float jumpForce = 5f;

    [SerializeField] private float runningSpeed;
    private Transform boyTransform;

    [SerializeField] private float fadeDuration;

    [SerializeField] private float slideDuration = 2.5f;

    [SerializeField] private int blinkCount = 5;

    [SerializeField] private bool canDoubleJump = true;

    [SerializeField] private bool isGrounded;

    private bool isRunning = true;

    private bool isSliding;


    private Vector2 normalColliderOffset;
    private Vector2 normalColliderSize;
    /// <summary>
    /// Collider shape used while sliding; Start saves the editor shape so UpdateColliderOffset can
    /// switch back to it.
    /// </summary>
    private Vector2 slidingColliderOffset = new(0.2f, 1.3f);
    private Vector2 slidingColliderSize = new(1.5660701f, 2.4932687f);
    private readonly float maxX = 590f;
    /// <summary>
    /// Holds the configured slide length, because slideDuration itself is counted down during a
    /// slide and refilled from here.
    /// </summary>
    private float slideTime;
    private bool isFinished;

    private bool isBlinking;

    private bool canControl = true;
    public event UnityEngine.Events.UnityAction OnFinish;
    public event UnityEngine.Events.UnityAction<Transform> OnHitEvent;

    private void Start()
    {
        // Two separate ColliderEventSystem components are added, one listened to for trigger hits
        // and one for solid contacts.
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += OnHit;
        gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += OnColliderEnter;
        normalColliderOffset = boxCollider.offset;
        normalColliderSize = boxCollider.size;
        slideTime = slideDuration;
        boyTransform = transform;
    }

    public void OnDie()
    {
        canControl = false;
    }

    private void OnColliderEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only contact with an object tagged "ground" lands the boy and gives back the air jump.
        if (other.CompareTag("ground"))
        {
            canDoubleJump = true;
            isGrounded = true;
        }
    }

    private void OnHit(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Hits during a blink are ignored, giving about fadeDuration × blinkCount seconds of
        // protection after each hit.
        if (isBlinking)
        {
            return;
        }


        OnHitEvent?.Invoke(other.transform);
        ResetPlayer();

        StartCoroutine(Fade());
    }

    private void ResetPlayer()
    {
        // Sets opaque white, which Fade then saves as the colour to restore when blinking ends.
        BoyRenderer.color = Color.white;
    }


    private void UpdateColliderOffset(bool reset)
    {
        boxCollider.offset = reset ? normalColliderOffset : slidingColliderOffset;
        boxCollider.size = reset ? normalColliderSize : slidingColliderSize;
    }


    private void Update()
    {
        // At x 590 or beyond, the run ends; isFinished lets OnFinish fire only once, and later
        // frames do nothing.
        if (!(boyTransform.position.x < maxX))
        {
            if (isFinished)
            {
                return;
            }

            isFinished = true;
            animator.enabled = false;
            OnFinish?.Invoke();
            return;
        }

        // Movement comes before the control check, so the boy keeps running after OnDie.
        boyTransform.Translate(runningSpeed * Time.deltaTime * Vector3.right);

        if (!canControl)
        {
            return;
        }

        // Goes back to the running animation once a jump has landed or a slide has ended.
        if (!isSliding && isGrounded && !isRunning)
        {
            isRunning = true;
            animator.Play("running");
        }


        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            // On the ground, a jump is free; in the air it uses up canDoubleJump, which only a
            // ground contact restores.
            if (isGrounded || canDoubleJump)
            {
                if (!isGrounded)
                {
                    canDoubleJump = false;
                }

                isGrounded = false;
                isRunning = false;
                animator.Play("jumping");
                // Clearing vertical speed first makes every jump reach the same height, even a
                // second jump made while falling.
                rb.velocity = new Vector2(rb.velocity.x, 0);
                rb.AddForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
            }
        }

        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            if (!isSliding && isGrounded)
            {
                isSliding = true;
                isRunning = false;
                UpdateColliderOffset(false);
                animator.Play("sliding");
            }
        }

        if (isSliding)
        {
            // slideDuration serves as the countdown: with 2.5 the slide ends after about 2.5
            // seconds, the value is refilled from slideTime, and the normal collider returns.
            slideDuration -= Time.deltaTime;

            if (slideDuration < 0)
            {
                slideDuration = slideTime;
                isSliding = false;

                UpdateColliderOffset(true);
            }
        }
    }


    private IEnumerator Fade()
    {
        isBlinking = true;
        var originalColor = BoyRenderer.color;

        // Each blink spends half of fadeDuration fading out and half fading in, so fadeDuration 1
        // with blinkCount 5 takes about five seconds.
        var halfFadeDuration = fadeDuration / 2;

        for (var i = 0; i < blinkCount; i++)
        {
            // Fade out
            var t = 0f;
            while (t < halfFadeDuration)
            {
                var alpha = t / halfFadeDuration;
                BoyRenderer.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1 - alpha);
                yield return null;
                t += Time.deltaTime;
            }

            // Snaps to fully transparent here and fully opaque after the next loop, since each
            // loop stops just short of the end alpha.
            BoyRenderer.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0);

            // Fade in
            t = 0f;
            while (t < halfFadeDuration)
            {
                var alpha = t / halfFadeDuration;
                BoyRenderer.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);
                yield return null;
                t += Time.deltaTime;
            }

            BoyRenderer.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1);
        }

        BoyRenderer.color = originalColor;
        isBlinking = false;
    }
}
