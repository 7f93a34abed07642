namespace Gartavia.Utilities.Interface
{
    /// <summary>
    /// One method a level: info, error, success and data.
    /// </summary>
    public interface IGartaviaLogger
    {
        void LogInfo(string message);
        void LogError(string message);
        void LogSuccess(string message);
        void LogData(string message);
    }
}
