/*
 * Holds the settings of a flatness check, adding an optional per-unit-area region to the basic
 * tolerance data of its base class. PerUnitAreaType decides which stored values are visible:
 * length and width under LengthWidth, diameter under Diameter, and the two step-over percentages
 * under any type but None. Serialize and the BlurSerializer constructor write and read the same
 * six values in the same order after the base data, and Set copies them from another flatness
 * check.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System.Collections.Generic;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
	[Blur("GDTChcekFlatnessToy")]
	public class GDTCheckFlatnessToy : GDTCheckBasicTolToy
	{
		/// <summary>
		/// Read by the two step-over field initializers when an instance is built, so changing it
		/// affects only instances created afterwards.
		/// </summary>
		public static double DefaultStepOverPercentFactor = 100;

		public override string DescriptiveName => Strings.Flatness;

		public GDTFlatnessPerUnitAreaType PerUnitAreaType { get; set; }
		/// <summary>
		/// Each getter returns null while PerUnitAreaType hides the value, and assigning null
		/// leaves the stored field unchanged; a length of 5 set under LengthWidth reads null after
		/// switching to Diameter and reads 5 again after switching back.
		/// </summary>
		public double? PerUnitAreaLength {
			get => PerUnitAreaType == GDTFlatnessPerUnitAreaType.LengthWidth ? _perUnitAreaLength : null;
			set { if (value.HasValue) _perUnitAreaLength = value.Value; }
		}
		public double? PerUnitAreaWidth {
			get => PerUnitAreaType == GDTFlatnessPerUnitAreaType.LengthWidth ? _perUnitAreaWidth : null;
			set { if (value.HasValue) _perUnitAreaWidth = value.Value; }
		}
		public double? PerUnitAreaDiameter {
			get => PerUnitAreaType == GDTFlatnessPerUnitAreaType.Diameter ? _perUnitAreaDiameter : null;
			set { if (value.HasValue) _perUnitAreaDiameter = value.Value; }
		}
		public double? PerUnitAreaLengthStepOverPercent
		{
			get => PerUnitAreaType != GDTFlatnessPerUnitAreaType.None ? _perUnitAreaLengthStepOverPercent : null;
			set { if (value.HasValue) _perUnitAreaLengthStepOverPercent = value.Value; }
		}
		public double? PerUnitAreaWidthStepOverPercent
		{
			get => PerUnitAreaType != GDTFlatnessPerUnitAreaType.None ? _perUnitAreaWidthStepOverPercent : null;
			set { if (value.HasValue) _perUnitAreaWidthStepOverPercent = value.Value; }
		}

		private double _perUnitAreaLength;
		private double _perUnitAreaWidth;
		private double _perUnitAreaDiameter;
		private double _perUnitAreaLengthStepOverPercent = DefaultStepOverPercentFactor;
		private double _perUnitAreaWidthStepOverPercent = DefaultStepOverPercentFactor;

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			// Hidden values are written as null, so reading them back leaves the fields at 0 or
			// DefaultStepOverPercentFactor; this order must match the reading constructor.
			s.Write(PerUnitAreaType);
			s.Write(PerUnitAreaLength);
			s.Write(PerUnitAreaWidth);
			s.Write(PerUnitAreaDiameter);
			s.Write(PerUnitAreaLengthStepOverPercent);
			s.Write(PerUnitAreaWidthStepOverPercent);
		}

		protected GDTCheckFlatnessToy(BlurSerializer s) : base(s)
		{
			PerUnitAreaType = s.Read<GDTFlatnessPerUnitAreaType>();
			PerUnitAreaLength = s.ReadNullable<double>();
			PerUnitAreaWidth = s.ReadNullable<double>();
			PerUnitAreaDiameter = s.ReadNullable<double>();
			PerUnitAreaLengthStepOverPercent = s.ReadNullable<double>();
			PerUnitAreaWidthStepOverPercent = s.ReadNullable<double>();
		}

		public GDTCheckFlatnessToy() { }

		public GDTCheckFlatnessToy(GDTCheckFlatnessToy source)
		{
			Set(source);
		}

		public override void Set(GDTCheckToy source)
		{
			base.Set(source);

			// A source of another check type gives null here, so the type becomes None and the
			// null values are ignored by the setters, keeping this instance's stored numbers.
			var flt = source as GDTCheckFlatnessToy;
			PerUnitAreaType = flt?.PerUnitAreaType ?? GDTFlatnessPerUnitAreaType.None;
			PerUnitAreaLength = flt?.PerUnitAreaLength;
			PerUnitAreaWidth = flt?.PerUnitAreaWidth;
			PerUnitAreaDiameter = flt?.PerUnitAreaDiameter;
			PerUnitAreaLengthStepOverPercent = flt?.PerUnitAreaLengthStepOverPercent;
			PerUnitAreaWidthStepOverPercent = flt?.PerUnitAreaWidthStepOverPercent;
		}

		public override string ToString()
		{
			return base.ToString() +
				$", PerUnitAreaType: {PerUnitAreaType}" +
				", PerUnitAreaLength: " + (PerUnitAreaLength?.ToString() ?? "null") +
				", PerUnitAreaWidth: " + (PerUnitAreaWidth?.ToString() ?? "null") +
				", PerUnitAreaDiameter: " + (PerUnitAreaDiameter?.ToString() ?? "null") +
				", PerUnitAreaLengthStepOverPercent: " + (PerUnitAreaLengthStepOverPercent?.ToString() ?? "null") +
				", PerUnitAreaWidthStepOverPercent: " + (PerUnitAreaWidthStepOverPercent?.ToString() ?? "null");
		}
		/// <summary>
		/// Returns a new empty set on every call.
		/// </summary>
		public override HashSet<Toy> GetOutputs()
		{
			return new HashSet<Toy>();
		}

		public override bool SupportsDirection => true;
		public override bool DataTransformAffectsResults => false;
	}
}
