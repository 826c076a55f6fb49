/*
 * Sets one tolerance class string on several toys' general tolerance settings. The outer command
 * runs one nested internal command per adapter. Each internal command saves the old class, writes
 * the new one and sends a toy update notification. Undo and Redo go through a helper over the
 * nested commands, and that helper is created on the first Undo.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Tolerance
{
    public class SetToleranceClassCommand : CommandBase
    {
        private readonly string _newToleranceClass;
        /// <summary>
        /// The adapters are processed in list order, and each one gets its own nested command.
        /// </summary>
        private readonly List<IToyWithToleranceSettingsAdapter> _toysWithTolerances;
        /// <summary>
        /// This stays null until the first Undo, so Redo depends on an Undo having run first.
        /// </summary>
        private NestedCommandsUndoRedoHelper _nestedCommandsHelper;

        public override Exception CanExecuteException => null;

        public SetToleranceClassCommand(IFacade facade, string newToleranceClass, List<IToyWithToleranceSettingsAdapter> toysWithTolerances)
            : base(facade)
        {
            _newToleranceClass = newToleranceClass;
            _toysWithTolerances = toysWithTolerances;
        }

        public override string Description
        {
            get => Strings.Set_Tolerance_Class;
            set { }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            foreach (IToyWithToleranceSettingsAdapter toyWithTolerance in _toysWithTolerances)
            {
                var command = new SetToleranceClassCommandInternal(Facade, _newToleranceClass, toyWithTolerance);
                DoNestedCommand(command, cancelToken);
            }
        }

        /// <summary>
        /// The helper is built lazily from the nested commands recorded during Do, with
        /// RequestDirtSweep as its callback. Later Undo calls reuse it.
        /// </summary>
        public override void Undo()
        {
            if (_nestedCommandsHelper == null)
            {
                _nestedCommandsHelper = new NestedCommandsUndoRedoHelper(_nestedCommands, RequestDirtSweep);
            }
            _nestedCommandsHelper.Undo();
        }

        public override void Redo()
        {
            _nestedCommandsHelper.Redo();
        }
    }

    /// <summary>
    /// Changes the tolerance class of a single adapter's tolerance and remembers the previous class
    /// string for Undo.
    /// </summary>
    internal class SetToleranceClassCommandInternal : CommandBase
    {
        private readonly string _newToleranceClass;
        private readonly IToyWithToleranceSettingsAdapter _toyWithTolerance;
        /// <summary>
        /// This holds the class string as it was just before Do wrote the new value.
        /// </summary>
        private string _previousSettings;

        public SetToleranceClassCommandInternal(IFacade facade, string newToleranceClass, IToyWithToleranceSettingsAdapter toyWithTolerance)
            : base(facade)
        {
            _newToleranceClass = newToleranceClass;
            _toyWithTolerance = toyWithTolerance;
        }

        /// <summary>
        /// Each access fetches the settings again through GetTolerance, so the current tolerance
        /// object is always the one read and written.
        /// </summary>
        private IGeneralToleranceSettings GeneralToleranceSettings => _toyWithTolerance.GetTolerance().GeneralToleranceSettings;

        public override string Description
        {
            get => Strings.Set_Tolerance_Class;
            set { }
        }

        public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            // The old class must be captured before the assignment. Otherwise Undo would restore
            // the new value.
            _previousSettings = GeneralToleranceSettings.ToleranceClass;
            GeneralToleranceSettings.ToleranceClass = _newToleranceClass;
            OnCosmeticUpdate();
        }

        public override void Undo()
        {
            GeneralToleranceSettings.ToleranceClass = _previousSettings;
            OnCosmeticUpdate();
        }

        public override void Redo()
        {
            // Redo writes the stored new class without saving the previous one again. The value
            // from Do stays the one used for Undo.
            GeneralToleranceSettings.ToleranceClass = _newToleranceClass;
            OnCosmeticUpdate();
        }

        /// <summary>
        /// Adapters that expose no toy (GetToy returns null) still get the class change, but no
        /// update notification is sent.
        /// </summary>
        private void OnCosmeticUpdate()
        {
            Toy toy = _toyWithTolerance.GetToy();
            if (toy != null)
            {
                Building.OnToyUpdate(toy);
            }
        }
    }
}
