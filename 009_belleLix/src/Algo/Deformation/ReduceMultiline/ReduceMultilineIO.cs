/*
 * Holds what multiline reduction uses. Input carries a target point count, a deviation defaulting
 * to Double.MaxValue, a point-position flag defaulting to true and a progress delegate. InOut
 * carries the multiline.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.ReduceMultiline
{
    public class Input
    {
        /// <summary>
        /// This field is unsigned, with no initializer, so it is 0 until set.
        /// </summary>
        public uint NbPoint;
        /// Default value = Double.MaxValue
        public Double Deviation = System.Double.MaxValue;
        /// Default value = true
        public bool OptimizePointPosition = true;
        public valradex.ProgressDelegate Thermo;
    }
    public class InOut
    {
        public valradex.Data.Line.IMMultiline Multiline;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
