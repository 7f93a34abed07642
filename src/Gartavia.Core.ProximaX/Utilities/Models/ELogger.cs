namespace Gartavia.Utilities.Models
{
    /// <summary>
    /// Where a logger writes: the console, a log file, NLog or Seq.
    /// </summary>
    public enum ELogger
    {
        Console,
        FILE,
        NLog,
        Seq
    }
}
