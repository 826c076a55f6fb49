/*
 * Sets the zeroing offset of one component of a watch window, working through the window's view
 * model rather than the toy. Do reads the current offset with GetComponentOffsetValue, writes the
 * new one with SetComponentOffsetValue and signals the building. Undo writes the saved offset
 * back, and Redo writes the new one again. Both helpers map each component to its matching
 * view-model property, and an unknown component records a failure instead of throwing.
 */
using System;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using CommandStrings = UI.Localization.CommandStrings;

namespace UI.BusinessLogic.Commands
{
    public class SetWatchWindowZeroOffsetCommand : CommandBase
    {
        private readonly WatchWindowToy _toyToUpdate;
        /// <summary>
        /// Nullable, so null is a value this command can set and restore.
        /// </summary>
        private readonly double? _newOffset;
        private readonly WatchWindowComponent _component;

        /// <summary>
        /// Filled only by Do and written back by Undo.
        /// </summary>
        private double? _oldOffset;

        public override Exception CanExecuteException
        {
            get
            {
                if (!_toyToUpdate.Locked)
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }


        /// <summary>
        /// Stores the inputs up front; nothing touches the view model until Do.
        /// </summary>
        public SetWatchWindowZeroOffsetCommand(IFacade facade, WatchWindowToy wwToUpdate, double? newOffset, WatchWindowComponent component) 
            : base(facade)
        {
            _toyToUpdate = wwToUpdate;
            _newOffset = newOffset;
            _component = component;            
        }
        
        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Blocks until the toy is wrapped. The offsets live on the view model, so the cast
            // must succeed.
            var wwVm = (WatchWindowToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_toyToUpdate);
            // Captured before the write; for an unknown component this reads 0 and records the
            // failure.
            _oldOffset = GetComponentOffsetValue(wwVm, _component);
            SetComponentOffsetValue(wwVm, _component, _newOffset);
            // Lets the building react to the changed offset; no dirt sweep is requested here.
            Building.OnToyUpdate(_toyToUpdate);
        }

        public override void Undo()
        {
            var wwVm = (WatchWindowToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_toyToUpdate);
            // Writes back whatever Do saved, including null.
            SetComponentOffsetValue(wwVm, _component, _oldOffset);
            Building.OnToyUpdate(_toyToUpdate);
        }

        public override void Redo()
        {
            // Redo writes _newOffset directly rather than repeating Do, so it neither re-reads the
            // old offset nor checks the lock.
            var wwVm = (WatchWindowToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(_toyToUpdate);
            SetComponentOffsetValue(wwVm, _component, _newOffset);
            Building.OnToyUpdate(_toyToUpdate);
        }

        /// <summary>
        /// Gets a friendly description of the current command.  This is shown in the executed commands log
        /// and as the title of the undo/redo buttons.
        /// </summary>
        public override string Description
        {
            get
            {
                // X, Y and Z appear as plain letters, other components use localized text, and an
                // unknown component gives an empty string. The result fills the zero-component
                // format string.
                string componentDescription;
                switch (_component)
                {
                    case WatchWindowComponent.X:
                        componentDescription = "X";
                        break;
                    case WatchWindowComponent.Y:
                        componentDescription = "Y";
                        break;
                    case WatchWindowComponent.Z:
                        componentDescription = "Z";
                        break;
                    case WatchWindowComponent.Mag:
                        componentDescription = Strings.Mag;
                        break;
                    case WatchWindowComponent.R:
                        componentDescription = Strings.r;
                        break;
                    case WatchWindowComponent.Theta:
                        componentDescription = Strings.theta;
                        break;
                    default:
                        componentDescription = string.Empty;
                        break;
                }

                return string.Format(CommandStrings.Zero__0__Component, componentDescription);
            }
            set { }
        }

        private double? GetComponentOffsetValue(WatchWindowToyViewModel wwVm, WatchWindowComponent component)
        {
            switch (component)
            {
                case WatchWindowComponent.X:
                    return wwVm.OffsetX;
                case WatchWindowComponent.Y:
                    return wwVm.OffsetY;
                case WatchWindowComponent.Z:
                    return wwVm.OffsetZ;
                case WatchWindowComponent.Mag:
                    return wwVm.OffsetMag;
                case WatchWindowComponent.R:
                    return wwVm.OffsetR;
                case WatchWindowComponent.Theta:
                    return wwVm.OffsetTheta;
                default:
                    // Marks the command failed instead of throwing, and the 0 returned becomes the
                    // saved old offset.
                    LastResult = false;
                    LastException = new InvalidOperationException("Attempted to set a zeroing offset with an invalid component!");
                    return 0;
            }
        }

        private void SetComponentOffsetValue(WatchWindowToyViewModel wwVm, WatchWindowComponent component, double? newValue)
        {
            switch (component)
            {
                case WatchWindowComponent.X:
                    wwVm.OffsetX = newValue;
                    break;
                case WatchWindowComponent.Y:
                    wwVm.OffsetY = newValue;
                    break;
                case WatchWindowComponent.Z:
                    wwVm.OffsetZ = newValue;
                    break;
                case WatchWindowComponent.Mag:
                    wwVm.OffsetMag = newValue;
                    break;
                case WatchWindowComponent.R:
                    wwVm.OffsetR = newValue;
                    break;
                case WatchWindowComponent.Theta:
                    wwVm.OffsetTheta = newValue;
                    break;
                default:
                    // Leaves every offset untouched and marks the command failed.
                    LastResult = false;
                    LastException = new InvalidOperationException("Attempted to set a zeroing offset with an invalid component!");
                    break;
            }
        }
    }
}
