/*
 * Holds one level reading: a source name, an internal flag, X and Y levels, and range and
 * threshold flags. The object is written and rebuilt field by field through the Blur serializer.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    [BlurAttribute("LevelData", 0)]
    public class LevelData : IBlurSerializable
    {
        public string sourceName { get; set; }      //not to be confused with a sourceID(encoder number).
        public bool isInternal { get; set; }
        public double levelX { get; set; }
        public double levelY { get; set; }

        public bool inRange { get; set; }
        public bool thresholdExceeded { get; set; }


        /// <summary>
        /// Defaults: empty name, internal source, zero levels, in range and threshold not exceeded.
        /// </summary>
        public LevelData()
        {
            sourceName = "";
            isInternal = true;
            levelX = 0;
            levelY = 0;
            inRange = true;
            thresholdExceeded = false;
        }

        /// <summary>
        /// The write order must match the read order in the protected constructor. Reordering
        /// either side shifts every following field when data is read back.
        /// </summary>
        public void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            s.Write(inRange);
            s.Write(isInternal);
            s.Write(levelX);
            s.Write(levelY);
            s.Write(sourceName);
            s.Write(thresholdExceeded);
        }

        protected LevelData(GARSALIA.Core.BlurSerializer s)
        {
            inRange = s.ReadBool();
            isInternal = s.ReadBool();
            levelX = s.ReadDouble();
            levelY = s.ReadDouble();
            sourceName = s.ReadString();
            thresholdExceeded = s.ReadBool();
        }
    }
}
