/*
 * Exit codes numbered by declaration order from Success = 0; inserting a member shifts the value
 * of every later one.
 */
using System.Runtime.CompilerServices;

namespace belleLix.Algo.Deformation.ResampleMultilineByNumberOfPoints
{
    /// <summary> Error codes </summary>
    public enum ExitCode
    {
        Success = 0,
        InvalidMultiline,
        ErrorInvalidNumberOfPoints,
        ExceptionOccurred
    };
}
