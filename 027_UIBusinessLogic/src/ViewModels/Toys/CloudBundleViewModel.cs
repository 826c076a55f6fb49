using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Data;


// ReSharper disable once CheckNamespace
namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// View Model for the <see cref="CloudBundle"/> DataToy.
    /// </summary>
    [Blur(nameof(CloudBundleViewModel), 0)]
    [Obsolete]
    public class CloudBundleViewModel : MeasurementTargetViewModel<CloudBundle>
    {
        // Size of the cloud points when drawn; read from saved data but not used.
        private double _cloudPointSize;

        public CloudBundleViewModel(CloudBundle cloudBundle, IFacade facade) : base(cloudBundle, facade)
        {
        }

        /// <summary>
        /// Reads the single field written by schema 0 so older files still load.
        /// </summary>
        protected CloudBundleViewModel(BlurSerializer s): base(s)
        {
            _cloudPointSize = s.ReadDouble();
        }

        /// <inheritdoc />
        public override void Serialize(BlurSerializer s)
        {
            // This type is kept only for reading; it can never be saved again.
            throw new InvalidOperationException();
        }

        #region Overrides

        public override string IconResource => "UnknownFeatureTreeIcon";

        #endregion
    }
}
