using System.Collections.Generic;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Data;

#nullable disable
namespace BrasaVel.Data;

#region Script Wrapped Alignment Toy class

/// <summary>
/// Class that exposes a Alignment Toy to an Integrated Users Script.
/// </summary>
[ExposeToScripting("Alignment object", false)]
public class IN_Alignment : IN_DataTyped<AlignmentToyViewModel>
{
   #region Fields

   /// <summary>
   /// The input bucket wrappers are built on first access and cached, so repeated reads return the
   /// same instance.
   /// </summary>
   private IN_Bucket _actualInputBucket;
   private IN_Bucket _nominalInputBucket;

   #endregion

   #region Costructors

   /// <summary>
   /// Initializes a new instance of the <see cref="IN_Alignment"/> class.
   /// </summary>
   public IN_Alignment() { }

   /// <summary>
   /// Initializes a new instance of the <see cref="IN_Alignment" /> class.
   /// </summary>
   /// <param name="toyVm">The toy vm.</param>
   public IN_Alignment(AlignmentToyViewModel toyVm) : base(toyVm)
   {
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="IN_Alignment" /> class.
   /// </summary>
   /// <param name="alignmentName">Name of the play.</param>
   public IN_Alignment(string alignmentName) : base(alignmentName)
   {
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="IN_Alignment" /> class.
   /// </summary>
   /// <param name="facade">The facade.</param>
   /// <param name="alignmentName">Name of the alignment.</param>
   public IN_Alignment(IFacade facade, string alignmentName) : base(facade, alignmentName)
   {
   }

   #endregion

   #region Methods

   /// <summary>
   /// Gets the actual alignment data set.
   /// </summary>
   /// <value>
   /// The actual alignment data set.
   /// </value>
   [Output("Actual Alignment")]
   public IN_Data Actual => ViewModel.Toy.Wrap(CurrentFacade);

   /// <summary>
   /// Gets the fit results.
   /// </summary>
   /// <value>The fit results.</value>
   [Output("Fit Results")]
   public IN_FitResults FitResults
   {
      // Returns null until the alignment has fit results; a new wrapper is created on every read.
      get
      {
         IN_FitResults fitResults = null;
         var motFitResults = ViewModel.Toy.LastFitResults;
         if (motFitResults != null)
            fitResults = new IN_FitResults(motFitResults);
         return fitResults;
      }
   }

   /// <summary>
   /// Gets the error set.
   /// </summary>
   /// <value>The error set.</value>
   [Output("Error List")]
   public IN_ErrorSet ErrorSet
   {
      // Returns null until the alignment holds an error set; a new wrapper is created on every
      // read.
      get
      {
         IN_ErrorSet errorSet = null;
         // Reads the error set from the underlying Alignment toy, not from the view model.
         var toy = (Alignment)ViewModel.GetToy();
         if (toy.LastErrorSet != null)
            errorSet = new IN_ErrorSet(toy);
         return errorSet;
      }
   }

   /// <summary>
   /// Gets a wrapped Actual Input Bucket.
   /// </summary>
   /// <value>
   /// A wrapped Actual Input Bucket.
   /// </value>
   [Output("Actual Input Bucket")]
   public IN_Bucket ActualInputBucket
   {
      // A null result is not cached, so the lookup runs again on the next read.
      get
      {
         if (_actualInputBucket != null)
            return _actualInputBucket;
         var alignment = ViewModel.Toy;
         // Passing true to GetActualInputBucket differs from the nominal getter's false; the
         // result is dereferenced without a null check.
         var actualInputBucketVm = alignment.GetActualInputBucket(true).GetViewModel(this.CurrentFacade) as InputBucketViewModel;
         if (actualInputBucketVm != null)
            _actualInputBucket = new IN_Bucket(actualInputBucketVm);
         return _actualInputBucket;
      }
   }

   /// <summary>
   /// Gets a wrapped Nominal Input Bucket.
   /// </summary>
   /// <value>
   /// A wrapped Nominal Input Bucket.
   /// </value>
   [Output("Nominal Input Bucket")]
   public IN_Bucket NominalInputBucket
   {
      get
      {
         // Unlike the actual bucket, a missing nominal bucket is allowed and leaves this null.
         if (this._nominalInputBucket == null)
         {
            // The null-conditional means an alignment without a nominal bucket yields null instead
            // of throwing.
            var nominalInputBucketVm = ViewModel.Toy.GetNominalInputBucket(false)?.GetViewModel(this.CurrentFacade) as InputBucketViewModel;
            if (nominalInputBucketVm != null)
               this._nominalInputBucket = new IN_Bucket(nominalInputBucketVm);
         }
         return _nominalInputBucket;
      }
   }

   /// <summary>
   /// Gets the collection of Colorzer settings for the Alignment.
   /// </summary>
   [ScriptableMethod("List of Comparison colorizers (Dynamic only)")]
   public Dictionary<string, IN_Colorizer> GetColorizers()
   {
      // The result holds at most two entries, "Fit Errors" and "Error Cloud"; a role without
      // settings is left out.
      var allDictionaryColorizers = new Dictionary<string, IN_Colorizer>();

      var fitErrorsVm = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(
         this.ViewModel, this.CurrentFacade, PrescribedChild.FitErrorColorizer);
      var errorCloudVm = AddPlaySetSettingsProfileUserAction.GetAllColorizerSettingsViewModelsByRole(
         this.ViewModel, this.CurrentFacade, PrescribedChild.ErrorCloudColorizer);

      // Keys are fixed English labels, which scripts use to pick a colorizer.
      if (fitErrorsVm != null)
         allDictionaryColorizers.Add("Fit Errors", new IN_Colorizer(fitErrorsVm));
      if (errorCloudVm != null)
         allDictionaryColorizers.Add("Error Cloud", new IN_Colorizer(errorCloudVm));

      return allDictionaryColorizers;
   }
   #endregion
}
#endregion
