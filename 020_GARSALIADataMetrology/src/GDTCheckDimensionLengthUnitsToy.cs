/*
 * Abstract layer between the dimension check and length-based checks; it adds no state, and its
 * constructors only forward to the base or to Set.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckDimensionLengthUnitsToy", 0)]
    public abstract class GDTCheckDimensionLengthUnitsToy : GDTCheckDimensionToy
    {
        public GDTCheckDimensionLengthUnitsToy()
        {
        }

        public GDTCheckDimensionLengthUnitsToy(GDTCheckDimensionLengthUnitsToy source)
        {
            Set(source);
        }

        protected GDTCheckDimensionLengthUnitsToy(BlurSerializer s) : base(s)
        {
        }
    }
}
