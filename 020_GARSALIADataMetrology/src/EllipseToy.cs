/*
 * Wraps an Ellipse geometry as a planar physical toy, forwarding transform and offset handling to
 * it and always using the radial offset. Serialization writes the base state and then the ellipse,
 * and the reading constructor takes them back in that order. The proximity check first rejects
 * targets too far from the ellipse's plane and then defers to the base check with the radial
 * offset. Quantize rounds both axes in display length units.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using System;


namespace GARSALIA.Data.Metrology
{
	[Blur("EllipseToy")]
	public class EllipseToy : PhysicalToy, IDirection, IPlanar, IProjectionTarget, IPointReducible
	{
		public override string DescriptiveName { get { return Strings.Ellipse; } }

		public Ellipse EllipseGeom
		{
			get { return ellipseGeom; }
			set
			{
				ellipseGeom = value;
			}
		}

		Ellipse ellipseGeom;

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(ellipseGeom);
		}

		protected EllipseToy(BlurSerializer s) : base(s)
		{
			ellipseGeom = (Ellipse)s.ReadObject();
		}
		public EllipseToy()
		{
			// The ellipse is created here, not by a field initializer, so only this constructor
			// sets a fresh one.
			EllipseGeom = new Ellipse();
		}
		public override GeometryBase GetGeometry()
		{
			return EllipseGeom;
		}


		public override double GetAppropriateOffset(TargetOffsets offsets)
		{
			// get offset for radius
			return offsets.OffsetRadial;
		}

		public EllipseToy(EllipseToy source)
		{
			this.Set(source);
		}

		public override void SetPhysicalProperties(PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
			var s = source as EllipseToy;
			if (s != null)
			{
				EllipseGeom = s.EllipseGeom.MakeCopy();
			}
		}

		public override double? GetProximityToFeature(TargetToy target, bool useRadialOffset)
		{
			double minorAxis = EllipseGeom.MinorAxis;

			// Only the z of the target mapped through !Frame is used to decide whether the target
			// can reach the ellipse.
			var localZ = (!EllipseGeom.Frame * target.Point).z;
			var targetOffset = target.GetTargetOffset();


			// For example, with a minor axis of 5 and a target offset of 1, any |z| up to 11 goes
			// on to the base check, while 12 returns null straight away.
			bool polygonsIntersect = (Math.Abs(localZ) <= 2 * minorAxis + targetOffset); // no triangle intersection possible

			if (!polygonsIntersect)
			{
				return null;
			}

			// The caller's flag is ignored here, as for radius-based features.
			return base.GetProximityToFeature(target, true);
		}

		public override NTransform Transform { get { return EllipseGeom.Transform; } set { EllipseGeom.Transform = value; } }

		public override void Quantize(double nearestValue, DisplayConverter converter)
		{
			base.Quantize(nearestValue, converter);
			// Both axes use the length factor: each is scaled into display units, quantized with
			// nearestValue and scaled back.
			double cf = UnitOfLength.GetConversionFactor(converter.BuildingUnits,
				converter.DisplayFormatter.UnitsProfile);
			EllipseGeom.MajorAxis =
				(cf * (EllipseGeom.MajorAxis)).Quantize(nearestValue) / cf;
			EllipseGeom.MinorAxis =
				(cf * (EllipseGeom.MinorAxis)).Quantize(nearestValue) / cf;
		}

		public OffsetHandling OffsetCompensationMethod => EllipseGeom.OffsetCompensationMethod;
	}
}
