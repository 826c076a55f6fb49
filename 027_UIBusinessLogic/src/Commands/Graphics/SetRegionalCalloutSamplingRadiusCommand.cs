/*
 * Sets the sampling region radius of regional callouts, records each callout's previous radius,
 * and marks and refreshes their view models before one scene update. Do filters out callouts that
 * are already at the new radius within tolerance and turns off undo when none remain. Undo and
 * Redo reapply the recorded old or new radii without checking again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Graphics
{
    public class SetRegionalCalloutSamplingRadiusCommand : CommandBase
    {
        /// <summary>
        /// Key: callout, Value: Initial Radius. If the callout has already been updated to the specified value
        /// then the key/value pair will be removed at the time of do.
        /// </summary>
        public Dictionary<CalloutRegionalValueToy, double> CalloutsAndOriginalRadii { get; }

        public double NewRadius { get; }

        public override System.Exception CanExecuteException
        {
            get
            {
                // This is checked on each read, and any locked callout blocks the whole command,
                // including callouts already at the new radius.
                if (CalloutsAndOriginalRadii.Keys.Any(t => t.Locked))
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }
                return null;
            }
        }

        public SetRegionalCalloutSamplingRadiusCommand(IFacade facade, IEnumerable<CalloutRegionalValueToy> regionalCallouts, double newRadius) : base(facade)
        {
            // NaN marks a radius that is not yet recorded, and Do replaces it with the callout's
            // current radius or removes the entry.
            CalloutsAndOriginalRadii = regionalCallouts.ToDictionary(callout => callout, callout => double.NaN);
            NewRadius = newRadius;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null) throw CanExecuteException;
            
            foreach (var callout in CalloutsAndOriginalRadii.Keys.ToList()) // ToList to iterate as we modify the dictionary
            {
                var oldVal = callout.RegionRadius;
                // For example, callouts at 2.0 and 3.0 with NewRadius 3.0 leave only the 2.0
                // entry, so Undo restores 2.0 and the other callout is not touched.
                if (oldVal.IsEqualWithinTolerance(NewRadius))
                {
                    CalloutsAndOriginalRadii.Remove(callout);
                }
                else
                {
                    CalloutsAndOriginalRadii[callout] = oldVal;
                }
            }

            if (!CalloutsAndOriginalRadii.Any())
            {
                // Nothing would change, so undo is turned off and no view model or scene refresh
                // is requested.
                CanUndo = false;
                return;
            }
            UpdateAllValues(true);
        }

        public override void Undo()
        {
            UpdateAllValues(false);
        }

        public override void Redo()
        {
            UpdateAllValues(true);
        }

        private void UpdateAllValues(bool toNewValue)
        {
            foreach (var callOutAndOriginalRadius in CalloutsAndOriginalRadii)
            {
                var callout = callOutAndOriginalRadius.Key;
                // Do, Redo and Undo all use this loop, and only the source of the radius differs.
                callout.RegionRadius = toNewValue ? NewRadius : callOutAndOriginalRadius.Value;
                var viewModel = (CalloutRegionalValueToyViewModel) Facade.ViewModelManager.ViewModelForToy(callout);
                viewModel.Dirty = true;
                Facade.RequestRefresh(viewModel);
            }
            Facade.GraphicsPaneMgr.RequestSceneUpdate();
        }

        public override string Description
        {
            get { return CommandStrings.Set_Region_Radius; }
            set {}
        }
    }
}
