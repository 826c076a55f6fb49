using System.Runtime.CompilerServices;

namespace belleLix.Algo.Extraction.ExtractCylinderFromMesh
{
    /// <summary> Enumeration class to designates the level of constraint for the cylinder extraction. </summary>
    public enum Constraint
    {
        /// <summary> No constraint </summary>
        Free = 0,
        /// <summary> Lower constraint </summary>
        Lenient,
        /// <summary> Higher constraint </summary>
        Strict
    }

    /// <summary> Error codes returned by <see cref="ExtractCylinderFromMesh.Compute(Input, Options)"/>. </summary>
    public enum ExitCode
    {
        /// <summary>
        /// The three ...ButNull codes each report a constraint that was requested with its value
        /// left null. Success stays 0.
        /// </summary>
        Success = 0,
        NotEnoughSeedTriangles,
        Center1ConstraintButNull,
        DirectionConstraintButNull,
        RadiusConstraintButNull,
        ExceptionOccurred
    };

    /// <summary> Result of <see cref="ExtractCylinderFromMesh.Compute(Input, Options)"/> </summary>
    public struct Result
    {
        /// <summary> Exit code. </summary>
        public ExitCode ExitCode;

        /// <summary> Output </summary>
        public Output Output;
    };
}
