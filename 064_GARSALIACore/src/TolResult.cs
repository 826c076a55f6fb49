namespace GARSALIA.Core
{
    /// <summary>
    /// Outcome of checking a value against a tolerance. Pass, Ok and INSIDE are the same value.
    /// </summary>
    public enum TolResult
    {
        /// <summary>No active tolerance, so nothing was checked.</summary>
        None,
        Pass,
        /// <summary>Below the lower limit.</summary>
        Low,
        /// <summary>Above the upper limit.</summary>
        High,

        Ok = Pass,
        INSIDE = Pass,
    }
}
