/*
 * Exposes a cloud-to-cloud alignment to scripts. It gives access to the fixed and moving input
 * buckets, the last fit results, and an outlier rejection tolerance that is read and set in
 * display length units. Each bucket getter caches its wrapper in a field on the first successful
 * lookup and reuses it afterwards. If the bucket's view model isn't an InputBucketViewModel, the
 * getter returns null and tries again on the next read. Fit results are wrapped anew on each read.
 * The tolerance setter runs its command synchronously and waits for changes.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using System.ComponentModel;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Localization;

namespace BrasaVel.Data
{
    public class IN_CloudToCloudAlignment : IN_DataTyped<CloudToCloudAlignmentToyViewModel>
    {
        /// <summary>
        /// Lazily filled caches for the bucket wrappers. Once set, they are not cleared in this
        /// class, so later reads return the same wrapper.
        /// </summary>
        private IN_Bucket _fixedInputBucket;
        private IN_Bucket _movingInputBucket;

        #region Constructors

        public IN_CloudToCloudAlignment()
                : base()
        { }

        public IN_CloudToCloudAlignment(CloudToCloudAlignmentToyViewModel toy)
            : base(toy)
        {
        }

        public IN_CloudToCloudAlignment(string cloudToCloudAlignment)
            : base(cloudToCloudAlignment)
        {
        }

        #endregion Constructors

        #region Outputs
        /// <summary>
        /// Retrieves the Fixed Input Bucket
        /// </summary>
        [Output("Fixed Input Bucket")]
        public IN_Bucket FixedInputBucket
        {
            get
            {
                if (_fixedInputBucket == null)
                {
                    // Only an InputBucketViewModel is wrapped. Any other result leaves the cache
                    // null, so the lookup is repeated on the next read.
                    if (this.ViewModel.Toy.GetFixedBucket().GetViewModel(CurrentFacade) is InputBucketViewModel iblVm)
                    {
                        _fixedInputBucket = new IN_Bucket(iblVm);
                    }
                }
                return _fixedInputBucket;
            }
        }

        /// <summary>
        /// Retrieves the Moving Input Bucket
        /// </summary>
        [Output("Moving Input Bucket")]
        public IN_Bucket MovingInputBucket
        {
            get
            {
                if (_movingInputBucket == null)
                {
                    // Same lazy caching as the fixed bucket, applied to the moving bucket.
                    if (this.ViewModel.Toy.GetMovingBucket().GetViewModel(CurrentFacade) is InputBucketViewModel iblVm)
                    {
                        _movingInputBucket = new IN_Bucket(iblVm);
                    }
                }
                return _movingInputBucket;
            }
        }
        #endregion Outputs

        #region Parameters

        /// <summary>
        /// Outlier rejection tolerance in distance.
        /// </summary>
        [Parameter("Outlier RejectionTolerance")]
        public double OutlierRejectionTolerance
        {
            get
            {
                // The settings hold the tolerance in building length units, and this converts it
                // to display units. The setter converts back the other way.
                return ConvertFromBuildingToDisplayLength(this.ViewModel.Toy.TypedBehavior.TypedSettings.OutlierRejectionTolerance);
            }
            set
            {
                // The command targets the toy's cloud-to-cloud settings, which hold the member, and
                // marks the toy dirty.
                var command = new SetPropertyOrFieldCommand(this.ViewModel.Facade, this.ViewModel.Toy.TypedBehavior.TypedSettings, nameof(ViewModel.Toy.TypedBehavior.TypedSettings.OutlierRejectionTolerance), ConvertToBuildingLength(value), this.ViewModel.Toy)
                {
                    Description = Strings.Set + " " + PropertyStrings.Outlier_Rejection,
                };

                RunSync(command);

                WaitForChanges();
            }
        }

        [Output("Fit Results")]
        public IN_FitResults FitResults
        {
            get
            {
                // Returns null while the toy has no last fit results. Otherwise it returns a new
                // wrapper around them on each read.
                IN_FitResults fitResults = null;
                FitResults _fitResults = null;
                _fitResults = ViewModel.Toy.LastFitResults;
                if (_fitResults != null)
                {
                    fitResults = new IN_FitResults(_fitResults);
                }
                return fitResults;
            }
        }
        #endregion Parameters
    }
}
