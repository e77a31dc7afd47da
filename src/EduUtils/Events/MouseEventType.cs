namespace EduUtils.Events
{
    /// <summary>
    /// Pointer events sent by MouseEventProccessor. MOUSE_CLICK and MouseClick are other names of
    /// CLICK.
    /// </summary>
    public enum MouseEventType
    {
        MOUSE_DOWN,
        MOUSE_UP,
        CLICK,
        DOUBLE_CLICK,
        OVER,
        ENTER,
        EXIT,
        MOUSE_CLICK = CLICK,
        MouseClick = CLICK
    }
}
