/*
 * Wraps a Line geometry as a physical toy, passing length, midpoint, end points, transform and
 * offset handling through to the line. Serialization stores only the line after the base state.
 * Quantize rounds the length in display units and converts it back to building units.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("LineToy", 0)]
    public class LineToy : PhysicalToy, IDirection, IRay, IProjectionTarget, ILength
    {
        /// <summary>
        /// Backing geometry. The LineGeom setter stores the given object as is, while
        /// SetPhysicalProperties stores a MakeCopy of the source line.
        /// </summary>
        private Line lineGeom;

        public override string DescriptiveName
        {
            get
            {
                return Strings.Line;
            }
        }

        public Line LineGeom
        {
            get { return lineGeom; }
            set { this.lineGeom = value; }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(this.lineGeom);
        }

        protected LineToy(BlurSerializer s)
            : base(s)
        {
            // Schema 0 has a single layout: after the base state, only the line, read in the order
            // Serialize writes it.
            lineGeom = (Line)s.ReadObject();
        }

        public LineToy()
        {
            LineGeom = new Line();
        }

        public LineToy(LineToy source)
        {
            Set(source);
        }

        public override void SetPhysicalProperties(PhysicalToy source)
        {
            base.SetPhysicalProperties(source);

            LineToy sourceLine = source as LineToy;

            if (sourceLine != null)
            {
                // Takes a MakeCopy of the source line rather than its reference.
                LineGeom = sourceLine.LineGeom.MakeCopy<Line>();
            }
        }

        public override GeometryBase GetGeometry()
        {
            return LineGeom;
        }

        #region IProjectionTarget Members

        public OffsetHandling OffsetCompensationMethod
        {
            get
            {
                return LineGeom.OffsetCompensationMethod;
            }

            set
            {
                LineGeom.SetOffsetCompensationMethod(value);
            }
        }

        #endregion
        #region ILength Members

        public double Length
        {
            get { return LineGeom.Length; }
            set { LineGeom.Length = value; }
        }

        #endregion

        public NVector3 GetMidPoint()
        {
            return LineGeom.GetMidPoint();
        }

        public void GetEndPoints(out NVector3 ptA, out NVector3 ptB)
        {
            LineGeom.GetEndPoints(out ptA, out ptB);
        }

        public override NTransform Transform
        {
            // The placement is held on the line geometry itself, so it is saved and copied along
            // with the line.
            get
            {
                return LineGeom.Transform;
            }
            set
            {
                LineGeom.Transform = value;
            }
        }

        public override void Quantize(double nearestValue, DisplayConverter converter)
        {
            base.Quantize(nearestValue, converter);

            // The factor converts from building units to the display profile's units.
            double conversionFromBaseUnits = UnitOfLength.GetConversionFactor
                (converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);

            // Scales into display units, quantizes there, then divides back, so nearestValue is a
            // step in display units; for example, factor 0.1 turns length 23 into 2.3 before
            // quantizing.
            this.LineGeom.Length = (LineGeom.Length * conversionFromBaseUnits).Quantize(nearestValue) / conversionFromBaseUnits;
        }
    }
}
