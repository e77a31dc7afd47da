namespace EduUtils.Events
{
    /// <summary>
    /// A mouse component that MouseEventProccessor sends the events of its object to.
    /// </summary>
    internal interface IMouseEventListener
    {
        void OnMouseEvent(MouseEventType type);
    }
}
