using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.CloudExtractChainMultiline
{
    /// <summary> Specifies the behaviour to make polyline closing. </summary>
    public enum ClosingOption
    {
        /// <summary> No closing at all. </summary>
        NoClosing = 0,
        /// <summary> Full closing. </summary>
        FullClosing,
        /// <summary> Limited closing. </summary>
        LimitedClosing
    };

    /// <summary> Error codes returned by <see cref="CloudExtractChainMultiline.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// Codes after Success are numbered implicitly, so ChainingError is 3. Inserting a code
        /// above it shifts it.
        /// </summary>
        Success = 0,
        EmptyCloud,
        DepartureSearchError,
        ChainingError,
        ExtractPolylineFromChainError,
        ExceptionOccurred
    };
}
