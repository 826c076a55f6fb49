/*
 * Wraps a Cone geometry as a physical toy, forwarding length, midpoint, end points, transform and
 * offset handling to it. Serialization writes the base state and then the cone, and the reading
 * constructor takes them back in that order. Quantize rounds the length in display length units
 * and the included angle in display angle units, then converts both back.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
	[Blur("ConeToy")]
	public class ConeToy : PhysicalToy, IDirection, IPointReducible, IRay, IProjectionTarget, ILength
	{
		public override string DescriptiveName { get { return Strings.Cone; } }

		public Cone ConeGeom
		{
			get { return coneGeom; }
			set { coneGeom = value; }
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(coneGeom);
		}
		public ConeToy() { }

		/// <summary>
		/// The initializer runs before every constructor body, so each instance starts with its own
		/// cone, which deserialization then replaces.
		/// </summary>
		Cone coneGeom = new Cone();

		protected ConeToy(BlurSerializer s) : base(s)
		{
			coneGeom = (Cone)s.ReadObject();
		}

		public override GeometryBase GetGeometry()
		{
			return ConeGeom;
		}

		// interface methods

		public double Length
		{
			get { return this.ConeGeom.Length; }
			set { this.ConeGeom.Length = value; }
		}

		public NVector3 GetMidPoint()
		{
			return this.ConeGeom.GetMidPoint();
		}

		public void GetEndPoints(out NVector3 ptA, out NVector3 ptB)
		{
			// Any end point the cone does not fill stays NVector3.Invalid.
			ptA = ptB = NVector3.Invalid;
			this.ConeGeom.GetEndPoints(ref ptA, ref ptB);
		}

		public ConeToy(ConeToy source)
		{
			this.Set(source);
		}

		public override void SetPhysicalProperties(PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
			var s = source as ConeToy;
			if (s != null)
			{
				// The source's cone is copied rather than shared; sources that are not cones only
				// pass on base properties.
				ConeGeom = s.ConeGeom.MakeCopy();
			}
		}

		public override NTransform Transform { get { return ConeGeom.Transform; } set { ConeGeom.Transform = value; } }

		public override void Quantize(double nearestValue, DisplayConverter converter)
		{
			base.Quantize(nearestValue, converter);
			// Length is scaled into display units, quantized there and scaled back, so
			// nearestValue is a step in display units; with cf 1000 a step of 0.5 acts as 0.0005
			// building units.
			double cf = UnitOfLength.GetConversionFactor(converter.BuildingUnits,
				converter.DisplayFormatter.UnitsProfile);
			ConeGeom.Length =
				(cf * (ConeGeom.Length)).Quantize(nearestValue) / cf;

			// The factor is recomputed for angle units so the included angle is quantized as
			// displayed.
			cf = UnitOfAngle.GetConversionFactor(converter.BuildingUnits,
					converter.DisplayFormatter.UnitsProfile);
			ConeGeom.IncludedAngle =
				(cf * (ConeGeom.IncludedAngle)).Quantize(nearestValue) / cf;
		}

		public OffsetHandling OffsetCompensationMethod => ConeGeom.OffsetCompensationMethod;
	}
}
