/*
 * Backs the projection-mode selector by tracking which measurement manager is the current data
 * context. When a model becomes the HUD model, the context switches to that model's measurement
 * controller. When there is no HUD model or controller, it falls back to the facade's manager.
 * Choosing Plane opens a prompt workflow, and other modes run a settings command directly. The two
 * event subscriptions made in the constructor live as long as the object and are released in
 * OnDispose.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Injection;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

#endregion

namespace UI.BusinessLogic.Managers
{
    public class ProjectionPlaneManager : RefreshableVmBase, IProjectionPlaneSelector
    {


        #region  Field Members
        readonly IFacade _facade;
        private readonly IDisposable _becomeHudModelEventToken;
        private readonly IDisposable _hudFontSizeChanged;

        private IMeasurementManager _dataContext;

        #endregion

        public ProjectionPlaneManager(IFacade facade)
		{
            _facade = facade;
            DataContext = _facade.MeasurementManager;
            _becomeHudModelEventToken = _facade.EventAggregator.GetEvent<BecomeHudModel>().Subscribe(
                newHudModel =>
                {
                    // A null HUD model, or a model without a controller, returns the context to
                    // the facade's default measurement manager.
                    IMeasurementManager measurementController = newHudModel != null ? newHudModel.MeasurementController : null;
                    DataContext = measurementController ?? _facade.MeasurementManager;
                });
            // Every application option change re-announces HudFontSize, because the getter
            // re-reads the value and has no cache to clear.
            _hudFontSizeChanged = GarsaliaLightVmBase.Aggregator.GetEvent<ApplicationOptionChanged>().Subscribe(_ =>{ RaisePropertyChanged(nameof(HudFontSize)); });
        }

        /// <summary>
        /// When there is no primary HUD model, the small HUD font size from the application
        /// settings is used instead.
        /// </summary>
        public double HudFontSize => _facade.InstManager.PrimaryHudModel?.HudFontSize ?? OverwriteSettingsProfile<Settings.ApplicationSettings>.Instance.SmallHudFontSize;

        protected override void OnDispose()
        {
            _becomeHudModelEventToken.Dispose();
            _hudFontSizeChanged.Dispose();
            base.OnDispose();
        }

        #region Commands

        /// <summary>
        /// A new command object is built on each read. A null mode parameter is ignored.
        /// </summary>
        public ICommand SetMode => new DelegateCommand<ProjectionMode?>(mode =>
        {
            if (mode != null)
            {
                OnUserChangedCurrentSelection(mode.Value);
            }
        });

        public ICommand OnProjectionPlaneClicked =>
            new DelegateCommand(() => _facade.PromptingManager.BeginPrompt(GetSetProjectionSettingsWorkflow()));

        /// <summary>
        /// The workflow has a single step that edits the projection settings of whichever manager
        /// is the data context at the moment of the call.
        /// </summary>
        PromptWorkflow GetSetProjectionSettingsWorkflow()
        {
            List<IPromptStep> steps = new List<IPromptStep>
            {
                new SelectProjectionPlaneSettingsStep(_facade, DataContext)
            };

            return new PromptWorkflow(_facade, steps, () => Strings.Set_Projection_Plane);
        }

        /// <summary>
        /// A request for the current mode does nothing. For example, if Plane is already selected,
        /// picking Plane again opens no prompt. Plane is not set here; it goes through the prompt.
        /// Any other mode is applied with the current plane and settings passed to the command.
        /// </summary>
        async void OnUserChangedCurrentSelection(ProjectionMode mode)
        {
            // avoid invoking the same mode again, this prevents the input dialog from opening again when pressing ESC
            if (DataContext.ProjectionSettings.SelectedProjectionMode == mode)
            {
                return;
            }

            if (mode == ProjectionMode.Plane)
            {
                var workflow = GetSetProjectionSettingsWorkflow();
                _facade.PromptingManager.BeginPrompt(workflow);
            }
            else
            {
                var command = new SetProjectionModeSettingsCommand(
                    _facade, mode, DataContext.ProjectionSettings.ProjectionPlane, DataContext.ProjectionSettings);
                await command.Run();
            }
        }

        #endregion

        public IMeasurementManager DataContext
        {
            get => _dataContext;
            private set
            {
                // The reference check skips the notification when the same manager is assigned
                // again, such as when the HUD event repeats the facade's manager.
                if (ReferenceEquals(value, _dataContext))
                {
                    return;
                }

                _dataContext = value;
                RaisePropertyChanged(nameof(DataContext));
            }
        }
    }
    
}
