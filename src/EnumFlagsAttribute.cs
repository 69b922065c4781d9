/*
 * Marker attribute with no members; Transition's transition field is tagged with it.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
}
