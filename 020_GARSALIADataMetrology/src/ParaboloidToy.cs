/*
 * Wraps a Paraboloid geometry as a physical toy, passing length, midpoint, end points, transform
 * and offset handling through to it. Serialization stores only the paraboloid after the base
 * state. Quantize rounds both the focal length and the length in display units.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("ParaboloidToy", 0)]
    public class ParaboloidToy : PhysicalToy, IDirection, IRay, ILength, IProjectionTarget, IPointReducible
    {
        public override string DescriptiveName
        {
            get
            {
                return Strings.Paraboloid;
            }
        }
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(this.paraboloidGeom);
        }

        protected ParaboloidToy(BlurSerializer s)
            : base(s)
        {
            // Schema 0 has a single layout, read in the order Serialize writes it.
            paraboloidGeom = (Paraboloid)s.ReadObject();
        }

        public Paraboloid ParaboloidGeom
        {
            get { return paraboloidGeom; }
            // Stores the given object as is; only SetPhysicalProperties takes a MakeCopy.
            set { paraboloidGeom = value; }
        }

        public ParaboloidToy()
        {
            this.ParaboloidGeom = new Paraboloid();
        }

        public ParaboloidToy(ParaboloidToy source)
        {
            this.Set(source);
        }

        public override void SetPhysicalProperties(PhysicalToy source)
        {
            base.SetPhysicalProperties(source);

            ParaboloidToy sourceParaboloid = source as ParaboloidToy;

            if(sourceParaboloid != null)
            {
                // Takes a MakeCopy of the source geometry rather than sharing its reference.
                ParaboloidGeom = sourceParaboloid.ParaboloidGeom.MakeCopy<Paraboloid>();
            }
        }
        # region ILength

        public double Length
        {
            get { return ParaboloidGeom.Length; }
            set { ParaboloidGeom.Length = value; }
        }
        #endregion

        public NVector3 GetMidPoint()
        {
            return ParaboloidGeom.GetMidPoint();
        }

        public void GetEndPoints(out NVector3 ptA, out NVector3 ptB)
        {
            // The geometry call takes ref arguments, which C# requires to be definitely assigned,
            // so both out parameters are set to default first.
            ptA = default;
            ptB = default;
            ParaboloidGeom.GetEndPoints(ref ptA, ref ptB);
        }

        /// <summary>
        /// Backing field for ParaboloidGeom; serialization, transform and offset handling all go
        /// through it.
        /// </summary>
        private Paraboloid paraboloidGeom;

        public override GeometryBase GetGeometry()
        {
            return ParaboloidGeom;
        }

        public override NTransform Transform
        {
            get
            {
                // The placement lives on the geometry, so it is saved and copied along with the
                // paraboloid.
                return ParaboloidGeom.Transform;
            }
            set
            {
                ParaboloidGeom.Transform = value;
            }
        }

        public override void Quantize(double nearestValue, DisplayConverter converter)
        {
            base.Quantize(nearestValue, converter);

            // The factor converts from building units to the display profile's units.
            double conversionFromBaseUnits = UnitOfLength.GetConversionFactor(converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);

            // Each value is scaled, quantized and scaled back independently with the same factor.
            // For example, with factor 10 a focal length of 12.34 becomes 123.4 in display units,
            // is quantized there, and is then divided by 10.
            this.ParaboloidGeom.FocalLength = (ParaboloidGeom.FocalLength * conversionFromBaseUnits).Quantize(nearestValue) / conversionFromBaseUnits;
            this.ParaboloidGeom.Length = (ParaboloidGeom.Length * conversionFromBaseUnits).Quantize(nearestValue) / conversionFromBaseUnits;
        }

        #region IProjectionTarget Members

        /// <summary>
        /// Read-only here and taken from the geometry.
        /// </summary>
        public OffsetHandling OffsetCompensationMethod
        {
            get
            {
                return ParaboloidGeom.OffsetCompensationMethod;
            }
        }

        #endregion
    }
}
