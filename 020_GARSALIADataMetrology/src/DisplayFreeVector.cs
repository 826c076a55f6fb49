/*
 * A DisplayVectorBase for free vectors. Its components and magnitude are formatted with the length
 * decimals.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public class DisplayFreeVector : DisplayVectorBase
    {
        public DisplayFreeVector(IDisplayFormatter displayFormatter) : base(displayFormatter)
        { }

        public DisplayFreeVector(NVector3 displayFreeVector, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayFreeVector;
        }
    }
}
