/*
 * Holds what the very-near correction uses. Input carries a list of multilines and a threshold
 * distance, with no progress delegate. InOut carries the mesh to modify.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.MeshToolbox.CorrectVeryNear
{
    public class Input
    {
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Multilines;
        public double ThresholdDist;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh MeshToModify;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
