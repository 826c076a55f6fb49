/*
 * Applies one settings profile to a set of settings objects as an undoable command. It then
 * refreshes the given refreshables and, unless told not to, marks the toys behind toy view models
 * dirty and asks the facade for a sweep. Do snapshots every target before applying, and Undo
 * applies those snapshots back and runs the same refresh path. Only Do checks CanExecuteException,
 * so a locked toy stops the command before any setting changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Settings
{
    public class ApplyProfileToSettingsObjectsCommand : CommandBase
    {
        private readonly List<ISettingsProfile> _settingsObjectsToChange = new List<ISettingsProfile>();
        private readonly List<IRefreshable> _toRefresh = new List<IRefreshable>();
        private readonly bool _refreshButNoSweep;
        private readonly ISettingsProfile _newProfile;
        /// <summary>
        /// Pairs each target with a copy of its state taken just before Do applied the new profile;
        /// Undo reads it, and Do clears it first so a repeated Do takes fresh snapshots.
        /// </summary>
        private readonly List<(ISettingsProfile OriginalSettings, ISettingsProfile CopyOfOriginalSettings)> _copyOriginalSettings = new List<(ISettingsProfile OriginalSettings, ISettingsProfile CopyOfOriginalSettings)>();

        public ApplyProfileToSettingsObjectsCommand(IFacade facade, IEnumerable<ISettingsProfile> orgObjects, ISettingsProfile newSettings, IEnumerable<IRefreshable> toRefresh, bool refreshButNoSweep = false) : base(facade)
        {
            _settingsObjectsToChange.AddRange(orgObjects);
            // Keeps MakeCopy's result rather than the caller's instance as the profile that Do
            // applies.
            _newProfile = newSettings.MakeCopy();
            _toRefresh.AddRange(toRefresh);
            _refreshButNoSweep = refreshButNoSweep;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            #region Validate

            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            #endregion

            _copyOriginalSettings.Clear();

            // Snapshots must be taken before the Apply loop below; taking them afterwards would
            // make Undo reapply the new profile.
            foreach (var settingsProfile in _settingsObjectsToChange)
            {
                _copyOriginalSettings.Add((settingsProfile, settingsProfile.MakeCopy()));
            }

            _settingsObjectsToChange.ForEach(s =>
            {
                s.Apply(_newProfile);
            });

            // In this mode each refreshable is refreshed, but no toy is marked dirty and no sweep
            // is requested.
            if (_refreshButNoSweep)
            {
                _toRefresh.ForEach(t => { t.ProcessorRefresh(); });
                return;
            }

            var dirtyThings = new List<Toy>();

            foreach (var refreshable in _toRefresh)
            {
                // Only toy view models add their toy to the dirty list; any other refreshable just
                // refreshes.
                if ((refreshable as IToyViewModel) is IToyViewModel toyVm)
                {
                    dirtyThings.Add(toyVm.GetToy());
                    toyVm.ProcessorRefresh();
                }
                else
                {
                    refreshable.ProcessorRefresh();
                }
            }

            // Marks the collected toys dirty in one call, then requests a sweep; with no toy view
            // models among the refreshables the list is empty.
            Building.ComputeEngine.MarkDirty(dirtyThings);
            Facade.RequestSweep();
        }

        public override void Undo()
        {
            foreach (var (orgSettings, copyOrig) in _copyOriginalSettings)
            {
                orgSettings.Apply(copyOrig);
            }

            if (_refreshButNoSweep)
            {
                _toRefresh.ForEach(t => { t.ProcessorRefresh(); });
                return;
            }

            var dirtyThings = new List<Toy>();

            foreach (var refreshable in _toRefresh)
            {
                if ((refreshable as IToyViewModel) is IToyViewModel toyVm)
                {
                    dirtyThings.Add(toyVm.GetToy());
                    toyVm.ProcessorRefresh();
                }
                else
                {
                    refreshable.ProcessorRefresh();
                }
            }

            Building.ComputeEngine.MarkDirty(dirtyThings);
            Facade.RequestSweep();
        }

        public override Exception CanExecuteException
        {
            get
            {
                // Non-toy refreshables count as unlocked through the ?? false, and one locked toy
                // among the refreshables is enough to block the command.
                if (_toRefresh.Any(t => ((t as IToyViewModel)?.GetToy().Locked ?? false)))
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }
                return null;
            }
        }

        public override string Description
        {
            get { return CommandStrings.ApplyProfileToSettings; }
            set { }
        }
    }
}
