namespace EduUtils.Interface.InterfacePlayList
{
    /// <summary>
    /// Whether an action shows something on the chapter map.
    /// </summary>
    public enum ActionSubType
    {
        VISUAL,
        NON_VISUAL
    }
}
