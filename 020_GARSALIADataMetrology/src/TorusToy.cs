/*
 * Wraps a Torus geometry as a physical toy, forwarding transform and radius to it. The torus
 * object is serialized after the base toy state and read back in that order. Copying properties
 * from another torus toy stores a MakeCopy of its geometry. Quantize rounds both the major and
 * minor radius in display units before converting them back to building units.
 */
using GARSALIA.Geometry;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute("TorusToy", 0)]
    public class TorusToy : PhysicalToy, IRadius, IDirection, IPointReducible, IProjectionTarget
	{
        private Torus torusGeom;

		#region Core Behavior

		public override string DescriptiveName => Strings.Torus;
		#endregion
		
		#region Getters and Setters
		public Torus TorusGeom {
			get { return torusGeom; }
			set { torusGeom = value; }
		}
		#endregion

		#region Serialization
		public override void Serialize(BlurSerializer s) 
		{
			base.Serialize(s);
			s.Write((object)this.torusGeom);
		}

		protected TorusToy(BlurSerializer s) : base (s) 
		{
			this.torusGeom = (Torus)s.ReadObject ();
		}
		#endregion

		public TorusToy () {
			this.TorusGeom = new Torus();
		}

		public TorusToy( TorusToy source)
		{
            this.Set( source);
		}

		public override void SetPhysicalProperties(PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
            if( source is TorusToy st) {
				// Any other source type copies only base properties and leaves this geometry as it
				// was.
				this.TorusGeom = st.TorusGeom.MakeCopy();
			}
		}

		public double Radius
		{
			get { return TorusGeom.Radius; }
			set { TorusGeom.Radius = value; }
		}

        public override GeometryBase GetGeometry()
        {
	        return TorusGeom;
        }

        #region Trans
        public override NTransform Transform
        {
			get { return TorusGeom.Transform; }
			set { TorusGeom.Transform = value; }
		}
		#endregion

		public override void Quantize (double nearestValue, DisplayConverter converter) {
			base.Quantize (nearestValue, converter);
			double conversionFactor = UnitOfLength.GetConversionFactor (converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);
			Torus geom = TorusGeom;
			// Both radii are scaled to display units, quantized and divided back; with a factor of
			// 1000, a minor radius of 0.012 is quantized as 12.
			geom.MajorRadius = (conversionFactor * geom.MajorRadius).Quantize(nearestValue)/conversionFactor;
			geom.MinorRadius = (conversionFactor * geom.MinorRadius).Quantize(nearestValue)/conversionFactor;
		}

		#region IProjectionTarget Members

		public OffsetHandling OffsetCompensationMethod => TorusGeom.OffsetCompensationMethod;

		#endregion
	}
}
