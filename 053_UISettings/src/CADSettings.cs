/*
 * Holds the preferred unit for imported CAD models as an application-level setting, stores it
 * through the Blur serializer as a single value, and maps each unit to a localized display label.
 * The public constructor applies the millimetre default through the property setter, so change
 * notification and ApplicationOptionChanged fire only if that differs from the field's initial
 * value. The serialization constructor assigns the field directly, so loading raises neither.
 */
using System;
using UI.Localization;using UI.Settings.Base;using GARSALIA.Core;using GARSALIA.CAD;using UI.Localization;

// ReSharper disable once CheckNamespace
namespace UI.Settings
{
    [SettingAttribute(SettingType.Application)]
	[Blur("CADSettings", 0)]
	public class CADSettings : OverwriteSettingsProfile<CADSettings>, IBlurSerializable
	{
		CADModelUnits _preferredImportCADModelUnits;

		#region IBlurSerialize

		/// <summary>
		/// Writes one value, and the protected constructor must read exactly one value of the same
		/// type in return.
		/// </summary>
		public void Serialize(BlurSerializer s)
		{
			s.Write(_preferredImportCADModelUnits);
		}

		protected CADSettings(BlurSerializer s)
		{
			_preferredImportCADModelUnits = s.Read<CADModelUnits>();
		}

		#endregion 

		/// <summary>
		/// Goes through LoadDefaults and so through the setter, instead of assigning the field.
		/// </summary>
		public CADSettings() => LoadDefaults();

		public CADModelUnits PreferredImportCADModelUnits
		{
            get => _preferredImportCADModelUnits;
            set
			{
				// An equal value returns early, so assigning the same unit neither notifies
				// bindings nor publishes the application-wide event.
				if (value == _preferredImportCADModelUnits) return;
				_preferredImportCADModelUnits = value;
				RaisePropertyChanged();
				// force updates
				Aggregator.GetEvent<ApplicationOptionChanged>().Publish(null);
			}
		}

		public void LoadDefaults()
		{
			PreferredImportCADModelUnits = CADModelUnits.Millimeter;
		}

	    /// <summary>
	    /// Unknown maps to an empty label; any enum value not listed here throws, so new units
	    /// must be added.
	    /// </summary>
	    public static string GetStringForCADModelUnit(CADModelUnits unit)
	    {
	        switch (unit)
	        {
	            case CADModelUnits.Unknown:
	                return "";
                case CADModelUnits.Millimeter:
                    return PropertyStrings.Millimeters;
                case CADModelUnits.Centimeter:
                    return PropertyStrings.Centimeters;
                case CADModelUnits.Meter:
                    return PropertyStrings.Meters;
                case CADModelUnits.Kilometer:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Kilometers;
                case CADModelUnits.Point:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Points;
                case CADModelUnits.Pica:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Picas;
                case CADModelUnits.Inch:
                    return PropertyStrings.Inches;
                case CADModelUnits.Foot:
                    // Unlike the other cases, this label comes from the Strings resources, not
                    // PropertyStrings.
                    return Strings.Feet;
                case CADModelUnits.Yard:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Yards;
                case CADModelUnits.Mile:
                    return PropertyStrings.CADSettingsViewModel_GetStringForCADModelUnit_Miles;
                default:
	                throw new ArgumentOutOfRangeException();
	        }
	    }
	}
}
