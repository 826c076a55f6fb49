using GARSALIA.Core;

namespace GARSALIA.Instruments
{
    /// <summary>
    /// One part of an instrument model read from a kinematic list file: its geometry file, the
    /// shift of the geometry in its link frame, the link's initial pose relative to the previous
    /// link, and the joint variable line.
    /// </summary>
    [BlurAttribute("InstrumentModelData", 0)]
    public class InstrumentModelData : IBlurSerializable
    {
        public string ModelFile { get; set; }
        public NTransform ShiftTransform { get; set; } = new NTransform();
        public NTransform InitialTransform { get; set; } = new NTransform();
        public string JointVarLine { get; set; }

        public InstrumentModelData()
        {
        }

        protected InstrumentModelData(BlurSerializer s)
        {
            ModelFile = s.ReadString();
            ShiftTransform = (NTransform)s.ReadObject();
            InitialTransform = (NTransform)s.ReadObject();
            JointVarLine = s.ReadString();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(ModelFile);
            s.Write(ShiftTransform);
            s.Write(InitialTransform);
            s.Write(JointVarLine);
        }
    }
}
