/*
 * Obsolete cloud type that exists only to load older saved data. Its two extra stored values are
 * read and discarded, and writing it throws InvalidOperationException.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("MeasuredCloudToy", 0)]
    [System.Obsolete]
    public class MeasuredCloudToy : CloudToy
    {
        protected MeasuredCloudToy(BlurSerializer s)
            : base(s)
        {
            s.ReadBool();
            s.ReadString();
        }

        public override void Serialize(BlurSerializer s)
        {
            throw new System.InvalidOperationException();
        }

        public override string DescriptiveName
        {
            get
            {
                return Strings.Measured_Cloud;
            }
        }
    }
}
