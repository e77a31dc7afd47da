using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// A bar whose fill is scaled along x to its percentage (100 is full).
    /// </summary>
    public class ScalingBar : MonoBehaviour
    {
        public Transform fill;

        private float value = 100f;

        public float precentage
        {
            get => value;
            set
            {
                this.value = value;
                Vector3 scale = fill.localScale;
                fill.localScale = new Vector3(value / 100f, scale.y, scale.z);
            }
        }
    }
}
