/*
 * Mouse-event component that reports clicks on a ClickableBox.
 */
using EduUtils.Events;

namespace Scripts.Games.Cap0.Game4
{
    public class ClickableBoxMouseEvent : GenericMouseEvent<ClickableBox>
    { }
}
