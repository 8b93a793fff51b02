/*
 * A logging contract with one string-message method for each severity: information, warning, debug
 * and error.
 */
using NLog;

namespace COPOSWeb.Logging
{
    public interface ILog
    {
        void Information(string message);
        void Warning(string message);
        void Debug(string message);
        void Error(string message);
    }
}
