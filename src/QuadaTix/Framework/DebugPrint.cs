/*
 * Thin wrappers over Debug.Log; PrintWarning also logs at plain log level, not as a warning.
 */
using UnityEngine;

namespace QuadaTix.Framework
{
    public static class DebugPrint
    {
        public static void Print(object message)
        {
            Debug.Log(message);
        }

        public static void PrintWarning(object message)
        {
            Debug.Log(message);
        }
    }
}
