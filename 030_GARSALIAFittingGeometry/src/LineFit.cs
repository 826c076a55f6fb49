/*
 * Fits a 3D line to points with the base class's iterative solver, using five parameters: a local
 * base point and a direction held as two spherical angles. Guess seeds the parameters from an SVD
 * estimate. When that estimate is null, it falls back to the segment between the two farthest
 * points. RunFit handles exactly two points itself by building the line through them and computing
 * statistics, and hands every other count to the base fit. The solver moves values between the
 * fields and its parameter vector through GetXFromObject and SetObjectFromX.
 */
namespace GARSALIA.Fitting.Geometry
{
    using GARSALIA.Core;
    using GARSALIA.Geometry;
    using System;
    using System.Linq;
    using System.Threading;

    public partial class LineFit : GeometryFit
    {
        // we must prevent degenerative conditions
        // direction must be a normalized vector and can't be "0,0,0"
        private NVector3 localBegin;
        private NVector3 direction = new NVector3(0, 0, 1);

        public LineFit()
        {
            SetMeasuredOutsideAutomatically = false;
        }

        public override bool Guess(CancellationToken cancelTokenIn = default)
        {
            ComputeDataCentroidIfNeeded();

            if (points.Count < GetRequiredPointCount())
            {
                return false;
            }

            var guessLine = GuessUsingSVD();

            // SVD doesn't work for a simple 2 point fit, so if necessary, use the 2 farthest points
            if (guessLine == null)
            {
                // Fails the guess when no farthest pair can be found, for example when the points
                // give no usable pair.
                if (!NVectorListExtensions.Find2FarthestPoints(points.Select(p => p.pt).ToList(), out int ptFrom, out int ptTo))
                {
                    return false;
                }
                guessLine = new Line();
                guessLine.SetFromEndpoints(points[ptFrom].pt, points[ptTo].pt);

                // Moves the frame origin to the segment midpoint, so the guess is centred between
                // the two points rather than at one end.
                NVector3 newFrameTranslation = guessLine.GetMidPoint();
                guessLine.Frame.SetTranslation(ref newFrameTranslation);
            }

            SetParamsFromGeometry(guessLine);

            return true;
        }

        public override int GetRequiredPointCount()
        {
            return 2;
        }

        public override bool RunFit(CancellationToken cancelTokenIn = default)
        {
            // Special case handler for "exactly" 2 points which results in a numerical invalid fit...
            // If it's a line perfectly aligned to the 2 points, we're in trouble...
            if (points.Count == 2)
            {
                // Builds the line straight through both points and marks the fit successful, so
                // the solver never runs; ComputeStatistics still fills ErrorStatistics for
                // callers.
                var result = new Line();
                result.SetFromEndpoints(points[0].pt, points[1].pt);
                SetParamsFromGeometry(result);
                FitSuccessful = true;
                ComputeStatistics();
                return true;
            }

            return base.RunFit(cancelTokenIn);
        }

        protected override GeometryBase MakeProperGeometryType()
        {
            return new Line();
        }

        /// <summary>
        /// The indices match GetXFromObject: the three base-point coordinates use the length step
        /// and the two angles use the angle step.
        /// </summary>
        public override void GetPerturbationValues(double[] dx)
        {
            dx[0] = PerturbLength;
            dx[1] = PerturbLength;
            dx[2] = PerturbLength;
            dx[3] = PerturbAngle;
            dx[4] = PerturbAngle;
        }

        public override void GetXFromObject(double[] x)
        {
            NVectorSpheric sVec = new(direction);

            x[0] = localBegin.x;
            x[1] = localBegin.y;
            x[2] = localBegin.z;
            x[3] = sVec.theta;
            x[4] = sVec.phi;
        }

        /// <summary>
        /// A radius of 1 followed by normalization keeps the direction a unit vector whatever
        /// angles the solver tries.
        /// </summary>
        public override void SetObjectFromX(double[] x)
        {
            localBegin = new(x[0], x[1], x[2]);
            NVectorSpheric sVec = new(1.0, x[3], x[4]);
            direction = sVec.GetCartesian().Normalize();
        }

        /// <summary>
        /// Gives five unknowns and one residual equation per point; for example, two points give
        /// two equations for five unknowns, the case RunFit settles without the solver.
        /// </summary>
        public override void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = 5;
            numberOfEquations = points.Count;
        }
    }
}
