// DRM types for ActivationV3Converter: the logger it must use (SelbeRio.Common.Logging).
using System;

namespace SelbeRio.Common.Logging
{
    /// Marks a class that logs through EDULogger only.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MustUseEDULoggerAttribute : Attribute
    {
    }

    public enum LogType
    {
        ActivationV3Converter
    }

    /// Writes through Unity's Debug with the log type as prefix, e.g. "[ActivationV3Converter] text".
    public static class EDULogger
    {
        public static void Log(string message, LogType type)
        {
            UnityEngine.Debug.Log("[" + type + "] " + message);
        }

        public static void LogError(string message, LogType type)
        {
            UnityEngine.Debug.LogError("[" + type + "] " + message);
        }
    }
}
