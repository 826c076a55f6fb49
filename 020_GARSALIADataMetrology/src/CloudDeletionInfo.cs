/*
 * Pairs a Cloud with its CloudData in one record with public fields.
 */
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Data.Metrology
{
    public class CloudDeletionInfo
    {
        public Cloud Cloud;
        public CloudData CloudData;
    }
}
