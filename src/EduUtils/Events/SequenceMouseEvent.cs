using EduUtils.Visual;

namespace EduUtils.Events
{
    /// <summary>
    /// Pointer events of an object with its ObjectSequence as the target.
    /// </summary>
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
    }
}
