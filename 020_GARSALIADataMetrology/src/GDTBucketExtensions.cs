/*
 * Reports whether a GDT bucket can take checks: true when it has at least one valid check type.
 */
using System.Linq;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    public static class GDTBucketExtensions
    {
        public static bool CanAddChecks(this IGDTBucket bucket)
        {
            return bucket.GetValidCheckTypesForGDTBucketHolder().Any();
        }
    }
}
