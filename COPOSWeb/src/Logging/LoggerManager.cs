using NLog;

namespace COPOSWeb.Logging
{
    /// <summary>
    /// ILog over NLog: each severity goes to the same-named NLog level of one shared logger.
    /// </summary>
    public class LoggerManager : ILog
    {
        private static readonly NLog.ILogger logger = LogManager.GetCurrentClassLogger();

        public void Information(string message) => logger.Info(message);

        public void Warning(string message) => logger.Warn(message);

        public void Debug(string message) => logger.Debug(message);

        public void Error(string message) => logger.Error(message);
    }
}
