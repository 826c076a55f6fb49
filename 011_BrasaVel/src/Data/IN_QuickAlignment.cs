/*
 * Wraps a quick alignment toy for scripting. It exposes the alignment itself, its actual and
 * nominal input buckets, and a method that writes fit statistics to the script log. The bucket
 * wrappers are built on first access from the toy's bucket view models and cached in private
 * fields for later reads.
 */
using System;
using System.Linq;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
    [UI.BusinessLogic.Scripting.ExposeToScripting("Quick Alignment object")]
    public class IN_QuickAlignment : IN_DataTyped<QuickAlignmentViewModel>
    {
        #region Constructors

        public IN_QuickAlignment()
            : base()
        {
        }

        public IN_QuickAlignment(QuickAlignmentViewModel toy)
            : base(toy)
        {
        }

        public IN_QuickAlignment(string quickAlignment)
            : base(quickAlignment)
        {
        }

        /// <summary>
        /// Both caches start null and are filled only once a matching InputBucketViewModel has been
        /// found.
        /// </summary>
        private IN_Bucket _actualInputBucket;
        private IN_Bucket _nominalInputBucket;

        #endregion Constructors

        #region Output Properties

        [Output("Actual Alignment")]
        public IN_Alignment Actual
        {
            // The as cast yields null when Wrap returns something other than an IN_Alignment.
            get { return Extensions.Wrap(ViewModel.Toy, CurrentFacade, null) as IN_Alignment; }
        }

        /// <summary>
        /// Get IN_Bucket for the Actual side bucket.
        /// </summary>
        [Output("Actual Input Bucket")]
        public IN_Bucket ActualInputBucket
        {
            get
            {
                if (_actualInputBucket == null)
                {
                    // When the view model is not an InputBucketViewModel nothing is cached, so the
                    // lookup runs again on the next read.
                    if (ViewModel.Toy.GetActualInputBucket(true).GetViewModel(CurrentFacade) is InputBucketViewModel actualVm)
                    {
                        _actualInputBucket = new IN_Bucket(actualVm);
                    }
                }
                return _actualInputBucket;
            }
        }

        /// <summary>
        /// Get IN_Bucket for the Nominal side bucket.
        /// </summary>
        [Output("Nominal Input Bucket")]
        public IN_Bucket NominalInputBucket
        {
            get
            {
                if (_nominalInputBucket == null)
                {
                    // The nominal bucket may be null here; the null-conditional call then gives a
                    // null view model and the property returns null.
                    var nominalBucket = this.ViewModel.Toy.GetNominalInputBucket(false);
                    var nominalVm = nominalBucket?.GetViewModel(CurrentFacade);
                    if (nominalVm is InputBucketViewModel ibVm)
                    {
                        _nominalInputBucket = new IN_Bucket(ibVm);
                    }
                }
                return _nominalInputBucket;
            }
        }

        #endregion Output Properties

        #region Output Methods

        /// <summary>
        /// Prints out the fit summary for this instance if available
        /// </summary>
        [UI.BusinessLogic.Scripting.ScriptableMethod("Prints out the fit summary in the log")]
        public string PrintFitSummary()
        {
            if (ViewModel == null)
            {
                return null;
            }
            // With no view model or no fit results nothing is logged and null is returned, which
            // lets a caller tell this case apart from a logged summary.
            if (ViewModel.FitSummaryAlignmentBindable.FitResults == null)
            {
                return null;
            }

            string o = "== FIT RESULTS SUMMARY ==" + Environment.NewLine;
            // Each length statistic is converted from building to display units before formatting;
            // the count is left as a plain number.
            o += $"RMS: {ViewModel.FitSummaryAlignmentBindable.FitResults.Define(result => ConvertFromBuildingToDisplayLength(result.Rms))}" + Environment.NewLine;
            o += $"Avg: {ViewModel.FitSummaryAlignmentBindable.FitResults.Define(result => ConvertFromBuildingToDisplayLength(result.Avg))}" + Environment.NewLine;
            o += $"Max: {ViewModel.FitSummaryAlignmentBindable.FitResults.Define(result => ConvertFromBuildingToDisplayLength(result.Max))}" + Environment.NewLine;
            o += $"Count: {ViewModel.FitSummaryAlignmentBindable.FitResults.Define(result => result?.Count)}";
            ScriptLogger.Log(o);

            // The summary goes to the log, not to the return value; the empty string only marks
            // that it was written.
            return string.Empty;
        }

        #endregion Output Methods
    }
}
