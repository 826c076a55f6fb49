/*
 * Holds a straightness check: a zone type limited to a cylinder or two parallel planes, plus
 * optional per-unit length, step-over percentage and cross-section criteria. New instances start
 * with a cylinder zone, and SetDefaultZoneTypeBasedOnBehavior can pick the zone from the feature's
 * construction behaviour. Set copies all four values from another straightness check. Serialize
 * appends them after the base data in the order the reading constructor expects.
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
	[Blur("GDTCheckStraightnessToy")]
	public class GDTCheckStraightnessToy : GDTCheckBasicTolWithMatModToy, IHaveGDTZoneType, IHaveGDTCrossSectionCriteria
	{
		/// <summary>
		/// One static list is shared by every instance and returned as is by AvailableZoneTypes.
		/// </summary>
		private static readonly List<GDTZoneType> _availableZoneTypes = new List<GDTZoneType>() { GDTZoneType.Cylinder, GDTZoneType.TwoParallel };
		
		public List<GDTZoneType> AvailableZoneTypes => _availableZoneTypes;

		private GDTZoneType _gdtZoneType;
		public GDTZoneType GDTZoneType
		{
			get => _gdtZoneType;
			set
			{
				// A zone outside the list, such as Sphere, throws; the reading constructor assigns
				// the field directly and skips this check.
				if (!AvailableZoneTypes.Contains(value))
					throw new InvalidOperationException();
				_gdtZoneType = value;
			}
		}
		public override string DescriptiveName => Strings.Straightness;
		public double? PerUnitLength { get; set; }
		public double? PerUnitLengthStepOverPercent { get; set; }
		public double? CrossSectionCriteria { get; set; }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_gdtZoneType);
			s.Write(PerUnitLength);
			s.Write(PerUnitLengthStepOverPercent);
			s.Write(CrossSectionCriteria);
		}

		protected GDTCheckStraightnessToy(BlurSerializer s) : base(s)
		{
			_gdtZoneType = s.Read<GDTZoneType>();
			PerUnitLength = s.ReadNullable<double>();
			PerUnitLengthStepOverPercent = s.ReadNullable<double>();
			CrossSectionCriteria = s.ReadNullable<double>();
		}

		public GDTCheckStraightnessToy()
		{
			_gdtZoneType = AvailableZoneTypes.First();
		}

		public GDTCheckStraightnessToy(GDTCheckStraightnessToy source)
		{
			Set(source);
		}

		public override void Set(GDTCheckToy source)
		{
			base.Set(source);
			var tolToy = source as GDTCheckStraightnessToy;
			// A source of another check type falls back to Cylinder and clears the three optional
			// values.
			GDTZoneType = tolToy?.GDTZoneType ?? GDTZoneType.Cylinder;
			PerUnitLength = tolToy?.PerUnitLength;
			PerUnitLengthStepOverPercent = tolToy?.PerUnitLengthStepOverPercent;
			CrossSectionCriteria = tolToy?.CrossSectionCriteria;
		}

		public override string ToString()
		{
			return base.ToString() +
				$", ZoneType: {GDTZoneType}" +
				", PerUnitLength: " + (PerUnitLength?.ToString() ?? "null") +
				", PerUnitLengthStepOverPercent: " + (PerUnitLengthStepOverPercent?.ToString() ?? "null") +
				", CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null");
		}

		/// <summary>
		/// Cone, cylinder and line behaviours map to a cylinder zone, and any other behaviour maps
		/// to two parallel planes.
		/// </summary>
		public override void SetDefaultZoneTypeBasedOnBehavior(ConstructionBehavior beh)
		{
			if (beh is ConeBehavior ||
				(beh is CylinderBehavior) ||
				(beh is LineBehavior))
				GDTZoneType = GDTZoneType.Cylinder;
			else
				GDTZoneType = GDTZoneType.TwoParallel;
		}

		public override bool HasZoneType => true;
		public override bool SupportsDirection => true;
		public override bool IsCrossSectionCriteriaValidForEvaluationMethod(GDTEvaluationMethods method) { return true; }
		public override bool DataTransformAffectsResults => false;
	}
}
