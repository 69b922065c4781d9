/*
 * Static helpers for hex colour conversion, delayed calls run as coroutines through
 * SceneAttachment, Android storage queries through Java interop, and Unix-epoch seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using BrataRen.Framework.SceneAttach;
using UnityEngine.Networking;

public static class Util
{
    #region Time

        private static readonly DateTime unixstart = new DateTime(1970, 1, 1);

        #region Color Conversions
            public static string ColorToHex(Color32 color)
            {
                // Gives six hex digits RRGGBB with no alpha and no '#'. For example, (255,128,0)
                // becomes "FF8000".
                return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
            }
        
            public static Color HexToColor(string hex)
            {
                // Expects at least six hex characters with no leading '#'. "FF8000" gives
                // (255,128,0), and alpha is always 255.
                byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                return new Color32(r,g,b,255);
            }
        #endregion

    /// <summary>
    /// The delay uses scaled time, so it pauses while Time.timeScale is 0; the real-time variant
    /// below does not pause.
    /// </summary>
    public static void CallTimeDelayed(float delay, Action action) {
        SceneAttachment.AttachCoroutine(WaitOnAction(delay,action));
    }

    /// <summary>
    /// Returns the Coroutine so the caller can keep a handle to it.
    /// </summary>
    public static Coroutine CallRealTimeDelayed(float delay, Action action) {
        return SceneAttachment.AttachCoroutine(WaitRealTimeOnAction(delay, action));
    }

    public static void CallFrameDelayed(int delay, Action action) {
        SceneAttachment.AttachCoroutine(PerformAfterFrame(delay, action));
    }

    private static IEnumerator WaitOnAction(float delay, Action action) {
        yield return new WaitForSeconds(delay);
        action();
    }

    private static IEnumerator WaitRealTimeOnAction(float delay, Action action) {
        yield return new WaitForSecondsRealtime(delay);
        action();
    }


    /// <summary>
    /// A count of 0 runs the action without yielding, and a count of 2 runs it after two frames.
    /// </summary>
    private static IEnumerator PerformAfterFrame(int count, Action action) {
        for (int i = 0; i < count; i++)
        {
            yield return null;
        }
        action();
    }


    public static string GetSystemRootDirectoryPath()
    {
        // Works only through Android's Java classes; returns the absolute path of the root
        // directory from Environment.
        AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
        return environment.CallStatic<AndroidJavaObject>("getRootDirectory").Call<string>("getAbsolutePath");
    }

    public static string GetSystemDataDirectoryPath()
    {
        AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment");
        return environment.CallStatic<AndroidJavaObject>("getDataDirectory").Call<string>("getAbsolutePath");
    }

    public static long GetAvailableBytes(string path)
    {
        AndroidJavaObject statFs = new AndroidJavaObject("android.os.StatFs", path);
        // Returns the bytes that StatFs reports as available on the filesystem holding the given
        // path.
        return statFs.Call<long>("getAvailableBytes");
    }

    public static long GetTime()
    {
        // Whole seconds since 1970 UTC; the long cast drops the fraction.
        return (long)(DateTime.UtcNow - unixstart).TotalSeconds;
    }

    public static long GetTimestampFromDateTime(DateTime timestamp)
        {
            // A DateTime of Unspecified kind is treated as local time by ToUniversalTime before
            // the subtraction.
            return (long)(timestamp.ToUniversalTime() - unixstart).TotalSeconds;
        }

    #endregion
}
