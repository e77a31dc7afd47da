using UnityEngine;

namespace EduUtils.Sound
{
    /// <summary>
    /// One playing of a SoundClip.
    /// </summary>
    public class AudibleSound
    {
        internal readonly SoundClip clip;

        /// <summary>
        /// The AudioSource it plays on; null once the source has gone to a later sound.
        /// </summary>
        internal AudioSource source;

        internal AudibleSound(SoundClip clip, AudioSource source)
        {
            this.clip = clip;
            this.source = source;
        }

        /// <summary>
        /// Stops this playing; a later sound on the same AudioSource goes on.
        /// </summary>
        public void Stop()
        {
            if (source != null)
            {
                source.Stop();
            }
        }
    }
}
