/*
 * Holds one point's fit data: the input point, which stays Invalid until assigned, an offset, a
 * weight defaulting to 1, its transformed position and error, and optional nominal and
 * probe-offset records.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Optimization;

namespace GARSALIA.Fitting
{
    public class ObjFitPoint
    {
        public NVector3 point = NVector3.Invalid;
        public double offset;
        public string? name;
        public double weight = 1;
        public object? sourceEntity;
        public NVector3 pointTransformed;
        public double error;
        public PointAndNormal? nominalPtAndNormal;
        public ProbeOffsetCompensationInput? probeOffsetInput;
        public ProbeOffsetCompensationResult? probeOffsetResult;
    }
}
