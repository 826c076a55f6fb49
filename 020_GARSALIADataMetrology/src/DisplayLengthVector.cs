/*
 * A DisplayVectorBase for length vectors. It formats x, y, z and magnitude with the length
 * decimals.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public class DisplayLengthVector : DisplayVectorBase
    {
        public DisplayLengthVector(IDisplayFormatter displayFormatter) : base(displayFormatter)
        { }

        public DisplayLengthVector(NVector3 displayLengthVector, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayLengthVector;
        }
    }
}
