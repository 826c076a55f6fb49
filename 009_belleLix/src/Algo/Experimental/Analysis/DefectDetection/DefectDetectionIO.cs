/*
 * Holds what defect detection on a mesh uses. Input carries a selection radius defaulting to -1, a
 * Flexibility level defaulting to HIGH and a progress delegate. InOut carries the mesh.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Experimental.Analysis.DefectDetection
{
    public class Input
    {
        /// Default value = -1.000000
        public Double SelectionRadius = -1.000000;
        /// Default value = Flexibility.HIGH
        public Flexibility FlexibilityLevel = Flexibility.HIGH;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
    /// <summary>
    /// This class groups two doubles, both 0 by default; neither Input nor InOut refers to it.
    /// </summary>
    public class DefectInfo
    {
        public double Quality;
        public double Defect;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
