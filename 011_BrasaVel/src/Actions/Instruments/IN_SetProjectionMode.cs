/*
 * Script command that sets the projection mode used when measuring new features, optionally with a
 * custom plane, on the measurement controller of a chosen instrument or of a fallback.
 * OnGetCommandFromThis picks the controller, parses the mode and the plane, writes the mode into
 * the controller's ProjectionSettings, and wraps mode, plane and settings into a
 * SetProjectionModeSettingsCommand. OnSetThisFromCommand runs the base mapping and then records
 * the primary HUD instrument's path, leaving Instrument null when there is none.
 * AutoCompleteSource tells the editor to offer the ProjectionMode enum names for that one
 * property.
 */
using GARSALIA.Core.Annotations;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.Interfaces;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Set projection mode for measuring new features.")]
    public class IN_SetProjectionMode : ScriptingCommandWithFacade<SetProjectionModeSettingsCommand>
    {
        public IN_SetProjectionMode() { }

        public IN_SetProjectionMode(string projectionMode, string instrument = null, string customPlane = null)
        {
            ProjectionMode = projectionMode;
            Instrument = instrument;
            CustomPlane = customPlane;
        }

        /// <summary>
        /// Holds the enum member's name as text. It starts as Auto's name and is parsed into
        /// ProjectionMode only in OnGetCommandFromThis.
        /// </summary>
        [EnumInput("Projection Mode.  Valid options are Auto, Off, Custom, PlanePerFeature",
            typeof(ProjectionMode),
            position: 0,
            MappedArgument = nameof(SetProjectionModeSettingsCommand.NewMode))]
        public string ProjectionMode { get; set; } = UI.Interfaces.Managers.ProjectionMode.Auto.ToString();

        [CanBeNull]
        [ToyInput("Instrument where Projection Mode is set.  If not specified, uses connected instrument or default settings.", typeof(Instrument),
            position: 1, isRequired: false, ExcludeFromValidation = true)]
        public string Instrument { get; set; }

        [CanBeNull]
        [ToyInput("Custom plane for projected plane.", typeof(PlaneToy), "{0} not found or is not an actual or nominal plane.",
            position: 2, isRequired: false,
            MappedArgument = nameof(SetProjectionModeSettingsCommand.NewToy))]
        public string CustomPlane { get; set; }

        protected override void OnSetThisFromCommand(SetProjectionModeSettingsCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);

            // check the connected instrument or fall back to the default settings
            var connectedInstrument = cmd.Facade.InstManager.PrimaryHudModel;
            // A null PrimaryHudModel leaves Instrument null, and when the command is rebuilt from
            // this script that sends OnGetCommandFromThis down its no-instrument branch.
            Instrument = connectedInstrument?.GetToy().GetPath();
        }

        protected override SetProjectionModeSettingsCommand OnGetCommandFromThis()
        {
            IMeasurementManager projectionController = null;
            // First, try to get from connected instrument
            if (Instrument == null)
            {
                // With no instrument named, the primary HUD's controller is used when a HUD model
                // exists; otherwise the facade-wide MeasurementManager is used.
                var primaryHud = CurrentFacade.InstManager.PrimaryHudModel;
                projectionController = primaryHud != null
                    ? primaryHud.MeasurementController
                    : CurrentFacade.MeasurementManager;
            }
            else
            {
                InputValidator.Parse(() => Instrument, out Instrument inst);

                // If the view model is not an IInstrumentToyViewModel, the as cast gives null and
                // so does the controller, which triggers the error below.
                var instViewModel = inst?.GetViewModel(CurrentFacade) as IInstrumentToyViewModel;

                projectionController = instViewModel?.MeasurementController;
            }
            // If not found, throw
            if (projectionController is null)
            {
                throw new ScriptCommandException("Cannot set projection mode without a valid or connected instrument.");
            }

            // validate & convert parameters
            InputValidator.Parse<UI.Interfaces.Managers.ProjectionMode>(() => ProjectionMode, out Enum parsedMode);
            // Parse hands back the value typed as Enum, so it is cast back to ProjectionMode here.
            var projectionMode = (UI.Interfaces.Managers.ProjectionMode)parsedMode;
            InputValidator.Parse(() => CustomPlane, out PlaneToy newToy);

            // update the projection settings object
            projectionController.ProjectionSettings.SelectedProjectionMode = projectionMode;
            // In Custom mode this rejects only a non-blank plane name that failed to resolve.
            // Custom with a blank CustomPlane passes with newToy null, and every other mode does
            // not check the plane.
            if (projectionMode == UI.Interfaces.Managers.ProjectionMode.Custom && !string.IsNullOrWhiteSpace(CustomPlane) && newToy == null)
            {
                throw new ScriptCommandException($"Plane \"{CustomPlane}\" must be valid when setting a custom plane");
            }

            // return the created command
            return new SetProjectionModeSettingsCommand(
                CurrentFacade, projectionMode, newToy, projectionController.ProjectionSettings
            );
        }

        [AutoCompleteEnum]
        public static (Type EnumType, List<string> EnumAdditions) AutoCompleteSource(IFacade facade,
            string propertyName)
        {
            if (propertyName == nameof(ProjectionMode))
            {
                // Here nameof(ProjectionMode) is the string property's name.
                // typeof(ProjectionMode) still binds to the enum because type-name lookup
                // considers only types, not the property. For any other property the method
                // returns no enum type and no additions.
                return (typeof(ProjectionMode), null);
            }

            return (null, null);
        }

    }
}
