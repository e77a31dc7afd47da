using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// A sound added to the SoundManager.
    /// </summary>
    public class SoundClip
    {
        internal readonly AudioClip clip;

        /// <summary>
        /// The volume it plays at, from 0 to 1.
        /// </summary>
        public float RelativeVolume { internal get; set; } = 1f;

        internal SoundClip(AudioClip clip)
        {
            this.clip = clip;
        }

        public AudibleSound Play()
        {
            return SoundManager.getInstance().Play(this);
        }
    }
}
