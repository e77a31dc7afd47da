/// <summary>
/// Mouse event component for FormsMathFormNumberHover targets, adding nothing to its base.
/// </summary>
public class FormsMathHoverEvent : EduUtils.Events.GenericMouseEvent<FormsMathFormNumberHover>
{
}
