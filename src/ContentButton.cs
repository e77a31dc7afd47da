/*
 * Holds a chapter page index on a GameObject and has no behaviour of its own.
 */
using UnityEngine;

public class ContentButton : MonoBehaviour
{
    public int chapterPageIndex;

}
