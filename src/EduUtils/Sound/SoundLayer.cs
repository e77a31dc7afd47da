using System.Collections.Generic;

namespace EduUtils.Sound
{
    /// <summary>
    /// A named group of sounds of the SoundManager, such as "SFX" or "VOICE".
    /// </summary>
    public class SoundLayer
    {
        internal readonly List<SoundClip> sounds = new List<SoundClip>();
    }
}
