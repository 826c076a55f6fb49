/*
 * A computable object exposing a GdtNode bucket through two getters, one of which may add it,
 * along with the check types its holder accepts.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

namespace GARSALIA.Data.Metrology;

public interface IGDTBucket : IComputable
{
    GdtNode GetGDTBucket();
    List<Type> GetValidCheckTypesForGDTBucketHolder();

    GdtNode GetGDTBucketOrAdd();
}
