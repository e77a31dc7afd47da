using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Visual
{
    /// <summary>
    /// Plays the effect of its object, raises ParticleSystemDone when the effect has finished,
    /// then removes the object.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

        private ParticleSystem effect;

        private void Start()
        {
            effect = GetComponentInChildren<ParticleSystem>();
            effect.Play();
        }

        private void Update()
        {
            if (!effect.isPlaying)
            {
                ParticleSystemDone?.Invoke(this);
                Destroy(gameObject);
                enabled = false;
            }
        }
    }
}
