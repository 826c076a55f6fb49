using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    ///     Deletes the measured data of the selected toys and their measurement target leaves. After doing so, set the
    ///     measurement target of the instrument to the first available suggestion.
    /// </summary>
    public class RemeasureCommand : CommandBase
    {
        /// <summary>
        ///     Delete command after something is done
        /// </summary>
        private DeleteCommand _deleteCommand;

        private SetMeasurementTargetCommand _setMeasurementTargetCommand;

        public override string Description { get; set; } = CommandStrings.Remeasure;

        public override System.Exception CanExecuteException
        {
            get { return null; }
        }

        public List<Toy> SelectedToys { get; }
        public bool ClearOnly { get; }
        public bool SyncMeasurementTargetWithPlayToy { get; set; }

        public bool CurrentContextOnly { get; set; }

        public List<Toy> ToystoRemoveFromClearList { get; set; }

        public RemeasureCommand(IFacade facade, List<Toy> selectedToys, bool clearOnly = false,
            bool syncWithPlayToy = true, bool currentContextOnly = true, List<Toy> toysToRemoveFromDeleteList = null) :
            base(facade)
        {
            SelectedToys = selectedToys;
            ClearOnly = clearOnly;
            SyncMeasurementTargetWithPlayToy = syncWithPlayToy;
            CurrentContextOnly = currentContextOnly;
            ToystoRemoveFromClearList = toysToRemoveFromDeleteList;
        }

        /// <summary>
        ///     Remeasures all: the measured data of every measurement target is removed, in the current document only
        ///     unless <paramref name="newDocument"/> (then in every sample context), after the user agrees when
        ///     <paramref name="confirm"/>; with <paramref name="rt"/> the instrument is then retargeted.
        /// </summary>
        public RemeasureCommand(IFacade facade, bool newDocument, bool rt, bool confirm) :
            this(facade, null, clearOnly: !rt, currentContextOnly: !newDocument)
        {
            Confirm = confirm;
        }

        /// <summary>
        ///     Asks the user before anything measured is removed.
        /// </summary>
        public bool Confirm { get; }

        /// <summary>
        /// Maps each leaf's position in the measurement-features cubby list to the leaf, so the
        /// lowest position sorts first. Leaves whose cubby is not in that list, or whose play toy
        /// view model is missing or marked Skip, are dropped.
        /// </summary>
        private SortedList<int, IMeasurementTarget> GetTargets()
        {
            var cubbies = Facade.GetMeasurementFeaturesCubbies();
            // Get all leaves
            var leaves = SelectedToys.SelectMany(t => t.GetChildToysOfTypeAndDrillContainers<IMeasurementTarget>())
                .ToHashSet();
            leaves.UnionWith(SelectedToys.OfType<IMeasurementTarget>());
            // Add all their leaves
            if (SelectedToys.Any(t => t is Alignment))
            {
                var leavesOnLeaves = SelectedToys.Where(t => t is Alignment)
                    .SelectMany(t => t.GetChildToysOfTypeAndDrillContainers<IMeasurementTarget>()).ToHashSet();
                leaves.UnionWith(leavesOnLeaves);
            }

            // ToDictionary throws if two leaves resolve to the same cubby index, since both would
            // map to one key.
            var targets = leaves.Select(t => new { t, feature = Facade.GetMeasurementOrderCubbyForMeasurementTarget(t) })
                .Select(a => new { a, index = cubbies.IndexOf(a.feature) })
                .Where(a => a.index > -1)
                .Select(a => new { a, playToyVm = (IPlayToyViewModel)Facade.ViewModelManager.ViewModelForToy(a.a.feature.Data) })
                // Must be playtoy and in SPC Analysis context we set it to skip and exclude it.
                .Where(a => a.playToyVm?.Skip == false)
                .Select(a => new { Index = a.a.index, Target = a.a.a.t })
                .ToDictionary(o => o.Index, o => o.Target);
            return new SortedList<int, IMeasurementTarget>(targets);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            List<Toy> res = Facade.Building.PrepareListOfMeasuredDataToRemove(SelectedToys,
                OverwriteSettingsProfile<ApplicationSettings>.Instance.DeleteFilterGeometriesOnRemeasure,
                CurrentContextOnly);

            // Add what will be cleared
            if (res.Any())
            {
                // Any answer but Yes (No is the default) leaves everything as it was.
                if (Confirm && GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox
                    {
                        Title = CommandStrings.ConfirmAction,
                        Header = CommandStrings.Remeasure,
                        Message = CommandStrings.RemoveMeasurements,
                        IconResource = "ExclamationIconForDialog",
                        RightButton = DialogButton.No,
                        LeftButton = DialogButton.Yes,
                        DefaultButton = DialogButton.No,
                    }) is not DialogButton.Yes)
                {
                    CanUndo = false;
                    return;
                }

                // Toys listed for exclusion are kept even though the building marked them for
                // clearing.
                if (ToystoRemoveFromClearList.HasElements())
                {
                    res.RemoveAll(t => ToystoRemoveFromClearList.Contains(t));
                }

                // Deletion works on the holder of each measured toy, not the toy itself, so its
                // container goes too.
                var cubbysToDelete = res.Select(t => t.GetFirstHolderOfMe());
                _deleteCommand = new DeleteCommand(Facade, cubbysToDelete);
                DoNestedCommand(_deleteCommand, cancelToken);
            }


            // With ClearOnly the instrument's target is left as it was and playback keeps running.
            if (!ClearOnly)
            {
                Facade.PlayToysManager.StopPlayback();

                if (Facade.InstManager.PrimaryHudModel is { } pvm)
                {
                    // A null selection still retargets the primary instrument, but to no target.
                    if (SelectedToys == null)
                    {
                        _setMeasurementTargetCommand = new SetMeasurementTargetCommand(Facade, pvm.Toy, null,
                            SyncMeasurementTargetWithPlayToy, false);
                    }
                    else
                    {
                        var targets = GetTargets();
                        // Prefers the earliest target in measurement order; falls back to the
                        // first selected toy that is itself a target, which may be null.
                        var target = targets.Any()
                            ? targets.First().Value
                            : SelectedToys.OfType<IMeasurementTarget>().FirstOrDefault();
                        _setMeasurementTargetCommand = new SetMeasurementTargetCommand(Facade, pvm.Toy, target,
                            SyncMeasurementTargetWithPlayToy, false);
                    }

                    DoNestedCommand(_setMeasurementTargetCommand, cancelToken);
                }
            }

            RequestDirtSweep();
        }

        /// <summary>
        /// Undo runs in reverse of Do: the target is restored before the deleted data comes back.
        /// </summary>
        public override void Undo()
        {
            _setMeasurementTargetCommand?.Undo();
            _deleteCommand?.Undo();
        }
    }
}
