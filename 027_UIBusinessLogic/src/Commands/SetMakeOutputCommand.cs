/*
 * Undoable command that turns one output role on or off for several toys that have colorized
 * output settings. The constructor records each toy's current choice for that role. Do applies the
 * new flag to every toy, and Undo reapplies each recorded flag. Both go through Apply, which
 * changes the setting, notifies the toy, and posts changes for real Toy instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Turns the making of one kind of output on or off for several toys. Undo restores each
    /// toy's own earlier choice.
    /// </summary>
    public class SetMakeOutputCommand : CommandBase
    {
        private readonly bool _makeOutput;
        private readonly PrescribedChild _role;
        private readonly Dictionary<IHaveColorizedOutputSettings, bool> _previous;

        public SetMakeOutputCommand(IFacade facade, IEnumerable<IHaveColorizedOutputSettings> toys, bool makeOutput, PrescribedChild role)
            : base(facade)
        {
            _makeOutput = makeOutput;
            _role = role;
            // Distinct keeps ToDictionary from throwing when the same toy is passed twice. The
            // same role is used both when the values are read here and when they are written in
            // Apply.
            _previous = toys.Distinct().ToDictionary(t => t, t => t.OutputSettings.GetMakeOutput(role));
        }

        public override string Description { get; set; } = CommandStrings.ModifySettingsProfileValue;

        /// <summary>
        /// Only entries that are Toy instances are checked for a lock. Other implementers of the
        /// interface never block the command.
        /// </summary>
        public override Exception CanExecuteException =>
            _previous.Keys.OfType<Toy>().Any(t => t.Locked) ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            foreach (var toy in _previous.Keys)
                Apply(toy, _makeOutput);
        }

        public override void Undo()
        {
            foreach (var p in _previous)
                Apply(p.Key, p.Value);
        }

        private void Apply(IHaveColorizedOutputSettings toy, bool makeOutput)
        {
            toy.OutputSettings.SetMakeOutput(makeOutput, _role);
            // The toy is told which role changed. PostChangesToToy needs a Toy, so entries that
            // only implement the interface skip that step.
            toy.OnOutputSettingsChanged(Building, _role);
            if (toy is Toy t)
                PostChangesToToy(t);
        }
    }
}
