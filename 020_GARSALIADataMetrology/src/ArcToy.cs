/*
 * Wraps an Arc geometry as a physical toy, passing radius, transform and the geometry itself
 * straight through to the held Arc. Serialize writes the base fields and then the Arc, and the
 * deserializing constructor reads them back in that same order. When the source is also an ArcToy,
 * SetPhysicalProperties swaps in a copy of the source's Arc made by MakeCopy. Quantize rounds the
 * radius and the angular span in display units and stores them back in building units.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("ArcToy", 0)]
    public class ArcToy : PhysicalToy, IRadius, IPointReducible, IDirection, IPlanar, IProjectionTarget
    {

        public override string DescriptiveName
        {
            get
            {
                return Strings.Arc;
            }
        }

        public GARSALIA.Geometry.Arc ArcGeom { get; set; } = new Arc(); 

        #region Serialize/Deserialize

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        /// <param name="s">serializer</param>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(ArcGeom);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcToy"/> class.
        /// </summary>
        /// <param name="s">serializer</param>
        protected ArcToy(BlurSerializer s)
            : base(s)
        {
                // Must mirror Serialize: the base fields come first, then the Arc. The cast
                // expects the stored object to be an Arc.
                this.ArcGeom = (Arc)s.ReadObject();
        }

        #endregion

        public override GARSALIA.Geometry.GeometryBase GetGeometry()
        {
            return this.ArcGeom;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcToy"/> class.
        /// </summary>
        public ArcToy()
            : base()
        {
        }

        public ArcToy(ArcToy source)
            :this()
        {
            this.Set(source);
        }

        public override void SetPhysicalProperties(PhysicalToy source)
        {
            base.SetPhysicalProperties(source);

            if (source is ArcToy arcToy)
            {
                // Only ArcToy sources carry an Arc. With any other PhysicalToy source, this toy
                // keeps its current Arc.
                this.ArcGeom = arcToy.ArcGeom.MakeCopy<Arc>();
            }
        }

        public double Radius
        {
            get
            {
                return ArcGeom.Radius;
            }
            set
            {
                ArcGeom.Radius = value;
            }
        }
        /// <summary>
        /// The transform is stored on the Arc, so replacing ArcGeom also replaces the transform.
        /// </summary>
        public override NTransform Transform
        {
            get
            {
                return ArcGeom.Transform;
            }
            set
            {
                ArcGeom.Transform = value;
            }
        }
        public override void Quantize(double nearestValue, DisplayConverter converter)
        {
            base.Quantize(nearestValue, converter);
            double ConVal = UnitOfLength.GetConversionFactor(converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);
            // Scales to display units, rounds, and divides by the same factor, so the stored
            // radius stays in building units.
            ArcGeom.Radius = (ConVal * ArcGeom.Radius).Quantize(nearestValue) / ConVal;
            var ConValAngle = UnitOfAngle.GetConversionFactor(converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);
            // Applies the same round trip to the span using the angle conversion factor. The same
            // nearestValue is used for both length and angle.
            ArcGeom.SpanDeg = (ConValAngle * ArcGeom.SpanDeg).Quantize(nearestValue) / ConValAngle;
        }


        public GARSALIA.Geometry.OffsetHandling OffsetCompensationMethod => this.ArcGeom.OffsetCompensationMethod;

    }
}
