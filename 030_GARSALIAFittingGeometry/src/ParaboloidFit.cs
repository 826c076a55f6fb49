/*
 * Sets up a paraboloid for the base class's solver with six parameters: a local focal point, an
 * axis direction as two spherical angles, and the focal length. The geometry counts as valid only
 * while the focal length is positive. At least six points are required, and the measured-outside
 * flip does nothing. Debug traces are switched on in the constructor.
 */
namespace GARSALIA.Fitting.Geometry
{
    using GARSALIA.Core;
    using GARSALIA.Geometry;

    public partial class ParaboloidFit : GeometryFit
    {
        // Local focus point and direction define the paraboloid shape
        private double focalLength;
        private NVector3 localFocalPoint;
        private NVector3 direction = new(0, 0, 1);

        public ParaboloidFit() { EnableDebugTraces = true; }

        protected override bool ValidateGeometry()
        {
            // A zero or negative focal length proposed by the solver makes the geometry invalid.
            return focalLength > 0;
        }

        protected override GeometryBase MakeProperGeometryType()
        {
            return new Paraboloid();
        }

        public override int GetRequiredPointCount()
        {
            return 6;
        }

        protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState) { }

        public override void GetPerturbationValues(double[] dx)
        {
            dx[0] = PerturbLength;
            dx[1] = PerturbLength;
            dx[2] = PerturbLength;
            dx[3] = PerturbAngle;
            dx[4] = PerturbAngle;
            // The focal length, the sixth parameter, is perturbed by a length step like the point
            // coordinates.
            dx[5] = PerturbLength;
        }

        public override void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = 6;
            numberOfEquations = points.Count;
        }

        public override void GetXFromObject(double[] x)
        {
            NVectorSpheric sVec = new(direction);

            x[0] = localFocalPoint.x;
            x[1] = localFocalPoint.y;
            x[2] = localFocalPoint.z;
            x[3] = sVec.theta;
            x[4] = sVec.phi;
            x[5] = focalLength;
        }

        public override void SetObjectFromX(double[] x)
        {
            localFocalPoint = new(x[0], x[1], x[2]);
            // A unit radius plus normalization keeps the axis a unit vector for any angles.
            NVectorSpheric sVec = new(1.0, x[3], x[4]);
            direction = sVec.GetCartesian().Normalize();
            // The focal length is taken as given, even when it is not positive; ValidateGeometry
            // is what rejects such values.
            focalLength = x[5];
        }
    }
}
