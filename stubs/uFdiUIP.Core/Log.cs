// Stand-in for the host's log; a real FDI host keeps its own application log.
namespace uFdiUIP.Core.Log
{
    using System.Diagnostics;

    public enum LogType
    {
        ApplicationLog
    }

    public class Logger
    {
        public void Error(string message, LogType logType)
        {
            Trace.TraceError(logType + ": " + message);
        }
    }
}
