/*
 * Wraps a Cylinder geometry as a physical toy, forwarding radius, length, midpoint, end points,
 * transform and offset handling to it. Serialization writes the base state and then the cylinder,
 * and the reading constructor takes them back in the same order. Proximity checks always use the
 * radial offset. Quantize rounds length and radius in display length units and converts them back.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
	[Blur("CylinderToy")]
	public class CylinderToy : PhysicalToy, IDirection, IRadius, IRay, IProjectionTarget, ILength
	{
		public override string DescriptiveName { get { return Strings.Cylinder; } }

		public Cylinder CylinderGeom
		{
			get { return cylinderGeom; }
			set
			{
				cylinderGeom = value;
			}
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(cylinderGeom);
		}
		public CylinderToy() { }

		/// <summary>
		/// The initializer gives each instance its own cylinder before any constructor body runs;
		/// deserialization then replaces it.
		/// </summary>
		Cylinder cylinderGeom = new Cylinder();

		protected CylinderToy(BlurSerializer s) : base(s)
		{
			cylinderGeom = (Cylinder)s.ReadObject();
		}

		public override GeometryBase GetGeometry()
		{
			return CylinderGeom;
		}

		// interface methods
		public double Radius
		{
			get { return this.CylinderGeom.Radius; }
			set { this.CylinderGeom.Radius = value; }
		}

		public double Length
		{
			get { return this.CylinderGeom.Length; }
			set { this.CylinderGeom.Length = value; }
		}

		public NVector3 GetMidPoint()
		{
			return this.CylinderGeom.GetMidPoint();
		}

		public void GetEndPoints(out NVector3 ptA, out NVector3 ptB)
		{
			ptA = ptB = NVector3.Invalid;
			// Any end point the cylinder does not fill comes back as NVector3.Invalid.
			this.CylinderGeom.GetEndPoints(ref ptA, ref ptB);
		}

		public CylinderToy(CylinderToy source)
		{
			this.Set(source);
		}

		public override void SetPhysicalProperties(PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
			var s = source as CylinderToy;
			if (s != null)
			{
				// A copy of the source's cylinder is taken rather than the same instance; other
				// toy types only pass on base properties.
				CylinderGeom = s.CylinderGeom.MakeCopy();
			}
		}

		public override double? GetProximityToFeature(TargetToy target, bool useRadialOffset)
		{
			// The caller's flag is ignored: a cylinder is always measured with the radial offset.
			return base.GetProximityToFeature(target, true);
		}

		public override NTransform Transform { get { return CylinderGeom.Transform; } set { CylinderGeom.Transform = value; } }

		public override void Quantize(double nearestValue, DisplayConverter converter)
		{
			base.Quantize(nearestValue, converter);
			// Radius and length share the length conversion factor, so both are quantized with the
			// same step in display units.
			double cf = UnitOfLength.GetConversionFactor(converter.BuildingUnits,
				converter.DisplayFormatter.UnitsProfile);
			CylinderGeom.Length =
				(cf * (CylinderGeom.Length)).Quantize(nearestValue) / cf;
			CylinderGeom.Radius =
				(cf * (CylinderGeom.Radius)).Quantize(nearestValue) / cf;
		}

		public OffsetHandling OffsetCompensationMethod => CylinderGeom.OffsetCompensationMethod;
	}
}
