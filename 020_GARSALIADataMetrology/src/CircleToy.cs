/*
 * Represents a measured circle as a physical toy whose radius, transform and offset handling all
 * delegate to one Circle geometry object. The circle is serialized after the base fields and read
 * back in that order, and copying physical properties takes a copy of the geometry, so two toys
 * never share it. Proximity checks first reject targets whose z, after mapping through the
 * circle's frame, is too large, and only then use the base test with radial offset.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    [BlurAttribute(nameof(CircleToy))]
    public class CircleToy : PhysicalToy, IRadius, IPointReducible, IDirection, IPlanar, IProjectionTarget
    {
        public double Radius
        {
            get
            {
                return CircleGeom.Radius;
            }
            set
            {
                CircleGeom.Radius = value;
            }
        }

        public Circle CircleGeom
        {
            get
            {
                return circleGeom;
            }
            set
            {
                circleGeom = value;
            }
        }

        public override void Serialize( BlurSerializer s )
        {
            base.Serialize( s );
            s.Write( circleGeom );
        }

        /// <summary>
        /// Starts as a new Circle, so Radius and Transform work before any assignment.
        /// </summary>
        Circle circleGeom = new Circle();

        protected CircleToy( BlurSerializer s )
            : base( s )
        {
            circleGeom = (Circle) s.ReadObject();
        }

        public CircleToy()
        {
        }

        public CircleToy(CircleToy source)
        {
            Set(source);
        }

        public override void SetPhysicalProperties(PhysicalToy source)
        {
            base.SetPhysicalProperties(source);
            if (source is CircleToy toSource)
            {
                // A copy, so later edits to either toy's circle do not affect the other.
                CircleGeom = toSource.CircleGeom.MakeCopy();
            }
        }

        public override string DescriptiveName
        {
            get
            {
                return Strings.Circle;
            }
        }

        public override GeometryBase GetGeometry()
        {
            return CircleGeom;
        }

        public override double GetAppropriateOffset(TargetOffsets offsets)
        {
            // Circles use the radial part of the target offsets.
            return offsets.OffsetRadial;
        }

        public override double? GetProximityToFeature(TargetToy target, bool useRadialOffset)
        {
            double diam = 2 * CircleGeom.Radius;
            // The limit is the diameter plus the target offset: radius 5 and offset 1 give 11, so
            // a mapped z of 12 returns null.
            if (Math.Abs((!CircleGeom.Frame * target.Point).z) > diam + target.GetTargetOffset())
            {
                return null;
            }
            // Passes true whatever useRadialOffset was.
            return base.GetProximityToFeature(target, true);
        }

        public override NTransform Transform
        {
            get
            {
                return CircleGeom.Transform;
            }
            set
            {
                CircleGeom.Transform = value;
            }
        }

        public override void Quantize(double nearestValue, DisplayConverter converter)
        {
            base.Quantize(nearestValue, converter);
            // Rounding happens in display units: with a factor of 10, a radius of 1.234 becomes
            // 12.34, is quantized to nearestValue there, and is divided by 10 to return to
            // building units.
            double cf = UnitOfLength.GetConversionFactor(converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);
            CircleGeom.Radius = (cf * CircleGeom.Radius).Quantize(nearestValue) / cf;
        }

        public OffsetHandling OffsetCompensationMethod => CircleGeom.OffsetCompensationMethod;
    }
}
