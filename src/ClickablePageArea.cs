/*
 * Turns its GameObject into an invisible clickable rectangle that reports its metadata string when
 * clicked or hovered, and tints itself while the pointer is over it. InitArea builds the sprite,
 * renderer and collider. Start hooks up mouse input, and OnBookAreaClick forwards mouse events to
 * the public events only while CaptureEvents is true.
 */
using System;
using EduUtils.Events;
using UnityEngine;

public class ClickablePageArea : MonoBehaviour
{
    [SerializeField][ReadOnly] private string _metadata;
    /// <summary>
    /// Translucent grey overlay, with 0.25 on every channel including alpha.
    /// </summary>
    private Vector4 _overlayColorVector = new Vector4(0.25f, 0.25f, 0.25f, 0.25f);
    private SpriteRenderer _areaRenderer;
    public bool CaptureEvents = true;

    public event Action<string> OnAreaClick;
    public event Action<string> OnAreaOver;
    public event Action OnAreaExit;

    public string Metadata
    {
        get { return _metadata; }
        private set { _metadata = value; }
    }

    public void Start()
    {
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnBookAreaClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
    }

    /// <summary>
    /// Must run before any hover or exit event arrives, because ShowOverlay uses _areaRenderer and
    /// only this method assigns it. The rect is in world units and Sprite.Create defaults to 100
    /// pixels per unit, so multiplying by 100 keeps the size: a 2x1 rect takes a 200x100 pixel
    /// region of the texture and shows as 2x1 units.
    /// </summary>
    public void InitArea(Rect rect, string metadata)
    {
        Metadata = metadata;
        transform.position = rect.center;

        string layerName = "layer5";

        var sprite = Sprite.Create(Resources.Load<Texture2D>("Draw/rect"),
                                   new Rect(0, 0, rect.width * 100, rect.height * 100),
                                   new Vector2(0.5f, 0.5f));
        _areaRenderer = gameObject.AddComponent<SpriteRenderer>();
        _areaRenderer.sprite = sprite;
        _areaRenderer.sortingLayerName = layerName;
        // Starts fully transparent, so the area stays invisible until it is hovered.
        _areaRenderer.color = Vector4.zero;
        var collider = gameObject.AddComponent<BoxCollider2D>();
        // Sized from the renderer bounds so the clickable region matches the drawn sprite.
        collider.size = _areaRenderer.bounds.size;
    }

    private void OnBookAreaClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && CaptureEvents)
        {
            OnAreaClick?.Invoke(Metadata);
        }

        if (type == MouseEventType.OVER && CaptureEvents)
        {
            OnAreaOver?.Invoke(Metadata);
            ShowOverlay(true);
        }
        else if (type == MouseEventType.EXIT && CaptureEvents)
        {
            OnAreaExit?.Invoke();
            ShowOverlay(false);
        }
    }

    public void ShowOverlay(bool show)
    {
        _areaRenderer.color = show ? _overlayColorVector : Vector4.zero;
    }
}
