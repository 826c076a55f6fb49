/*
 * Holds a true position check: a zone type limited to a cylinder, a sphere or the fully defined
 * sphere-rectangle-slot zone, an optional projected zone with its offset distance, and optional
 * cross-section criteria. New instances start with a cylinder zone, and
 * SetDefaultZoneTypeBasedOnBehavior picks one from the feature's construction behaviour. Set
 * copies every value from another true position check. Serialize writes the offset distance last,
 * so the reading constructor can skip it for data saved below schema 1.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.Collections.Generic;
using GARSALIA.GDT;
using System.Linq;
using GARSALIA.Data.Metrology.GDT;

namespace GARSALIA.Data.Metrology
{
	[Blur("GdtCheckTruePositionToy", 1)]
	public class GDTCheckTruePositionToy : GDTCheckBasicTolWithMatModToy, IHaveGDTZoneType, IHaveGDTCrossSectionCriteria, IHaveProjectedZone
	{
		private static readonly List<GDTZoneType> _availableZoneTypes = new List<GDTZoneType>() { GDTZoneType.Cylinder, GDTZoneType.Sphere, GDTZoneType.FullyDefinedSphereRectangleSlot };

		public double? ProjectedZone { get; set; }
		public double? ProjectedZoneOffsetDistance { get; set; }

		public double? CrossSectionCriteria { get; set; }

		public override string DescriptiveName => Strings.True_Position;

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_gdtZoneType);
			s.Write(ProjectedZone);
			s.Write(CrossSectionCriteria);
			s.Write(ProjectedZoneOffsetDistance);
		}

		protected GDTCheckTruePositionToy(BlurSerializer s) : base(s)
		{
			_gdtZoneType = s.Read<GDTZoneType>();
			ProjectedZone = s.ReadNullable<double>();
			CrossSectionCriteria = s.ReadNullable<double>();
			if (s.GetSavedSchema(this) >= 1)
			{
				// Schema 0 files have no offset distance, so it stays null.
				ProjectedZoneOffsetDistance = s.ReadNullable<double>();
			}
		}

		public List<GDTZoneType> AvailableZoneTypes => _availableZoneTypes;

		private GDTZoneType _gdtZoneType;
		public GDTZoneType GDTZoneType
		{
			get => _gdtZoneType;
			set
			{
				// A zone outside the list, such as TwoParallel, throws; the reading constructor
				// sets the field directly without this check.
				if (!AvailableZoneTypes.Contains(value))
					throw new InvalidOperationException();
				_gdtZoneType = value;
			}
		}

		public GDTCheckTruePositionToy()
		{
			_gdtZoneType = AvailableZoneTypes.First();
		}

		public GDTCheckTruePositionToy(GDTCheckTruePositionToy source)
		{
			Set(source);
		}

		public override void Set(GDTCheckToy source)
		{
			base.Set(source);
			var tolToy = source as GDTCheckTruePositionToy;
			// A source of another check type falls back to Cylinder and clears the three optional
			// values.
			GDTZoneType = tolToy?.GDTZoneType ?? GDTZoneType.Cylinder;
			ProjectedZone = tolToy?.ProjectedZone;
			ProjectedZoneOffsetDistance = tolToy?.ProjectedZoneOffsetDistance;
			CrossSectionCriteria = tolToy?.CrossSectionCriteria;
		}

		public override string ToString()
		{
			return base.ToString() +
				$", ZoneType: {GDTZoneType}" +
				", ProjectedZone: " + (ProjectedZone?.ToString() ?? "null") +
				", ProjectedZoneOffsetDistance: " + (ProjectedZoneOffsetDistance?.ToString() ?? "null") +
				", CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null");
		}

		public override void SetDefaultZoneTypeBasedOnBehavior(ConstructionBehavior beh)
		{
			// Cone, cylinder, line, circle, ellipse and slot behaviours give a cylinder zone, a
			// sphere behaviour gives a sphere zone, and any other behaviour gives the fully
			// defined sphere-rectangle-slot zone.
			if (beh is ConeBehavior ||
				(beh is CylinderBehavior) ||
				(beh is LineBehavior) ||
				(beh is CircleBehavior) ||
				(beh is EllipseBehavior) ||
				(beh is SlotBehavior))
				GDTZoneType = GDTZoneType.Cylinder;
			else if (beh is SphereBehavior)
				GDTZoneType = GDTZoneType.Sphere;
			else
				GDTZoneType = GDTZoneType.FullyDefinedSphereRectangleSlot;
		}

		public override bool HasZoneType => true;
		public override bool SupportsDirection => true;
		public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method) {
			// This is a case-sensitive match on the enum member name, so any method whose name
			// contains ISO accepts cross-section criteria, and renaming a member can change the
			// result.
			return (method.ToString().Contains("ISO"));
		}
	}
}
