/*
 * Exposes a cloud feature to scripts through two read-only outputs: the feature's input clouds and
 * its output cloud. The class is marked deprecated as replaced, at warning level. Both getters ask
 * the underlying toy for its clouds on every read and wrap each cloud for the current facade. The
 * wrapper is cast with as, so a wrapper of another type becomes null.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Collections.Generic;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;

namespace BrasaVel.Data
{
    [Deprecated(DeprecationReason.Replaced, "03/10/2026", DeprecationType.Warning, null, null)]
    [ExposeToScripting("Cloud feature object", false)]
    public class IN_CloudFeature : IN_DataTyped<CloudFeatureViewModel>
    {
        #region Constructors

        public IN_CloudFeature()
            : base()
        {
        }

        public IN_CloudFeature(CloudFeatureViewModel item)
            : base(item)
        {
        }

        public IN_CloudFeature(string cloudFeatureName)
            : base(cloudFeatureName)
        {
        }

        #endregion Constructors

        #region Outputs

        /// <summary>
        /// List of input clouds for cloud feature
        /// </summary>
        [Output("List of output clouds for cloud feature")]
        public List<IN_Cloud> InputClouds
        {
            get
            {
                // A new list is built on each read, so changes a script makes to it don't reach
                // the toy. The order follows GetInputClouds.
                List<IN_Cloud> inputClouds = new List<IN_Cloud>();
                foreach (Cloud cloud in ViewModel.Toy.GetInputClouds())
                {
                    inputClouds.Add(cloud.Wrap(CurrentFacade) as IN_Cloud);
                }
                return inputClouds;
            }
        }

        /// <summary>
        /// Output cloud of cloud feature
        /// </summary>
        [Output("Output cloud of cloud feature")]
        public IN_Cloud OutputCloud
        {
            get
            {
                // The output cloud is wrapped anew on every read, and nothing is cached.
                return ViewModel.Toy.GetOutputCloud().Wrap(CurrentFacade) as IN_Cloud;
            }
        }

        #endregion Outputs
    }
}
