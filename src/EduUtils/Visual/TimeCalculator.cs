using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Turns a distance into a duration at a steady speed: time seconds for each distance units.
    /// </summary>
    public class TimeCalculator
    {
        private readonly float time;
        private readonly float distance;

        public TimeCalculator(float time, float distance)
        {
            this.time = time;
            this.distance = distance;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return Vector3.Distance(from, to) * time / distance;
        }
    }
}
