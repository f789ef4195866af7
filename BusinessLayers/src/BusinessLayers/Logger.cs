/*
 * Writes information, warning and error messages to the Windows Application event log under the
 * source "Antyplagiat", registering that source when it is missing.
 */
using System.Diagnostics;

namespace BusinessLayers
{
    static class Logger
    {
        const string LoggerSourceName = "Antyplagiat";

        const string ApplicationsLogName = "Application";

        public static void LogInfo(string message)
        {
            Log(message, EventLogEntryType.Information);
        }

        public static void LogWarning(string message)
        {
            Log(message, EventLogEntryType.Warning);
        }

        public static void LogError(string message)
        {
            Log(message, EventLogEntryType.Error);
        }

        private static void Log(string message, EventLogEntryType entryType)
        {
            // SourceExists and CreateEventSource can throw a SecurityException when the process
            // lacks the rights to search or register event sources.
            if (!EventLog.SourceExists(LoggerSourceName))
            {
                EventLog.CreateEventSource(LoggerSourceName, ApplicationsLogName);
            }

            EventLog.WriteEntry(LoggerSourceName, message, entryType);
        }
    }
}
