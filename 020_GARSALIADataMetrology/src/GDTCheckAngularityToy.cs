/*
 * Angularity check that adds nothing to the orientation base except its display name; zone type,
 * projected zone, criteria, serialization and copying all come from GDTCheckOrientationToy.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTChekAngularityToy", 0)]
    public class GDTCheckAngularityToy : GDTCheckOrientationToy
    {
        public GDTCheckAngularityToy()
        {
        }

        protected GDTCheckAngularityToy(BlurSerializer s) : base(s)
        {
        }

        public override string DescriptiveName => Strings.Angularity;

        public GDTCheckAngularityToy(GDTCheckAngularityToy source)
        {
            Set(source);
        }
    }
}
