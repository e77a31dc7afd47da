using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Shows the lives left as its active direct children, one object per life; losing a life
    /// hides the last one still shown.
    /// </summary>
    public class LifeHUD : MonoBehaviour
    {
        /// <summary>
        /// Hides one life and returns how many are left; with none left, it returns 0.
        /// </summary>
        public int decreaseLifes()
        {
            int left = 0;
            Transform last = null;
            foreach (Transform life in transform)
            {
                if (life.gameObject.activeSelf)
                {
                    left++;
                    last = life;
                }
            }

            if (last == null)
            {
                return 0;
            }
            last.gameObject.SetActive(false);
            return left - 1;
        }
    }
}
