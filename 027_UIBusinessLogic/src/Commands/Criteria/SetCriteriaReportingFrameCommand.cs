/*
 * Sets the reporting frame of a group of toleranced criteria providers to one frame, and keeps
 * each provider's previous frame so that undo can restore it. Create merges several pending
 * commands into one, as long as they all target the same frame.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

#endregion

namespace UI.BusinessLogic.Commands.Criteria
{
    public class SetCriteriaReportingFrameCommand : CommandBase
    {
        private readonly List<ITolerancedCriteriaSetProvider> _providers;
        private readonly FrameToy _newFrame;
        public override Exception CanExecuteException
        {
            get
            {
                // Any provider whose toy view model is locked by the user blocks execution. A
                // provider with no view model counts as unlocked.
                if (!_providers.Any(c =>
                    {
                        var vm = Facade.ViewModelManager.ViewModelForToy(c.Toy.GetToy());
                        return vm?.LockedByUser == true;
                    }))
                {
                    return null;
                }
                else
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }
            }
        }

        public SetCriteriaReportingFrameCommand(IFacade facade, List<ITolerancedCriteriaSetProvider> providers, FrameToy newFrame) : base(facade)
        {
            _providers = providers;
            _newFrame = newFrame;
        }

        /// <summary>
        /// Do fills this and Undo reads it. It is cleared on each Do, so a repeated run records
        /// fresh values.
        /// </summary>
        private readonly Dictionary<ITolerancedCriteriaSetProvider, FrameToy> _oldFrames = new();

        public static SetCriteriaReportingFrameCommand Create(List<SetCriteriaReportingFrameCommand> commands)
        {
            // An empty command list makes First throw, so Create needs at least one command.
            var first = commands.First();
            var facade = first.Facade;
            var providers = commands.SelectMany(cmd => cmd._providers).Distinct().ToList();
            var newFrame = commands.First()._newFrame;
            // Frames are compared with !=, and a mismatch throws ArgumentException because the
            // merged command can carry only one frame.
            if (commands.Any(c => c._newFrame != newFrame))
            {
                throw new ArgumentException("All commands must have the same frame.");
            }

            return new SetCriteriaReportingFrameCommand(facade, providers, newFrame);
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            _oldFrames.Clear();

            foreach (var toy in _providers)
            {
                // Each provider may appear only once, since Dictionary.Add throws on a repeated
                // key. Create passes only distinct providers.
                _oldFrames.Add(toy, toy.Toy.ReportingFrame);
                toy.Toy.SetReportingFrameOfReference(_newFrame);
            }
        }

        public override void Undo()
        {
            foreach (var kvp in _oldFrames)
            {
                kvp.Key.Toy.SetReportingFrameOfReference(kvp.Value);
            }
        }

        public override string Description
        {
            get { return "Set Reporting Frame for Criteria"; }
            set { }
        }
    }
}
