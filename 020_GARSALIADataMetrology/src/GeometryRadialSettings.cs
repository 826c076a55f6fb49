/*
 * Serializable radial fit settings: an offset mode and a surface direction, both Auto by default.
 * PushRadialSettingsIntoFit maps them onto GeometryFit flags, and Serialize writes them in the
 * order the reading constructor reads them.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("GeometryRadialSettings", serializerSchema: 0)]
    public class GeometryRadialSettings : IBlurSerializable
    {
        public OffsetMode RadialOffsetMode;
        public SurfaceDirection RadialSurfaceDirection;

        public GeometryRadialSettings()
        {
            RadialOffsetMode = OffsetMode.Auto;
            RadialSurfaceDirection = SurfaceDirection.Auto;
        }

        public GeometryRadialSettings(GeometryRadialSettings other)
        {
            RadialOffsetMode = other.RadialOffsetMode;
            RadialSurfaceDirection = other.RadialSurfaceDirection;
        }
        protected GeometryRadialSettings(BlurSerializer s)
        {
            RadialOffsetMode = s.Read<OffsetMode>();
            RadialSurfaceDirection = s.Read<SurfaceDirection>();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(RadialOffsetMode);
            s.Write(RadialSurfaceDirection);
        }
        /// <summary>
        /// Auto lets the fit pick the side, Inside and Outside set MeasuredOutside to false or
        /// true, and Ignore turns the offset off.
        /// </summary>
        public enum OffsetMode
        {
            Auto,
            Inside,
            Outside,
            Ignore
        }

        /// <summary>
        /// Auto leaves InwardPositiveNormalOverride null, Inward sets it true and Outward sets it
        /// false.
        /// </summary>
        public enum SurfaceDirection
        {
            Auto,
            Inward,
            Outward,
        }
    }
}
