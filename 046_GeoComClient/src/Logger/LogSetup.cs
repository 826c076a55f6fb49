namespace Logger
{
    /// <summary>
    /// The logger shared by the RAPI classes.
    /// </summary>
    internal static class LogSetup
    {
        public static ILogger Logger { get; } = new GeoComLogger();
    }
}
