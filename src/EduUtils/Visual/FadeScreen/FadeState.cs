namespace EduUtils.Visual.FadeScreen
{
    /// <summary>
    /// OPAQUE, TOTAL, ON_CHANGE and TO_VISIBLE are other names of VISIBLE: the screen is fully
    /// covered.
    /// </summary>
    public enum FadeState
    {
        INVISIBLE,
        VISIBLE,
        FADE_IN,
        FADE_OUT,
        OPAQUE = VISIBLE,
        TOTAL = VISIBLE,
        ON_CHANGE = VISIBLE,
        TO_VISIBLE = VISIBLE
    }
}
