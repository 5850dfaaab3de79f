/*
 * Static helpers that pass network log, warning and error messages straight to Unity's Debug log
 * at the same level.
 */
using UnityEngine;

namespace UNetPkg
{
    public static class UNetUtility
    {
        public static void Log(string logStr)
        {
            Debug.Log(logStr);
        }

        public static void LogWarning(string warningStr)
        {
            Debug.LogWarning(warningStr);
        }

        public static void LogError(string errorStr)
        {
            Debug.LogError(errorStr);
        }
    }
}
