/*
 * Records a stripe filter configuration change for a set of scan passes, so that it can be
 * applied, undone and redone by swapping values. PreviousSettings holds one slot per pass. Do
 * fills each slot with the new configuration and drops passes that already have it. FlipSettings
 * then swaps each slot with its pass value, so afterwards the slots hold the old configurations.
 * Undo and Redo call the same swap, each call reversing the last one, and every swap marks the
 * passes dirty and requests a dirt sweep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.CloudOperations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Clouds
{
    public class ChangeStripeFilterSettingCommand : CommandBase
    {
        public Dictionary<ScanPassToy, ICloudOperations.StripeFilterConfiguration> PreviousSettings { get; }
        public ICloudOperations.StripeFilterConfiguration NewConfiguration { get; }

        /// <summary>
        /// Merges pending commands into one. The facade and the new configuration come from the
        /// first command, and the passes are the distinct union of all their keys, so the list must
        /// not be empty.
        /// </summary>
        [CoalescingCostructor]
        public ChangeStripeFilterSettingCommand(List<ChangeStripeFilterSettingCommand> cmds)
            : this(cmds[0].Facade, cmds.SelectMany(cmd => cmd.PreviousSettings.Keys).Distinct().ToList(),
                cmds[0].NewConfiguration)
        { }

        public override string Description { get; set; } = CommandStrings.ChangeStripeFilterSetting;

        public ChangeStripeFilterSettingCommand(IFacade facade,
            List<ScanPassToy> passes,
            ICloudOperations.StripeFilterConfiguration newConfig) : base(facade)
        {
            // Slots start as null, and Do replaces them before any swap reads them.
            PreviousSettings = passes.ToDictionary(pass => pass, _ => (ICloudOperations.StripeFilterConfiguration)null);
            NewConfiguration = newConfig;
        }

        public override Exception CanExecuteException => AreToysLockedException(PreviousSettings.Keys);

        public override void Do(CancellationToken cancelToken = default)
        {
            var exception = CanExecuteException;
            if (exception is not null)
                throw exception;

            // if the new configuration is the one a cloud already has, there is no point in continuing
            foreach (var toy in PreviousSettings.Keys.ToList())
            {
                // Passes already at the new configuration are removed, so the swap never touches
                // them and undo leaves them as they are.
                if (toy.StripeFilterConfiguration.Equals(NewConfiguration))
                {
                    PreviousSettings.Remove(toy); // we need no history of this cloud
                     continue;
                }
                PreviousSettings[toy] = NewConfiguration;
            }
            // When every pass already had the configuration, nothing is changed and the command
            // cannot be undone.
            if (!PreviousSettings.Any())
            {
                CanUndo = false;
                return;
            }

            FlipSettings();
        }
        public override void Undo()
        {
            FlipSettings();
        }
        public override void Redo()
        {
            FlipSettings();
        }

        /// <summary>
        /// Swaps each pass value with its slot. For example, a pass at A with slot B ends as B, and
        /// the slot becomes A.
        /// </summary>
        private void FlipSettings()
        {
            var toys = PreviousSettings.Keys.ToList();
            foreach (var toy in toys)
            {
                var previous = PreviousSettings[toy];
                var current = toy.StripeFilterConfiguration;
                toy.StripeFilterConfiguration = previous;
                PreviousSettings[toy] = current;
            }
            Building.ComputeEngine.MarkDirty(toys.Cast<GARSALIA.Data.Framework.Thing>());
            RequestDirtSweep();
        }
    }
}
