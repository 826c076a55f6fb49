/*
 * Script wrapper for a point cloud view model that adds only three constructors to the
 * physical-toy base: an empty one, one taking a view model and one taking a cloud name.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using IN = BrasaVel.Data.Base;

namespace BrasaVel.Data
{
    public class IN_Cloud : IN_PhysicalToy<CloudViewModel>
    {
        #region Constructors

        public IN_Cloud()
            : base()
        {
        }

        public IN_Cloud(CloudViewModel item)
            : base(item)
        {
        }

        public IN_Cloud(string cloudName)
            : base(cloudName)
        {
        }

        #endregion Constructors
    }
}
