/*
 * Applies one colour to every SpriteRenderer on the object and all its children, inactive ones
 * included, the given renderer among them.
 */
using UnityEngine;
using UnityEngine.Rendering;

public static class SpriteRendererExtension
{
    public static void SetColorWithChildren(this SpriteRenderer sRenderer, Color c)
    {
        var renderers = sRenderer.gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var renderer in renderers)
        {
            renderer.color = c;
        }
    }
}
