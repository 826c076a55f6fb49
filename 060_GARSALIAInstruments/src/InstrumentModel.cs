using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    /// <summary>
    /// The kinematic model of an instrument: its parts in chain order, the resolution line of the
    /// list file and the last computed part-to-base transforms.
    /// </summary>
    public class InstrumentModel
    {
        public string ModelId { get; set; }
        public List<double> Resolution { get; } = new List<double>();
        public List<InstrumentModelData> Models { get; } = new List<InstrumentModelData>();
        public GarsaliaThreadSafeList<NTransform> CadGroupToBase { get; set; } = new GarsaliaThreadSafeList<NTransform>();
    }
}
