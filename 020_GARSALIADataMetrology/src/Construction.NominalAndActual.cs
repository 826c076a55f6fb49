using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    public partial class Construction
    {
        /// <summary>
        /// Fills the extraction centre vector groups (when kept as outputs): nominal centre to actual centre, and the
        /// nominal axis to the actual centre. Left empty unless both sides are valid and reduce to a point.
        /// </summary>
        protected void ComputeResultsRequiringNominalAndActual()
        {
            var centerCenter = GetVectorGroup(PrescribedChild.ExtractionCenterCenterVectors);
            var axisCenter = GetVectorGroup(PrescribedChild.ExtractionCenterAxisVectors);
            if (centerCenter == null && axisCenter == null)
                return;
            PhysicalToy nominal = GetNominalOrComputedNominal(), actual = GetActualPhysicalToy();
            if (nominal is not IPointReducible nomPt || actual is not IPointReducible actPt || !nominal.Valid || !actual.Valid)
                return;
            NVector3 n = nomPt.GetReduciblePoint(), a = actPt.GetReduciblePoint();
            if (!n.IsValid() || !a.IsValid())
                return;
            if (centerCenter != null)
            {
                centerCenter.SetVectors(new[] { new VectorGroupItem(n, a, n.Distance(a)) });
                centerCenter.Valid = true;
            }
            NVector3 axis = (nominal as IDirection)?.GetDirection() ?? NVector3.Invalid;
            if (axisCenter != null && axis.IsValid() && axis.Length() > 0)
            {
                axis = axis.Normalize();
                NVector3 foot = n + axis * (a - n).Dot(axis);
                axisCenter.SetVectors(new[] { new VectorGroupItem(foot, a, foot.Distance(a)) });
                axisCenter.Valid = true;
            }
        }
    }
}
