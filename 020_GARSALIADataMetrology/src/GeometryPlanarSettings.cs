/*
 * Serializable planar offset settings: a Mode and a reverse-direction flag, defaulting to Auto and
 * false. PushPlanarSettingsIntoFit reads both, and Serialize writes them in the order the reading
 * constructor expects.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("GeometryPlanarSettings", serializerSchema: 0)]
    public class GeometryPlanarSettings : IBlurSerializable, IReverseDirection
    {
        public Mode PlanarOffsetMode;

        public GeometryPlanarSettings()
        {
            PlanarOffsetMode = Mode.Auto;
            ReverseDirection = false;
        }

        public GeometryPlanarSettings(GeometryPlanarSettings other)
        {
            PlanarOffsetMode = other.PlanarOffsetMode;
            ReverseDirection = other.ReverseDirection;
        }

        protected GeometryPlanarSettings(BlurSerializer s)
        {
            PlanarOffsetMode = s.Read<Mode>();
            ReverseDirection = s.ReadBool();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(PlanarOffsetMode);
            s.Write(ReverseDirection);
        }
        public bool ReverseDirection { get; set; }
        /// <summary>
        /// In PushPlanarSettingsIntoFit, Auto measures on the positive normal side, Ignore drops
        /// the planar offset, and ReverseOffset and None both measure on the negative side.
        /// </summary>
        public enum Mode
        {
            Auto,
            ReverseOffset,
            Ignore,
            None
        }
    }
}
