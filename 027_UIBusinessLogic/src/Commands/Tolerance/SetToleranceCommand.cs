/*
 * Applies one tolerance value to a set of providers. It snapshots each provider's previous
 * tolerance, optionally reorders deviations first, and adjusts colorizer percent-of-tolerance
 * behaviors on wrapped toys. It marks GD&T computations dirty, or sends toy updates, and requests
 * a single sweep if any toy needs one. Undo reverts the colorizer adjustments, then restores every
 * snapshot through the same dirty-marking path. Merged commands combine their providers under the
 * first command's value and reorder flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Tolerance
{
    public class SetToleranceCommand : CommandBase
    {
        private readonly IHighTolerance _newValue;
        private readonly bool _reorderIfNeeded;
        /// <summary>
        /// This becomes true once any provider has been set. An empty provider list leaves it
        /// false, so the command is not undoable.
        /// </summary>
        private bool _canUndo;
        private ReorderIfNeededCommand _reorderCommand;

        /// <summary>
        /// Only providers that expose a toy take part in the lock check. The others are never
        /// blocked.
        /// </summary>
        public override Exception CanExecuteException => AreToysLockedException(ToleranceProviders.OfType<IExposeToy>());

        private List<ISetToleranceProvider> ToleranceProviders { get; }

        private readonly Dictionary<ISetToleranceProvider, ISetHighTolerance> _previousValues = new Dictionary<ISetToleranceProvider, ISetHighTolerance>();
        private readonly List<AdjustAwayFromPercentOfTolerance> _adjustValueSettingsForToleranceHelpers = new List<AdjustAwayFromPercentOfTolerance>();

        public SetToleranceCommand(IFacade facade, List<ISetToleranceProvider> toleranceProviders, IHighTolerance newValue, bool reorderIfNeeded = true)
            : base(facade)
        {
            ToleranceProviders = toleranceProviders;
            _newValue = newValue;
            _reorderIfNeeded = reorderIfNeeded;
        }

        public SetToleranceCommand(IFacade facade, ISetToleranceProvider provider, IHighTolerance newValue)
            : this(facade, new List<ISetToleranceProvider> { provider }, newValue, true)
        {
        }

        /// <summary>
        /// Merges several commands by concatenating their providers, and takes the facade, new
        /// value and reorder flag from the first one. The list must not be empty.
        /// </summary>
        [CoalescingCostructor]
        public SetToleranceCommand(List<SetToleranceCommand> cmds)
            : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd.ToleranceProviders).ToList(), cmds[0]._newValue, cmds[0]._reorderIfNeeded)
        {
        }

        /// <summary>
        /// Returns null for zero or positive values and the localized error for negative ones. For
        /// example, 0 gives null and -0.5 gives the error. NaN also gives null, because NaN &lt; 0
        /// is false.
        /// </summary>
        public static string ValidChange(double value)
        {
            if (!(value < 0d))
            {
                return null;
            }
            return CommandStrings.Error_tolerance_must_be_non_negative_;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // Clearing first lets a repeated Do rebuild the snapshots without a duplicate-key
            // failure from Add.
            _previousValues.Clear();
            // Distinct removes repeated providers, so ToDictionary cannot throw on a duplicate key
            // and each provider is snapshotted and set once.
            Dictionary<ISetToleranceProvider, ISetHighTolerance> currentTolerances = ToleranceProviders.Distinct().ToDictionary(
                eth => eth,
                eth => eth.GetTolerance());

            // Reordering is considered only when the flag is on, the new value is a deviation, and
            // at least one current tolerance is a deviation. The factory may return null, so the
            // Do call is null-conditional.
            if (_reorderIfNeeded && _newValue is IToleranceDeviation newDeviation)
            {
                List<IToleranceDeviation> deviations = currentTolerances.Select(t => t.Value).OfType<IToleranceDeviation>().ToList();
                if (deviations.Any())
                {
                    _reorderCommand = ReorderIfNeededCommand.CreateReorderToleranceCommand(Facade, newDeviation, deviations);
                    _reorderCommand?.Do(cancelToken);
                }
            }

            bool needSweep = false;
            foreach (KeyValuePair<ISetToleranceProvider, ISetHighTolerance> entry in currentTolerances)
            {
                // A copy is stored rather than the live tolerance object, so Undo has the values
                // as they were before Set.
                ISetHighTolerance previousValue = entry.Value.MakeCopy();
                ISetToleranceProvider provider = entry.Key;
                Toy toy = GetToy(provider);
                _previousValues.Add(provider, previousValue);
                _canUndo = true;
                provider.Set(_newValue);

                if (toy != null)
                {
                    // The colorizer adjustment applies only to toys that get view models.
                    // WaitForToyToBeWrapped blocks until the view model exists.
                    if (ToyViewModelFactory.ShouldWrapToy(toy))
                    {
                        IToyViewModel toyViewModel = Facade.ViewModelManager.WaitForToyToBeWrapped(toy);
                        if (_newValue is IToleranceDeviation deviation)
                        {
                            List<DynamicColorizer> colorizers = toyViewModel.GetAllColorizerSettingsViewModels()
                                .Select(settingsVm => settingsVm.WorkingColorizer.DynamicColorizer)
                                .ToList();
                            // If any colorizer's percent-of-tolerance behavior needs adjusting for
                            // the new deviation, it is switched to user-specified values. The
                            // helper is kept so Undo can revert it.
                            if (colorizers.Any() && AdjustAwayFromPercentOfTolerance.NeedToAdjustBehaviors(colorizers, deviation, out AdjustAwayFromPercentOfTolerance adjustHelper))
                            {
                                adjustHelper.AdjustAnyPercentOfToleranceToUserSpecified();
                                _adjustValueSettingsForToleranceHelpers.Add(adjustHelper);
                            }
                        }
                    }

                    // The flag builds up over all providers, so at most one sweep is requested
                    // after the loop.
                    if (NeedToSweepAsResultOfToleranceChange(toy))
                    {
                        needSweep = true;
                    }
                }
            }

            if (needSweep)
            {
                RequestDirtSweep();
            }
        }

        protected override bool Undoable => _canUndo;

        /// <summary>
        /// A basic-tolerance GD&amp;T check is marked dirty itself. A GD&amp;T bucket marks its
        /// descendant checks dirty, if it has any. Both cases return true so the caller requests a
        /// sweep. Any other toy only gets an update notification and returns false.
        /// </summary>
        private bool NeedToSweepAsResultOfToleranceChange(Toy toy)
        {
            if (toy is GDTCheckBasicTolToy basicTolToy)
            {
                Building.ComputeEngine.MarkDirty(basicTolToy, false);
                return true;
            }

            if (toy is IGDTBucket gdtBucket)
            {
                HashSet<GDTCheckToy> checks = gdtBucket.GetGDTBucket()?.GetDescendentToysOfType<GDTCheckToy>();
                if (checks.HasElements())
                {
                    Building.ComputeEngine.MarkDirty(checks, false);
                }
                return true;
            }

            Building.OnToyUpdate(toy);
            return false;
        }

        /// <summary>
        /// Colorizer adjustments are reverted before the tolerances are restored, in the order the
        /// helpers were recorded.
        /// </summary>
        public override void Undo()
        {
            foreach (AdjustAwayFromPercentOfTolerance helper in _adjustValueSettingsForToleranceHelpers)
            {
                helper.RevertAdjustment();
            }

            bool needSweep = false;
            foreach (KeyValuePair<ISetToleranceProvider, ISetHighTolerance> entry in _previousValues)
            {
                ISetToleranceProvider provider = entry.Key;
                ISetHighTolerance previousValue = entry.Value;
                provider.Set(previousValue);
                Toy toy = GetToy(provider);
                // Providers without a toy are restored but trigger no dirty-marking or sweep.
                if (toy != null && NeedToSweepAsResultOfToleranceChange(toy))
                {
                    needSweep = true;
                }
            }

            if (needSweep)
            {
                RequestDirtSweep();
            }
        }

        [CanBeNull]
        private static Toy GetToy(ISetToleranceProvider toleranceProvider)
        {
            return (toleranceProvider as IExposeToy)?.GetToy();
        }

        /// <summary>
        /// Static so the description can be read without building a command.
        /// </summary>
        public static string GetDescription()
        {
            return CommandStrings.SetTolerance;
        }

        public override string Description
        {
            get => GetDescription();
            set { }
        }
    }
}
