/*
 * Undoable command that copies a set of frame wizard settings onto a construction's behavior
 * settings and then posts the change to that construction. The constructor takes a snapshot of the
 * construction's current settings. Do applies the new settings, and Undo copies the snapshot back.
 * Do refuses to run while the construction is locked.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Copies edited frame wizard settings onto a frame construction; undo copies back the
    /// settings it had before.
    /// </summary>
    public class SetFrameSettingsCommand : CommandBase
    {
        private readonly Construction _construction;
        private readonly FrameWizardBehaviorSettings _newSettings;
        /// <summary>
        /// A separate instance that the constructor fills from the construction's settings. Undo
        /// therefore returns to the state at construction time, not the state when Do ran.
        /// </summary>
        private readonly FrameWizardBehaviorSettings _previousSettings = new();

        public SetFrameSettingsCommand(IFacade facade, Construction construction, FrameWizardBehaviorSettings newSettings)
            : base(facade)
        {
            _construction = construction;
            _newSettings = newSettings;
            _previousSettings.SetFromOther(construction.Behavior.Settings);
        }

        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns it.
        /// </summary>
        public override string Description { get; set; }

        public override Exception CanExecuteException =>
            _construction.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        private void Apply(FrameWizardBehaviorSettings settings)
        {
            _construction.Behavior.Settings.SetFromOther(settings);
            PostChangesToToy(_construction);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            Apply(_newSettings);
        }

        /// <summary>
        /// Undo does not check the lock.
        /// </summary>
        public override void Undo() => Apply(_previousSettings);
    }
}
