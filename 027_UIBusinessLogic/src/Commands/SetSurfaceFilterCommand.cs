/*
 * Sets the surface filter mode on a group of constructions, with undo. Do records each
 * construction's current mode and critical wavelength, then applies the new mode through
 * ChangeValueAndMarkDirtyIfNeeded. Undo passes the recorded pair back through the same method.
 * That method writes the mode and wavelength to the construction's
 * GeometryConstructionBehaviorSettings. It then either marks the construction dirty for the
 * compute engine or only refreshes its view model.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetSurfaceFilterCommand : CommandBase
    {
        /// <summary>
        /// Copied once in the constructor, so Do and Undo walk the same list in the same order.
        /// </summary>
        private List<Construction> _constructions;
        private readonly GeometryConstructionBehaviorSettings.SurfaceFilterSetting _newValue;

        public override Exception CanExecuteException
        {
            get
            {
                // One locked construction blocks the change for all of them.
                if (!_constructions.Any(t => t.Locked))
                {
                    return null;
                }

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        /// <summary>
        /// Both the filter mode and the critical wavelength are stored, because switching to
        /// Auto overwrites the wavelength.
        /// </summary>
        private Dictionary<Construction, (GeometryConstructionBehaviorSettings.SurfaceFilterSetting, double)> _oldValues
            = new Dictionary<Construction, (GeometryConstructionBehaviorSettings.SurfaceFilterSetting, double)>();

        public SetSurfaceFilterCommand(IFacade facade, IEnumerable<Construction> constructions,
            GeometryConstructionBehaviorSettings.SurfaceFilterSetting newValue)
            : base(facade)
        {
            // A null sequence throws here, because ToList needs a source.
            _constructions = constructions.ToList();
            _newValue = newValue;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // Cleared so that a repeated Do records fresh values instead of failing on keys
            // already added.
            _oldValues.Clear();
            // Set surface filter settings and update filtered toys
            foreach (var construction in _constructions)
            {
                // The cast requires every construction's behavior settings to be
                // GeometryConstructionBehaviorSettings.
                var behavior = (GeometryConstructionBehaviorSettings)construction.Behavior.Settings;
                // The pair is read before the change, so it is the state to restore. A
                // construction listed twice would throw here on the duplicate key.
                _oldValues.Add(construction, (behavior.SurfaceFiltering, behavior.CriticalWavelength));
                // The current wavelength is passed, so a mode other than Auto leaves it unchanged.
                ChangeValueAndMarkDirtyIfNeeded(construction, _newValue, behavior.SurfaceFiltering,
                    behavior.CriticalWavelength);
            }
        }

        public override void Undo()
        {
            foreach (var construction in _constructions)
            {
                // The argument roles are swapped: the recorded mode becomes the new value, the
                // command's target mode is passed as the old one, and the recorded wavelength is
                // restored. Example: Custom at 0.05 set to Auto becomes 0.02, and Undo puts back
                // Custom with 0.05.
                ChangeValueAndMarkDirtyIfNeeded(construction, _oldValues[construction].Item1, _newValue,
                    _oldValues[construction].Item2);
            }
        }

        /// <summary>
        /// The oldValue parameter is used only to decide whether to mark the construction dirty.
        /// </summary>
        private void ChangeValueAndMarkDirtyIfNeeded(Construction con, GeometryConstructionBehaviorSettings.SurfaceFilterSetting newValue,
            GeometryConstructionBehaviorSettings.SurfaceFilterSetting oldValue, double criticalWavelength)
        {
            var geometryConstructionSetting = (GeometryConstructionBehaviorSettings)con.Behavior.Settings;
            geometryConstructionSetting.SurfaceFiltering = newValue;
            // Auto always resets the wavelength to 0.02; any other mode keeps the wavelength
            // passed in.
            if (newValue == GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Auto)
            {
                geometryConstructionSetting.CriticalWavelength = 0.02;
            }
            else
            {
                geometryConstructionSetting.CriticalWavelength = criticalWavelength;
            }

            //If we're going from Auto to Custom we can skip the marking dirty logic because
            //the wavelength stays 0.02, so there are no changes
            if (!(oldValue == GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Auto &&
                  _newValue == GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Custom))
            {
                // During Undo oldValue is _newValue, so skipping would need _newValue to be both
                // Auto and Custom. Undo therefore always marks each construction dirty.
                Facade.Building.ComputeEngine.MarkDirty(con, false);
            }
            else
            {
                // When the construction is not marked dirty, its view model is only refreshed.
                Facade.RequestRefresh(Facade.ViewModelManager.ViewModelForToy(con));
            }
        }

        public override string Description
        {
            get { return CommandStrings.Set_Surface_Filtering_Mode; }
            // Assignments are ignored, so the description text cannot be changed.
            set { }
        }
    }
}
