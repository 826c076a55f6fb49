/*
 * Fits a circle in 3D, described by an origin, a plane normal and a radius, to the fit points.
 * Least-squares fits are delegated to the base class, with the unknowns laid out by GetXFromObject
 * and SetObjectFromX. Minimum-circumscribed and maximum-inscribed fits are handed whole to the
 * geometry fit provider. Guess seeds the parameters from three far-apart points.
 * FlipMeasuredOutside grows or shrinks the radius when the measured side changes.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System;
using System.Linq;
using System.Threading;

namespace GARSALIA.Fitting.Geometry
{
    public partial class CircleFit : PlanarGeometryFit
    {
        public enum FitType
        {
            LeastSquares,
            MinCircumscribe,
            MaxInscribe
        }

        private NVector3 localOrigin;

        /// <summary>
        /// Radius of the current parameters; ValidateGeometry accepts the fit only when it is
        /// positive.
        /// </summary>
        private double radius;

        public FitType desiredFitType;

        public double? LockRadius { get; set; }

        public CircleFit()
        {
            LockRadius = null;
            MeasuredOutside = false;
        }

        protected override bool ValidateGeometry()
        {
            return radius > 0;
        }

        /// <summary>
        /// Only least squares uses the base GuessAndRunFit. The other fit types go straight to
        /// RunFit, which runs its own Guess only when the radius is locked.
        /// </summary>
        public override bool GuessAndRunFit(CancellationToken cancelTokenIn = default(CancellationToken))
        {
            if (desiredFitType == FitType.LeastSquares)
                return base.GuessAndRunFit(cancelTokenIn);
            return RunFit(cancelTokenIn);
        }

        public override bool Guess(CancellationToken cancelTokenIn = default(CancellationToken))
        {
            ComputeDataCentroidIfNeeded();
            if (points.Count < GetRequiredPointCount())
                return false;
            // Seeds from the circle through the three points Find3FarthestPoints picks; if either
            // step fails, the guess returns false.
            if (!NVectorListExtensions.Find3FarthestPoints(points.Select(p => p.pt).ToList(), out var first, out var second, out var third))
                return false;
            if (!CircleFactory.MakeCircle(points[first].pt, points[second].pt, points[third].pt, out var circle, out _))
                return false;
            if (LockRadius.HasValue)
                circle.Radius = LockRadius.Value;
            // Flips the circle's normal, keeping its X axis, when it points against the desired
            // plane direction.
            NVector3 desiredPlaneDirection = GetDesiredPlaneDirection(circle.Frame.GetZAxis());
            if (desiredPlaneDirection.IsValid())
            {
                NVector3 zAxis = circle.Frame.GetZAxis();
                if (desiredPlaneDirection.Dot(ref zAxis) < 0.0)
                    circle.Frame.FlipZAxisWhilePreservingXAxis();
            }
            SetParamsFromGeometry(circle);
            AutoSetMeasuredOutsideIfNeeded();
            // A non-positive radius after the measured-outside check gets one retry with the
            // opposite side. FlipMeasuredOutside turns that into a radius change of twice the
            // radial offset.
            if (!ValidateGeometry() && SetMeasuredOutsideAutomatically)
            {
                FlipMeasuredOutside(MeasuredOutside, !MeasuredOutside);
                MeasuredOutside = !MeasuredOutside;
            }
            return ValidateGeometry();
        }

        public override int GetRequiredPointCount()
        {
            return 3;
        }

        /// <summary>
        /// Least squares solve the circle's system; the minimum circumscribed and maximum inscribed circles come
        /// from the fit provider.
        /// </summary>
        public override bool RunFit(CancellationToken cancelTokenIn = default(CancellationToken))
        {
            if (desiredFitType == FitType.LeastSquares)
                return base.RunFit(cancelTokenIn);
            FitSuccessful = false;
            Circle nominal = null;
            // A nominal circle is built only when the radius is locked, so the provider has a
            // radius to hold; otherwise it gets null.
            if (LockRadius.HasValue && Guess(cancelTokenIn))
            {
                GetGeometryFromParams(out var guess);
                nominal = (Circle)guess;
            }
            // The provider receives the negation of MeasuredOutside, the mapped method and the
            // lock flag. Too few points fails without calling it.
            if (points.Count < GetRequiredPointCount() || !GeomFitProviderInstance.geomFitProvider.DoCircleFit(nominal, !MeasuredOutside,
                    points, MapFitTypeToCircleFitMethod(desiredFitType), new UnitsProfile(), LockRadius.HasValue, out var circle))
                return false;
            SetParamsFromGeometry(circle);
            FitSuccessful = ValidateGeometry();
            return FitSuccessful;
        }

        private static CircleFitMethod MapFitTypeToCircleFitMethod(FitType type)
        {
            switch (type)
            {
                case FitType.LeastSquares:
                    return CircleFitMethod.LeastSquares;
                case FitType.MinCircumscribe:
                    return CircleFitMethod.MinimumCircumscribe;
                case FitType.MaxInscribe:
                    return CircleFitMethod.MaximumInscribe;
                default:
                    return CircleFitMethod.LeastSquares;
            }
        }
        protected override GeometryBase MakeProperGeometryType()
        {
            return new Circle();
        }

        /// <summary>
        /// Unknowns are origin x, y, z, normal theta and phi, plus radius unless it is locked. Each
        /// point adds two equations, so 10 points give 20.
        /// </summary>
        public override void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = ((!LockRadius.HasValue) ? 6 : 5);
            numberOfEquations = points.Count * 2;
        }

        /// <summary>
        /// Entries follow the x layout of GetXFromObject. With a locked radius, dx[5] is left
        /// untouched and radius is set to the locked value as a side effect.
        /// </summary>
        public override void GetPerturbationValues(double[] dx)
        {
            dx[0] = PerturbLength;
            dx[1] = PerturbLength;
            dx[2] = PerturbLength;
            dx[3] = PerturbAngle;
            dx[4] = PerturbAngle;
            if (!LockRadius.HasValue)
            {
                dx[5] = PerturbLength;
            }
            else
            {
                radius = LockRadius.Value;
            }
        }

        public override void GetXFromObject(double[] x)
        {
            x[0] = localOrigin.x;
            x[1] = localOrigin.y;
            x[2] = localOrigin.z;
            NVectorSpheric nVectorSpheric = new NVectorSpheric(normal);
            x[3] = nVectorSpheric.theta;
            x[4] = nVectorSpheric.phi;
            if (!LockRadius.HasValue)
            {
                x[5] = radius;
            }
        }

        public override void SetObjectFromX(double[] x)
        {
            localOrigin = new NVector3(x[0], x[1], x[2]);
            NVectorSpheric nVectorSpheric = new NVectorSpheric(1.0, x[3], x[4]);
            normal = nVectorSpheric.GetCartesian().Normalize();
            if (!LockRadius.HasValue)
            {
                radius = x[5];
            }
        }

        /// <summary>
        /// Moves the radius by twice the radial offset consensus. An offset of 0.5 gives +1.0 when
        /// switching to measured inside and -1.0 when switching to outside, so radius 10 becomes 9.
        /// No consensus, or zero, leaves the radius unchanged.
        /// </summary>
        protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState)
        {
            if (fromMOState == toMOState)
            {
                return;
            }

            double? radialOffset = GetOffsetRadialConcensus();
            if (!radialOffset.HasValue || radialOffset == 0.0)
            {
                return;
            }

            double radiusChange = radialOffset.Value * 2.0;
            if (toMOState)
            {
                radiusChange = 0.0 - radiusChange;
            }

            radius += radiusChange;
        }

        public override double? GetCoverageFactor()
        {
            return CheckCoverage.CheckCircle(GetPoints());
        }

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CircleFit");
    }
}
