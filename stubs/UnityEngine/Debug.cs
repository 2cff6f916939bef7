// A plain stand-in for the Unity engine: Debug, logging to the console and to StandIn.log.
using System;

namespace UnityEngine
{
    public static class Debug
    {

        public static void Log(object message) { StandIn.Write("", message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { StandIn.Write("Error: ", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { StandIn.Write("Exception: ", exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Break() { }
    }
}
