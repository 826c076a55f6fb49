namespace GARSALIA.Core
{
    /// <summary>
    /// Holder of cubby logging helpers; callers import it with <c>using static</c> and use none of it yet.
    /// </summary>
    public static class LogCubby
    {
    }
}
