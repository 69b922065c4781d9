/*
 * Empty component table for the Ui context: zero components, with empty name and type arrays.
 */
using System;

public static class UiComponentsLookup
{
    public const int TotalComponents = 0;

    public static readonly string[] componentNames = new string[0];

    public static readonly Type[] componentTypes = new Type[0];
}
