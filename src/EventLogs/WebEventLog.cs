using System;
using System.Diagnostics;
using WebSlideProjector.Configuration;

namespace WebSlideProjector.EventLogs
{
    /// <summary>
    /// Writes the site's errors to the Application event log under the site's assembly name.
    /// </summary>
    public class WebEventLog
    {
        public void LogException(Exception exception, string info)
        {
            LogError(info + Environment.NewLine + exception);
        }

        public void LogError(string message)
        {
            string source = AppSettings.AssemblyName;
            if (!EventLog.SourceExists(source))
            {
                EventLog.CreateEventSource(source, "Application");
            }
            EventLog.WriteEntry(source, message, EventLogEntryType.Error);
        }
    }
}
