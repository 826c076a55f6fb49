/*
 * Defines prompt steps that collect target objects for a play input bucket held in a ToyHolder.
 * The generic base accepts multiple object selections and passes the toys behind the selected view
 * models to a CopyCommand, along with the holder toy's data, then waits for it to finish. Each
 * subclass narrows which toys are selectable and may filter the selection again before delegating
 * to that base handler. Several also react to a confirmation with nothing selected by switching on
 * an "everything" value on the holder's view model. The export subclasses share a second abstract
 * layer that ties the bucket type to its view model type.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.FileOperations;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.BusinessLogic.ViewModels.Toys.PlayToys.Export;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class SelectTargetsForPlayInputBucketStep<TPlayInputBucket> : SelectionStep where TPlayInputBucket : PlayToyInputBucket
    {
        /// <summary>
        /// This holder is shared with the caller and with copies made by OnMakeCopy. Its toy is
        /// read when a selection or an empty confirmation arrives, so it must hold a toy by then.
        /// </summary>
        protected readonly ToyHolder<TPlayInputBucket> _holder;

        public SelectTargetsForPlayInputBucketStep(IFacade facade, ToyHolder<TPlayInputBucket> holder,
            Func<string> promptText) : base(facade, promptText)
        {
            _holder = holder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectTargetsForPlayInputBucketStep<TPlayInputBucket>(Facade, _holder, _promptText);
        }

        public override bool AllowMultipleSelection => true;

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            // Selected entries that are not toy view models are dropped by OfType. The rest are
            // mapped to their toys and passed with the holder toy's data to the copy command,
            // whose task is waited on synchronously.
            var cmd = new CopyCommand(Facade, selectedObjects.OfType<IToyViewModel>().Select(tvm => tvm.GetToy()), _holder.Toy.GetData(), false);
            cmd.Run().Wait();
            return null;
        }
    }

    /// <summary>
    /// Targets for a clear-measurements bucket must be unlocked, must not already be direct
    /// children of the bucket's data, and must have a view model that passes the remeasure check.
    /// </summary>
    public class SelectTargetsForPlayClearMeasurementTargetsStep : SelectTargetsForPlayInputBucketStep<PlayClearMeasurements>
    {
        public SelectTargetsForPlayClearMeasurementTargetsStep(IFacade facade, ToyHolder<PlayClearMeasurements> holder)
            : base(facade, holder, () => PromptingStrings.Select_features_to_clear_measurements_from)
        {
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

        protected override bool IsSelectable(Toy toy)
        {
            return !toy.Locked &&
                !_holder.Toy.GetData().GetDirectChildToys().Contains(toy) &&
                RemeasureUserAction.CanRemeasureToyVm(Facade.ViewModelManager.ViewModelForToy(toy));
        }

        /// <summary>
        /// No copy happens here. The holder's view model is cast to its concrete type, and its
        /// clear-all-measurements value is set to displayed.
        /// </summary>
        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            var toyVm = (PlayClearMeasurementsToyViewModel)Facade.ViewModelManager.ViewModelForToy(_holder.Toy);
            toyVm.ClearAllMeasurementsValue.DisplayValue = true;
            return null;
        }
    }

    /// <summary>
    /// Targets for a set-visibility bucket are filtered by the set-visibility check on each toy's
    /// view model.
    /// </summary>
    public class SelectTargetsForPlaySetVisibilityStep : SelectTargetsForPlayInputBucketStep<PlaySetVisibility>
    {
        public SelectTargetsForPlaySetVisibilityStep(IFacade facade, ToyHolder<PlaySetVisibility> holder)
            : base(facade, holder, () => PromptingStrings.Select_Objects)
        {
        }

        protected override bool IsSelectable(Toy toy)
        {
            return SetVisibilityUserAction.CanSetVisibility(Facade.ViewModelManager.ViewModelForToy(toy))
                   && !_holder.Toy.GetChildToysOfTypeAndDrillContainers<Toy>().Contains(toy); //don't want child objects of groups
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            // The selection is checked again on the view models themselves, so only entries that
            // are view models and still pass CanSetVisibility reach the base copy. The list is
            // rewrapped as List<object> because the base handler takes that type.
            var validToys = selectedObjects.OfType<IToyViewModel>().Where(SetVisibilityUserAction.CanSetVisibility).ToList();
            return base.OnSelected(new List<object>(validToys), selectionSource);
        }
    }

    /// <summary>
    /// Works like the visibility step but uses FreezeOrThawCommand's check and also requires the
    /// toy to be IComputable. Its OnSelected re-filters with the view-model check alone.
    /// </summary>
    public class SelectTargetsForPlaySetFrozenStateStep : SelectTargetsForPlayInputBucketStep<PlayFrozenStateWithInputBucket>
    {
        public SelectTargetsForPlaySetFrozenStateStep(IFacade facade, ToyHolder<PlayFrozenStateWithInputBucket> holder)
            : base(facade, holder, () => PromptingStrings.Select_Objects)
        {
        }

        protected override bool IsSelectable(Toy toy)
        {
            return FreezeOrThawCommand.CanSetVisibility(Facade.ViewModelManager.ViewModelForToy(toy))
                   && toy is IComputable
                   && !_holder.Toy.GetChildToysOfTypeAndDrillContainers<Toy>().Contains(toy); //don't want child objects of groups
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            var validToys = selectedObjects.OfType<IToyViewModel>().Where(FreezeOrThawCommand.CanSetVisibility).ToList();
            return base.OnSelected(new List<object>(validToys), selectionSource);
        }
    }

    /// <summary>
    /// Targets for a recompute bucket are IComputable toys that are not already direct children of
    /// the bucket's data. Confirming with nothing selected turns on the recompute-everything
    /// display on the holder's view model.
    /// </summary>
    public class SelectComputablesForPlayRecomputeStep : SelectTargetsForPlayInputBucketStep<PlayRecompute>
    {
        public SelectComputablesForPlayRecomputeStep(IFacade facade, ToyHolder<PlayRecompute> holder)
            : base(facade, holder, () => PromptingStrings.SelectObjectsToRecompute)
        {
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

        protected override bool IsSelectable(Toy toy)
        {
            if (toy is not IComputable) return false;
            return !_holder.Toy.GetData().GetDirectChildToys().Contains(toy);
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            var vm = (PlayRecomputeViewModel)Facade.ViewModelManager.ViewModelForToy(_holder.Toy);
            vm.RecomputeEverythingDisplay.DisplayValue = true;
            return null;
        }
    }

    /// <summary>
    /// Abstract base for export buckets. The holder's view model is cast to TViewModel when the
    /// prompt is confirmed empty, so a view model of another type would throw InvalidCastException
    /// there.
    /// </summary>
    public abstract class SelectTargetsForPlayExportStep<TPlayExport, TViewModel> : SelectTargetsForPlayInputBucketStep<TPlayExport>
        where TPlayExport : PlayToyInputBucket
        where TViewModel : PlayExportBaseViewModel<TPlayExport>
    {
        protected SelectTargetsForPlayExportStep(IFacade facade, ToyHolder<TPlayExport> holder)
            : base(facade, holder, () => PromptingStrings.Select_Objects)
        {
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            // Keeps only toy view models, with no further check, before handing off to the base
            // copy.
            var validToys = selectedObjects.OfType<IToyViewModel>().ToList();
            return base.OnSelected(new List<object>(validToys), selectionSource);
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            var toyVm = (TViewModel)Facade.ViewModelManager.ViewModelForToy(_holder.Toy);
            // Asks the view model for its command with the argument true and starts it. Unlike the
            // other handlers here, the returned task is not waited on.
            toyVm.GetSetPromptForExportEverythingCommand(true).Run();
            return null;
        }
    }

    public class SelectTargetsForPlayExportQDASStep : SelectTargetsForPlayExportStep<PlayExportQDAS, PlayExportQDASViewModel>
    {
        public SelectTargetsForPlayExportQDASStep(IFacade facade, ToyHolder<PlayExportQDAS> holder)
            : base(facade, holder)
        {
        }

        /// <summary>
        /// Rejects toys that have no view model; for the rest, the QDAS export command's child
        /// check decides.
        /// </summary>
        protected override bool IsSelectable(Toy toy)
        {
            var tvm = Facade.ViewModelManager.ViewModelForToy(toy);
            if (tvm is null)
                return false;

            return ExportQDASCommand.IsValidChild(tvm);
        }
    }

    public class SelectTargetsForPlayExportPointsStep : SelectTargetsForPlayExportStep<PlayExportPoints, PlayExportPointsViewModel>
    {
        public SelectTargetsForPlayExportPointsStep(IFacade facade, ToyHolder<PlayExportPoints> holder)
            : base(facade, holder)
        {
        }

        /// <summary>
        /// The check runs on the view model of the toy's first holder, not on the toy's own view
        /// model. A toy with no holder, or whose holder has no view model, is rejected.
        /// </summary>
        protected override bool IsSelectable(Toy toy)
        {
            var cubby = toy.GetFirstHolderOfMe();
            if (cubby is null)
                return false;

            var cubbyVm = Facade.ViewModelManager.ViewModelForCubby(cubby);
            if (cubbyVm is null)
                return false;

            return ExportPointsCommand.IsValidChild(cubbyVm);
        }
    }

    public class SelectTargetsForPlayExportCriteriaStep : SelectTargetsForPlayExportStep<PlayExportCriteria, PlayExportCriteriaViewModel>
    {
        public SelectTargetsForPlayExportCriteriaStep(IFacade facade, ToyHolder<PlayExportCriteria> holder)
            : base(facade, holder)
        {
        }

        /// <summary>
        /// Same shape as the QDAS step, with the CSV criteria export command's child check
        /// deciding.
        /// </summary>
        protected override bool IsSelectable(Toy toy)
        {
            var tvm = Facade.ViewModelManager.ViewModelForToy(toy);
            if (tvm is null)
                return false;

            return ExportCriteriaToCsvFileCommand.IsValidChild(tvm);
        }
    }
}
