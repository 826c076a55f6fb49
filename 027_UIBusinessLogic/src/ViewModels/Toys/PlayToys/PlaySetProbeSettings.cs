/*
 * Holds a probe step's target type and radius, where the radius is either a preset option or a
 * manually entered value, and round-trips them through BlurSerializer. The serializing constructor
 * reads the fields in the same order that Serialize writes them, so the two must change together.
 * The copy constructor duplicates all four values.
 */
using GARSALIA.Core;
using GARSALIA.Instruments;
using System.Linq;
using UI.BusinessLogic.Bindables.Instruments;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlaySetProbeSettings", 0)]
    public class PlaySetProbeSettings : IBlurSerializable
    {
        public bool RadiusIsDefinedManually { get; set; }
        public double ManuallyDefinedRadius { get; set; }

        /// <summary>
        /// The manual value wins whenever the flag is set; otherwise the preset's Radius is
        /// returned, and ManuallyDefinedRadius is ignored even if it still holds an old entry.
        /// </summary>
        public double GetDesiredRadii()
        {
            double radius = SelectedRadius.Radius;

            if (RadiusIsDefinedManually)
                radius = ManuallyDefinedRadius;

            return radius;
        }

        public targetType SelectedTargetType { get; set; } = targetType.tt_reflector_default;

        public RadiusWithUnits SelectedRadius { get; private set; } = RadiusWithUnits.StaticRadiusOptions.FirstOrDefault();

        public PlaySetProbeSettings() { }

        /// <summary>
        /// Choosing a preset clears the manual flag but keeps ManuallyDefinedRadius, so switching
        /// back to manual mode shows the previous entry again.
        /// </summary>
        public void SetDesiredPreselectedRadius(RadiusWithUnits radiusWithUnits)
        {
            SelectedRadius = radiusWithUnits;
            RadiusIsDefinedManually = false;
        }

        public PlaySetProbeSettings(PlaySetProbeSettings s)
        {
            SelectedTargetType = s.SelectedTargetType;
            SelectedRadius = s.SelectedRadius;
            RadiusIsDefinedManually = s.RadiusIsDefinedManually;
            ManuallyDefinedRadius = s.ManuallyDefinedRadius;
        }

        /// <summary>
        /// Read order is target type, radius object, flag, manual radius, mirroring Serialize.
        /// </summary>
        protected PlaySetProbeSettings(BlurSerializer s)
        {
            SelectedTargetType = s.Read<targetType>();
            SelectedRadius = (RadiusWithUnits)s.ReadObject();
            RadiusIsDefinedManually = s.ReadBool();
            ManuallyDefinedRadius = s.ReadDouble();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(SelectedTargetType);
            s.Write(SelectedRadius);
            s.Write(RadiusIsDefinedManually);
            s.Write(ManuallyDefinedRadius);
        }
    }
}
