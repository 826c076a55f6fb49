using GARSALIA.Core;
using GARSALIA.Fitting;

namespace GARSALIA.Data.Metrology
{
    public abstract partial class AlignmentBehavior
    {
        /// <summary>
        /// Alignment from one or two point pairs, too few for a best fit: one pair gives a pure shift, two pairs also turn
        /// the actual span onto the nominal one. The transform moves actuals onto nominals; each point gets its moved
        /// actual and delta. False when there are no pairs or more than two.
        /// </summary>
        public static bool PerformApproximateAlignment(List<BestFitPoint> points, out NScalingTransform transform, out FitResults results, out ErrorSet errors)
        {
            transform = null;
            results = null;
            errors = null;
            if (points == null || points.Count == 0 || points.Count > 2)
                return false;

            var t = new NTransform();
            if (points.Count == 2)
            {
                NVector3 a = points[1].actual - points[0].actual;
                NVector3 n = points[1].nominal - points[0].nominal;
                NVector3 axis = a.Cross(n);
                if (axis.Length() > 1e-12)
                    t.SetRotation(axis.Normalize(), Math.Atan2(axis.Length(), a.Dot(n)) * 180 / Math.PI);
            }
            NVector3 actualCenter = points.Select(p => p.actual).Avg();
            t.SetTranslation(points.Select(p => p.nominal).Avg() - t.MultiplyRot(actualCenter));

            foreach (var p in points)
            {
                p.actualXFormed = t.TransformPoint(p.actual);
                p.delta = p.nominal - p.actualXFormed;
            }
            var distances = points.Select(p => p.delta.Length()).ToArray();
            transform = new NScalingTransform(t);
            results = new FitResults(distances);
            errors = new ErrorSet(distances);
            return true;
        }
    }
}
