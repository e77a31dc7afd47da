using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// The object that reports a particle effect's events, such as ParticleSystemCleaner.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
    }
}
