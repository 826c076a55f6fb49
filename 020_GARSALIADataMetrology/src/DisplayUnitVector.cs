/*
 * A DisplayVectorBase for unit vectors. Like the other vector wrappers, it formats components with
 * the length decimals.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public class DisplayUnitVector : DisplayVectorBase
    {
        public DisplayUnitVector(IDisplayFormatter displayFormatter) : base(displayFormatter)
        { }

        public DisplayUnitVector(NVector3 displayUnitVector, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayUnitVector;
        }
    }
}
