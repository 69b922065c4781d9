/*
 * Joins any number of path segments, in order, with Path.Combine, starting from an empty string.
 */
using System.IO;

public class PathExtension
{
    public static string Combine(params string[] paths)
    {
        string combinedPaths = string.Empty;
        foreach (string path in paths)
        {
            combinedPaths = Path.Combine(combinedPaths, path);
        }
        return combinedPaths;
    }
}
