/*
 * Removes a projection plane as an undoable command. If the construction has a single input plane,
 * that plane's holder is deleted through a DeleteCommand. Otherwise, when the instrument's view
 * model has a measurement controller, the current projection mode is applied again with a null
 * argument, and the instrument's sound manager is told that the last plane was removed. Do creates
 * at most one of the two nested commands, so Undo and Redo call both with null checks.
 */
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.Commands
{
    public class RemoveProjectionPlaneUsingInstrumentCommand : CommandBase
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(RemoveProjectionPlaneUsingInstrumentCommand));

        private DeleteCommand _deletePlane;
        private SetProjectionModeSettingsCommand _setProjectionSettings;

        public override System.Exception CanExecuteException => null;

        public override string Description { get; set; } = UI.Localization.Strings.Set_Projection_Plane;
        private Construction Construction { get; }
        private Instrument Instrument { get; }

        public RemoveProjectionPlaneUsingInstrumentCommand(IFacade facade, Construction construction, Instrument instrument) : base(facade)
        {
            Construction = construction;
            Instrument = instrument;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // A null construction, or one without a single input plane, falls through to the
            // instrument branch.
            if (Construction?.GetSingleInputPlane() is {} pair)
            {
                _deletePlane = new DeleteCommand(Facade, pair.cubby.Yield());
                // The nested command is run directly, not as a nested command, so Undo and Redo
                // forward to it by hand.
                _deletePlane.Do(cancelToken);

                logger.Info("Removed projection plane for current feature!");
            }
            else if (Instrument.GetViewModel(Facade) is IInstrumentToyViewModel {MeasurementController: { }})
            {
                // The mode is read from the selector's current settings, so the selected
                // projection mode stays as it is.
                var mode = Facade.ProjectionPlaneSelector.DataContext.ProjectionSettings.SelectedProjectionMode;
                _setProjectionSettings = new SetProjectionModeSettingsCommand(Facade, mode, null, Facade.ProjectionPlaneSelector.DataContext.ProjectionSettings); 
                _setProjectionSettings.Do(cancelToken);
                // The sound manager may be missing, and then no sound is played.
                Facade.InstManager.SoundManager?.OnInstrumentRemovedLastProjectionPlane();
            }
        }

        public override void Undo()
        {
            _deletePlane?.Undo();
            _setProjectionSettings?.Undo();
        }

        public override void Redo()
        {
            _deletePlane?.Redo();
            _setProjectionSettings?.Redo();
        }
    }
}
