/*
 * Turns every forward slash in a path string into a backslash.
 */
using System;

namespace BarrelCombat
{
    public static class FileHelper
    {
        public static string CleanPath(string path)
        {
            return path.Replace('/', '\\');
        }
    }
}
