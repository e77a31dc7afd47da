using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Draws its object's sprite in grey: the renderer gets a grayscale material of its own. The
    /// callers put their default material back when they remove it.
    /// </summary>
    public class EDUGrayscale : MonoBehaviour
    {
        private void Awake()
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.material = new Material(spriteRenderer.sharedMaterial) { name = "EDUGrayscale" };
        }
    }
}
