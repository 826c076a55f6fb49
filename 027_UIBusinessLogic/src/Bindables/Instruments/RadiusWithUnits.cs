/*
 * Holds a radius with its length unit, serializable through the Blur serializer. It supplies a
 * fixed list of three millimetre radii as dropdown options, each named by its diameter.
 * GetDiameterOptions builds the selectable value from that list, and Equals lets the current
 * selection match an option despite small floating-point differences.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using Prism.Ioc;

namespace UI.BusinessLogic.Bindables.Instruments
{
	/// <summary>
	/// A 2 field object that holds a radius and it's unit and compares value correctly if you switch the unit type
	/// </summary>
	[Blur("RadiusWithUnits", 0)]
	public class RadiusWithUnits : IBlurSerializable
	{

		UnitOfLength.UnitType _unit;
		double _radius;

		#region Blur Serialization Functions
		/// <summary>
		/// Writes the radius first and the unit second; the protected constructor reads back in
		/// that order, so the two must change together.
		/// </summary>
		public void Serialize(BlurSerializer s)
		{
			s.Write(_radius);
			s.Write(_unit);
		}
		protected RadiusWithUnits(BlurSerializer s)
		{
			_radius = s.ReadDouble();
			_unit = s.Read<UnitOfLength.UnitType>();
		}
		#endregion

		public RadiusWithUnits(UnitOfLength.UnitType unit, double radius)
		{
			Unit = unit;
			Radius = radius;
		}

		/// <summary>
		/// The three radii give diameters of 0.5, 0.875 and 1.5 millimetres.
		/// </summary>
		public static List<RadiusWithUnits> StaticRadiusOptions { get; } = new List<RadiusWithUnits> { new RadiusWithUnits(UnitOfLength.UnitType.Millimeters, 0.25), 
			new RadiusWithUnits(UnitOfLength.UnitType.Millimeters, 0.4375), new RadiusWithUnits(UnitOfLength.UnitType.Millimeters, 0.75) };

		public UnitOfLength.UnitType Unit
		{
			get => _unit;
			set => _unit = value;
		}

		public double Radius
		{
			get => _radius;
			set => _radius = value;
		}
		public static SelectableValue<RadiusWithUnits> GetDiameterOptions(Func<RadiusWithUnits> getCurrentRadiusSelected)
		{
			var radiusOptions = new SelectableValue<RadiusWithUnits>(false,
			   () => StaticRadiusOptions,
			   () =>
			   {
				   return getCurrentRadiusSelected();
			   }, () => $"{Strings.Probe_Diameter}", DisplayPropertyTooltip.None)
			{
				// The exact type check means any subclass instance is shown with an empty name.
				NamerFunc = (RadiusWithUnits radius) => radius.GetType() == typeof(RadiusWithUnits) ? GetLocalizedName(radius) : "",
			};
			return radiusOptions;
		}

		public static string GetLocalizedName(RadiusWithUnits radius)
		{
			// Doubles the radius to show a diameter. For example, 0.4375 mm becomes 0.875 and is
			// shown as "0.875" followed by the translated unit name.
			var curRadiusInOtherFormat = radius.Radius * 2.0;
			var unitName = EnumHelper.GetLocalizationKey(radius.Unit, true).Translate();
			var returnValue = $"{curRadiusInOtherFormat.Quantize(0.001)} {unitName}"; //Only show 3 decimal places to make it easy to read
			return returnValue;
		}

		/// <summary>
		/// Radii are compared within a tolerance, while units must match exactly, so the same
		/// length in another unit is not equal. Null or any other type returns false.
		/// </summary>
		public override bool Equals(object obj)
		{
			var radius = obj as RadiusWithUnits;
			bool returnValue = false;
			if (radius != null)
			{
				returnValue = radius.Radius.IsEqualWithinTolerance(this.Radius) && radius.Unit == this.Unit;
			}
			return returnValue;
		}

		public override int GetHashCode()
		{
			return Radius.GetHashCode() ^ Unit.GetHashCode();
		}
	}
}
