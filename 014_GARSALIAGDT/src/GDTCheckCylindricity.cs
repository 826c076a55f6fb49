/*
 * A cylindricity check that adds no fields to GDTCheckBasicTol; its copy constructor fills it
 * through Set.
 */
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    public class GDTCheckCylindricity : GDTCheckBasicTol
    {
        public GDTCheckCylindricity()
        {
        }

        public GDTCheckCylindricity(GDTCheckCylindricity source)
        {
            Set(source, null);
        }
    }
}
