/*
 * A settings entry that pairs a ToolingType with the probe radius, the unit settings and a profile
 * name. It serializes these fields in a fixed order and builds a display label from the radius.
 * Equality compares values with a tolerance, so copies made with the copy constructor compare
 * equal to their source. Offsets are stored on the ToolingType, not on this class, and are
 * forwarded through PlanarOffset and RadialOffset.
 */
using System;
using System.Globalization;
using GARSALIA.Core;
using UI.Localization;
using UI.Settings.Base;
using static GARSALIA.Core.UnitOfLength;

namespace UI.Settings.SettingsModels
{
    [Blur(nameof(ToolingDefinition), 0)]
    public class ToolingDefinition : SettingsViewModelBase, IBlurSerializable
    {
        UnitType _displayAs;
        double _forProbeRadius;

        /// <summary>
        /// Write order must match the read order in the protected constructor. Reordering either
        /// side corrupts saved files.
        /// </summary>
        public void Serialize(BlurSerializer s) {
            s.Write(_forProbeRadius);
            s.Write(_probeUnits);
            s.Write(_displayAs);
            s.Write(_toolingDefinitionType);
            s.Write(_profileName);
        }

        protected ToolingDefinition(BlurSerializer s)
        {
            _forProbeRadius = s.ReadDouble();
            _probeUnits = s.Read<UnitType>();
            _displayAs = s.Read<UnitType>();
            // ReadObject restores the concrete ToolingType subclass, for example
            // PinNestToolingType, through its own Blur constructor.
            _toolingDefinitionType = (ToolingType) s.ReadObject();
            _profileName = s.ReadString();
        }

        #region Constructors
        /// <summary>
        /// Defaults to a pin nest with zero radial and planar offsets. The other fields keep their
        /// type defaults.
        /// </summary>
        public ToolingDefinition()
        {
            RestoreDefaults();
        }

        /// <summary>
        /// MakeCopy gives the copy its own ToolingType, so editing the copy's offsets leaves the
        /// source unchanged.
        /// </summary>
        public ToolingDefinition(ToolingDefinition tooling)
        {
            DisplayAs = tooling.DisplayAs;
            ForProbeRadius = tooling.ForProbeRadius;
            ProfileName = tooling.ProfileName;
            ToolingDefinitionType = tooling.ToolingDefinitionType.MakeCopy();
            ProbeUnits = tooling.ProbeUnits;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads 0 when no tooling type is set. Setting a value requires a tooling type to be
        /// present.
        /// </summary>
        public double PlanarOffset
        {
            get => ToolingDefinitionType?.PlanarOffset ?? 0;
            set => ToolingDefinitionType.PlanarOffset = value;
        }

        public double RadialOffset
        {
            get => ToolingDefinitionType?.RadialOffset ?? 0;
            set => ToolingDefinitionType.RadialOffset = value;
        }

        public static double DefaultRadial = 0.125;

        /// <summary>
        /// These plain setters raise no change notification. Only ToolingDefinitionType raises
        /// PropertyChanged.
        /// </summary>
        public double ForProbeRadius {
            get => _forProbeRadius;
            set => _forProbeRadius = value;
        }

        UnitType _probeUnits;
        public UnitType ProbeUnits {
            get => _probeUnits;
            set => _probeUnits = value;
        }

        public UnitType DisplayAs {
            get => _displayAs;
            set => _displayAs = value;
        }

        ToolingType _toolingDefinitionType;
        public ToolingType ToolingDefinitionType { 
            get => _toolingDefinitionType; 
            set {
                // Compares by reference, so assigning an equal but distinct copy still raises
                // PropertyChanged.
                if (ReferenceEquals(value, _toolingDefinitionType)) return;
                _toolingDefinitionType = value;
                RaisePropertyChanged(nameof(ToolingDefinitionType));
            }
        }

        string _profileName;
        public string ProfileName {
            get => _profileName;
            set => _profileName = value;
        }

        /// <summary>
        /// A None tooling type shows the localized None text. Otherwise the radius is treated as
        /// inches and shown in ProbeUnits.
        /// </summary>
        public string DisplayName =>
            ToolingDefinitionType is NoneToolingType ? Strings.None :
                BuildNameDiameterAndUnitString(ProfileName, ForProbeRadius, UnitType.Inches, ProbeUnits);
        #endregion

        public void RestoreDefaults()
        {
            ToolingDefinitionType = new PinNestToolingType(0, 0);
        }

        /// <summary>
        /// Doubles the radius to a diameter, converts it if the units differ, and appends a unit
        /// mark. For example, name "P" with radius 0.25 in inches gives "P (0.5\")". Converted to
        /// millimeters, the 0.5 inch diameter becomes 12.7, giving "P (12.7mm)".
        /// </summary>
        public static string BuildNameDiameterAndUnitString(string name, double radius, UnitType from, UnitType to)
        {
            var nameB = name;
            var value = radius * 2.0;

            if (from != to)
                value = UnitOfLength.Convert(value, from, to).Quantize(0.0001);
            else
                value = value.Quantize(0.0001);

            // A zero or negative diameter returns the name alone. An empty or null name returns
            // the number without parentheses.
            if (value > 0)
            {
                if (name?.Length > 0)
                    nameB += " (";
                nameB += value.ToString("0.####", CultureInfo.CurrentCulture);
                if (to == UnitType.Inches)
                    nameB += "\"";
                else if (to == UnitType.Millimeters)
                    nameB += "mm";

                if (name?.Length > 0)
                    nameB += ")";
            }
            return nameB;
        }

        /// <summary>
        /// Doubles are compared within tolerance, and the tooling type only by its runtime class
        /// plus its two offsets.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ToolingDefinition tooling))
                return false;

            return
                 tooling.ProfileName == ProfileName &&
                 tooling.DisplayAs == DisplayAs &&
                 tooling.ForProbeRadius.IsEqualWithinTolerance(ForProbeRadius) &&
                 tooling.ProbeUnits == ProbeUnits &&
                 tooling.ToolingDefinitionType.GetType() == ToolingDefinitionType.GetType() &&
                 tooling.PlanarOffset.IsEqualWithinTolerance(PlanarOffset) &&
                 tooling.RadialOffset.IsEqualWithinTolerance(RadialOffset);
        }

        /// <summary>
        /// A null left side equals only null. A null right side reaches Equals, which returns
        /// false.
        /// </summary>
        public static bool operator ==(ToolingDefinition tooling1, ToolingDefinition tooling2)
        {
            if (tooling1 is null)
                return tooling2 is null;

            return tooling1.Equals(tooling2);
        }

        public static bool operator !=(ToolingDefinition tooling1, ToolingDefinition tooling2)
        {
            return !(tooling1 == tooling2);
        }

        public override int GetHashCode()
        {
            return
                (ProfileName?.GetHashCode() ?? 0) ^
                DisplayAs.GetHashCode() ^
                ForProbeRadius.GetHashCode() ^
                ToolingDefinitionType.GetType().GetHashCode() ^
                ProbeUnits.GetHashCode() ^
                PlanarOffset.GetHashCode() ^
                RadialOffset.GetHashCode();
        }
    }
}
