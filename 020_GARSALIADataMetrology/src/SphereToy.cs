/*
 * Wraps a Sphere geometry as a physical toy whose transform and radius are forwarded to that
 * geometry. The sphere object is written after the base toy state and read back in the same order.
 * Copying physical properties from another sphere toy stores a MakeCopy of its geometry rather
 * than sharing it. Quantize rounds the radius in display units and converts it back to building
 * units.
 */
using GARSALIA.Geometry;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute("SphereToy", 0)]
    public class SphereToy : PhysicalToy, IRadius, IPointReducible, IProjectionTarget
	{
        private Sphere sphereGeom;

		#region Core Behavior

		public override string DescriptiveName => Strings.Sphere;
		#endregion
		
		#region Getters and Setters
		public Sphere SphereGeom {
			get { return sphereGeom; }
			set { sphereGeom = value; }
		}
		#endregion

		#region Serialization
		public override void Serialize(BlurSerializer s) 
		{
			base.Serialize(s);
			s.Write((object)this.sphereGeom);
		}

		protected SphereToy(BlurSerializer s) : base (s) 
		{
			this.sphereGeom = (Sphere)s.ReadObject ();
		}
		#endregion
		
		public SphereToy () {
			this.SphereGeom = new Sphere();
		}

		public SphereToy( SphereToy source)
		{
            this.Set( source);
		}

		public override void SetPhysicalProperties(PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
            if( source is SphereToy st) {
				// A source that is not a SphereToy copies only the base properties and leaves this
				// geometry unchanged.
				this.SphereGeom = st.SphereGeom.MakeCopy();
			}
		}

        public override GeometryBase GetGeometry()
        {
	        return SphereGeom;
        }
        
        public double Radius
		{
			get { return SphereGeom.Radius; }
			set { SphereGeom.Radius = value; }
		}

		#region Trans
		public override NTransform Transform
        {
			get { return SphereGeom.Transform; }
			set { SphereGeom.Transform = value; }
		}
		#endregion

		public override void Quantize (double nearestValue, DisplayConverter converter) {
			base.Quantize (nearestValue, converter);
			double conversionFactor = UnitOfLength.GetConversionFactor (converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);
			Sphere geom = SphereGeom;
			// After the base call, only the radius is quantized here.
			geom.Radius = (conversionFactor * geom.Radius).Quantize(nearestValue)/conversionFactor;
		}

		#region IProjectionTarget Members

		public OffsetHandling OffsetCompensationMethod => SphereGeom.OffsetCompensationMethod;

		#endregion
	}
}
