/*
 * Marker attribute with no members, placed on the asked field.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
}
