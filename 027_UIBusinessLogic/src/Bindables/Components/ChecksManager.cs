/*
 * Keeps a bindable list of GDT check wrappers in step with whatever check list the supplied
 * callback returns. On construction and on each processor refresh it reconciles a thread-safe set:
 * wrappers whose check has gone are dropped, and each new check gets a wrapper built from its
 * first holder. It then copies the set into the observable collection on the dispatcher and
 * requests a refresh for each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Settings;

namespace UI.BusinessLogic.Bindables.Components
{
    public class ChecksManager : RefreshableVmBase
    {
        public List<GDTCheckToy> CheckToys => _checkToys();

        private readonly IFacade _facade;
        private readonly Func<List<GDTCheckToy>> _checkToys;

        public SafeObservableCollection<SelectableGDTWrapper> AvailableChecks { get; } = new SafeObservableCollection<SelectableGDTWrapper>();

        private GarsaliaThreadSafeHashSet<SelectableGDTWrapper> Checks { get; } = new GarsaliaThreadSafeHashSet<SelectableGDTWrapper>();

        public ChecksManager(IFacade facade, Func<List<GDTCheckToy>> checkToys) : base()
        {
            _facade = facade;
            _checkToys = checkToys;
            SetupAvailableChecks();
        }

        public bool HasChecks => Checks.Any();

        private void SetupAvailableChecks()
        {
            // The callback is read once per pass, so the removal loop and the add loop both work
            // against the same list.
            var checkToys = CheckToys;

            //Remove checks that no longer exist.
            foreach (var existing in Checks)
            {
                if (!checkToys.Contains(existing.CheckToy))
                {
                    Checks.Remove(existing);
                }
            }

            foreach (var check in checkToys)
            {
                // Matching is by check rather than by wrapper equality, so a check that is already
                // wrapped is skipped and repeated refreshes add no duplicates.
                if (Checks.All(c => c.CheckToy != check))
                {
                    // The wrapper is given the check's first holder cubby, and its CheckToy is
                    // read back from that cubby's data.
                    Checks.Add(new SelectableGDTWrapper(_facade, check.GetFirstHolderOfMe()));
                }
            }

            //Must dispatcher this all to the UI thread, so that it synchs correctly.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                AvailableChecks.Synchronize(Checks.ToList());
                // Each synchronised entry is asked to refresh so that its descriptors bind, and a
                // null facade skips this step.
                AvailableChecks.ForEach(a => _facade?.RequestRefresh(a));
            }));
        }

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            //Re-setup the available checks, in case any have been added or removed.
            SetupAvailableChecks();
            // HasChecks reads the set, which was updated synchronously above, so this notification
            // is already correct before the dispatched collection sync runs.
            RaisePropertyChanged(nameof(HasChecks));
        }
    }
}
