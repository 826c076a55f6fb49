/*
 * Exposes a comparison to scripts: its measured and reference buckets, the vector group under it,
 * and the colorizers used to display its errors. The bucket getters return a new wrapper on each
 * read, or null when the bucket or its InputBucketViewModel is absent. The vector group wrapper is
 * built once from the toy's prescribed vector-group child and then cached. GetColorizers looks up
 * three colorizer settings by prescribed role and returns the ones it finds under fixed names.
 */
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using GARSALIA.Data.Framework;

namespace BrasaVel.Data
{
    [ExposeToScripting("Comparison object", false)]
    public class IN_Comparison : IN_DataTyped<ComparisonToyViewModel>
    {
        /// <summary>
        /// Cached vector group wrapper. While it is null, each read of VectorGroup tries to build
        /// it again.
        /// </summary>
        private IN_VectorGroup _vectorGroup;

        #region Constructors

        public IN_Comparison()
        : base() { }
        public IN_Comparison(ComparisonToyViewModel toyVM)
            : base(toyVM)
        {
        }
        public IN_Comparison(string comparisonName)
            : base(comparisonName)
        {
        }

        #endregion Constructors

        #region Parameters

        [Parameter("Measured Bucket")]
        public IN_Bucket MeasuredBucket
        {
            get
            {
                // The null-conditional covers a missing input bucket, and the type pattern rejects
                // a view model of another kind. Both cases return null.
                if (ViewModel.Toy.GetInputBucket()?.GetViewModel(CurrentFacade) is InputBucketViewModel iblVm)
                {
                    return new IN_Bucket(iblVm);
                }
                return null;
            }
        }

        [Parameter("Reference Bucket")]
        public IN_Bucket ReferenceBucket
        {
            get
            {
                // Same lookup as MeasuredBucket, applied to the reference bucket.
                if (ViewModel.Toy.GetReferenceBucket()?.GetViewModel(CurrentFacade) is InputBucketViewModel iblVm)
                {
                    return new IN_Bucket(iblVm);
                }
                return null;
            }
        }

        #endregion Parameters

        #region Outputs

        /// <summary>
        /// VectorGroup is used to display vectors or a combination of error cloud and vector/legend display.
        /// </summary>
        /// <value>The vector group.</value>
        [Output("Vector Group")]
        public IN_VectorGroup VectorGroup
        {
            get
            {
                if (_vectorGroup == null)
                {
                    var toy = ViewModel?.Toy;
                    // With no view model or no toy, the cache stays null, so a later read tries
                    // again.
                    if (toy == null)
                    {
                        _vectorGroup = null;
                    }
                    else
                    {
                        // The wrapper is built around the view model, for the current facade, of
                        // the toy's prescribed vector-group child.
                        _vectorGroup = new IN_VectorGroup((toy.GetPrescribedChildsToy(PrescribedChild.VectorGroupToy) as VectorGroupToy).GetViewModel(CurrentFacade) as VectorGroupToyViewModel);
                    }
                }
                return _vectorGroup;
            }
        }

        [ScriptableMethod("List of Comparison colorizers (Dynamic only)")]
        public Dictionary<string, IN_Colorizer> GetColorizers()
        {
            Dictionary<string, IN_Colorizer> colorizers = new Dictionary<string, IN_Colorizer>();
            // Each lookup goes by a prescribed-child role. The vector group role supplies the
            // fit-error colorizer.
            WorkingColorizerSettingsViewModel fitErrorColorizer = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(ViewModel, CurrentFacade, PrescribedChild.VectorGroupToy);
            WorkingColorizerSettingsViewModel errorCloudColorizer = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(ViewModel, CurrentFacade, PrescribedChild.ErrorCloudColorizerSettings);
            WorkingColorizerSettingsViewModel errorMeshColorizer = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(ViewModel, CurrentFacade, PrescribedChild.ErrorMeshColorizerSettings);


            // Only colorizers that are found get added, under the keys "Fit Errors", "Error Cloud"
            // and "Error Mesh". If none is found, the result is an empty dictionary, not null. The
            // three keys differ, so Add never meets a duplicate.
            if (fitErrorColorizer != null)
            {
                colorizers.Add("Fit Errors", new IN_Colorizer(fitErrorColorizer));
            }
            if (errorCloudColorizer != null)
            {
                colorizers.Add("Error Cloud", new IN_Colorizer(errorCloudColorizer));
            }
            if (errorMeshColorizer != null)
            {
                colorizers.Add("Error Mesh", new IN_Colorizer(errorMeshColorizer));
            }

            return colorizers;
        }

        #endregion Outputs
    }
}
