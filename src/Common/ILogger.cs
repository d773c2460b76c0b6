/*
 * Logging contract: a message, optionally with a Debug or Info level.
 */
namespace Common.Logging
{
    public enum LogMessageLevel
    {
        Debug,
        Info
    }

    public interface ILogger
    {
        void Log(string message);

        void Log(string message, LogMessageLevel level);
    }
}
