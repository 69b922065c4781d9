using UnityEngine;

/// <summary>
/// Debug log in a rich-text colour.
/// </summary>
public static class Dbg
{
    public static void Log(string message, Colors color)
    {
        Debug.Log("<color=" + color + ">" + message + "</color>");
    }
}
