/*
 * Switches how tolerances are defined for a set of adapters, but only for those not already in the
 * requested mode. Each affected adapter's original mode is recorded when Do runs. Undo restores
 * those originals and Redo reapplies the new mode. Both send update notifications for the affected
 * toys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Tolerance
{
    public class SetToleranceDefinedByCommand : CommandBase
    {
        private readonly List<IToyWithToleranceSettingsAdapter> _toysWithToleranceSettings;
        private readonly ToleranceDefinedBy _newMode;
        /// <summary>
        /// Do builds this list. Undo and Redo reuse it without filtering the adapters again.
        /// </summary>
        private List<ToleranceThatNeedsUpdate> _tolerancesThatNeedsUpdate;

        public override Exception CanExecuteException => AreToysLockedException(_toysWithToleranceSettings);

        public SetToleranceDefinedByCommand(IFacade facade, List<IToyWithToleranceSettingsAdapter> toysWithToleranceSettings, ToleranceDefinedBy newMode)
            : base(facade)
        {
            _toysWithToleranceSettings = toysWithToleranceSettings;
            _newMode = newMode;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // For example, if there are three adapters and two already use the new mode, the list
            // holds one entry.
            _tolerancesThatNeedsUpdate = GetTolerancesThatNeedUpdate(_toysWithToleranceSettings, _newMode);
            // When no adapter needs a change, LastResult is set false and nothing is modified or
            // notified.
            if (!_tolerancesThatNeedsUpdate.Any())
            {
                LastResult = false;
                return;
            }

            SetNewMode();
            CosmeticUpdateToys();
        }

        public override void Undo()
        {
            SetPreviousValues();
            CosmeticUpdateToys();
        }

        public override void Redo()
        {
            SetNewMode();
            CosmeticUpdateToys();
        }

        private void SetNewMode()
        {
            foreach (ToleranceThatNeedsUpdate tolerance in _tolerancesThatNeedsUpdate)
            {
                tolerance.SetToleranceDefinedBy(_newMode);
            }
        }

        private void SetPreviousValues()
        {
            foreach (ToleranceThatNeedsUpdate tolerance in _tolerancesThatNeedsUpdate)
            {
                tolerance.UndoChangesToToleranceDefinedBy();
            }
        }

        /// <summary>
        /// Only toys from the changed entries are notified, and adapters whose GetToy returns null
        /// are skipped.
        /// </summary>
        private void CosmeticUpdateToys()
        {
            _tolerancesThatNeedsUpdate
                .Select(t => t.ToyWithToleranceSettings.GetToy())
                .Where(t => t != null)
                .ForEach(Building.OnToyUpdate);
        }

        /// <summary>
        /// Comparing against the new mode leaves out adapters that would not change. Undo therefore
        /// never touches them.
        /// </summary>
        private static List<ToleranceThatNeedsUpdate> GetTolerancesThatNeedUpdate(List<IToyWithToleranceSettingsAdapter> toysWithToleranceSettings, ToleranceDefinedBy newMode)
        {
            return toysWithToleranceSettings
                .Where(provider => provider.GetTolerance().ToleranceDefinedBy != newMode)
                .Select(provider => new ToleranceThatNeedsUpdate(provider))
                .ToList();
        }

        public override string Description
        {
            get => Strings.Set_Tolerance_Mode;
            set { }
        }

        /// <summary>
        /// Pairs an adapter with the mode it had when the entry was created. Undo restores each
        /// adapter to its own original mode, even when the originals differed.
        /// </summary>
        private class ToleranceThatNeedsUpdate
        {
            private readonly ToleranceDefinedBy _initialToleranceDefinedBy;

            public IToyWithToleranceSettingsAdapter ToyWithToleranceSettings { get; }

            public ToleranceThatNeedsUpdate(IToyWithToleranceSettingsAdapter toyWithToleranceSettings)
            {
                ToyWithToleranceSettings = toyWithToleranceSettings;
                // The original mode is read here, before SetNewMode runs, which is why Do builds
                // the list first.
                _initialToleranceDefinedBy = ToyWithToleranceSettings.GetTolerance().ToleranceDefinedBy;
            }

            public void SetToleranceDefinedBy(ToleranceDefinedBy toleranceDefinedBy)
            {
                ToyWithToleranceSettings.GetTolerance().ToleranceDefinedBy = toleranceDefinedBy;
            }

            public void UndoChangesToToleranceDefinedBy()
            {
                SetToleranceDefinedBy(_initialToleranceDefinedBy);
            }
        }
    }
}
