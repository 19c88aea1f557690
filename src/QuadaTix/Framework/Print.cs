/*
 * Shorthand that passes any message straight to Debug.Log.
 */
using UnityEngine;

namespace QuadaTix.Framework
{
    public static class Print
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }
    }
}
