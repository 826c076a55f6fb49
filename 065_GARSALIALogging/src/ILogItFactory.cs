namespace GARSALIA.Logging
{
    /// <summary>
    /// Hands out named loggers.
    /// </summary>
    public interface ILogItFactory
    {
        ILogIt GetLogger(string name);
    }
}
