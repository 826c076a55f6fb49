/*
 * A diameter check that adds nothing to GDTCheckDimensionLengthUnits; the copy constructor fills
 * it by calling Set with the source.
 */
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    public class GDTCheckDiameter : GDTCheckDimensionLengthUnits
    {
        public GDTCheckDiameter()
        {
        }
        
        public GDTCheckDiameter(GDTCheckDiameter source)
        {
            Set(source, null);
        }
    }
}
