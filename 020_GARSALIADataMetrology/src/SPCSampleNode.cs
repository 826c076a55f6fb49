/*
 * Defines a context node that carries a sample serial number, which is saved after the base fields
 * and read back in the same position.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;

    [Blur("SPCSampleNode", 0)]
    public class SPCSampleNode : ContextNode
    {
        public string SampleSerialNumber { get; set; }

        public SPCSampleNode()
        {
            // Only the default constructor builds the required children, while the serialization
            // constructor restores state from the stream.
            MakeRequiredChildren();
        }

        #region Overrides of BlurId

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(this.SampleSerialNumber);
        }

        protected SPCSampleNode(BlurSerializer s)
            : base(s)
        {
            this.SampleSerialNumber = s.ReadString();
        }

        #endregion
    }
}
