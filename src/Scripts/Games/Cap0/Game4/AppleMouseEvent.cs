/*
 * Mouse-event component that reports clicks on a ClickableApple.
 */
using EduUtils.Events;

namespace Scripts.Games.Cap0.Game4
{
    public class AppleMouseEvent : GenericMouseEvent<ClickableApple>
    { }
}
