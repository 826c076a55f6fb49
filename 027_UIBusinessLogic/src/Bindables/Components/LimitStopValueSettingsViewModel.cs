/*
 * Builds the editing view model for one limit stop, high or low, of a dynamic colorizer. Two
 * static factories pick the matching LimitStopValueSettings, label, live stop and option provider.
 * The private constructor then wires three display values and a behavior selector to those
 * settings. Edits are not written directly: each display value or selector change produces a
 * command carrying the facade, the settings object and the optional scripting support.
 * Subscriptions to the settings and to the project units call ProcessorRefresh so the Refreshable
 * properties reread their sources, and OnDispose releases both.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.Bindables.Components
{
    public class LimitStopValueSettingsViewModel : RefreshableVmBase, ILimitStopValueSettingsViewModel
    {
        private readonly IFacade _facade;
        private readonly LimitStopValueSettings _settings;
        /// <summary>
        /// Kept as a delegate so the label is resolved when a display value asks for it rather than
        /// fixed at construction.
        /// </summary>
        private readonly Func<string> _getLabel;
        /// <summary>
        /// Returns the colorizer's current stop for this limit; it may be null, which the stop
        /// value display turns into a null data source.
        /// </summary>
        private readonly Func<WorkingColorStop> _actualValuedStop;
        private readonly ModifyLimitStopSettings_ScriptingSupport _scriptSupport;
        /// <summary>
        /// Held so OnDispose can end the subscription.
        /// </summary>
        private readonly IDisposable _observeSettingsChanged;
        private readonly IDisposable _observeUnitsChanged;

        public ISelectableValueSettings_withCommand<string> StopLimitValueBehaviorSelectorSettings { get; }

        [Refreshable]
        public ISelectableValue<string> LimitBehavior { get; }

        [Refreshable]
        public IDoubleDisplayValue UserSpecifiedValue { get; }

        [Refreshable]
        public IDoubleDisplayValue PercentOfTolerance { get; }

        [Refreshable]
        public IDoubleDisplayValue StopValue { get; }

        /// <summary>Initializes a new instance of the <see cref="LimitStopValueSettingsViewModel"/> class.</summary>
        private LimitStopValueSettingsViewModel(
            IFacade facade, 
            LimitStopValueSettings settings,
            Func<string> getLabel, 
            Func<WorkingColorStop> actualValuedStop, 
            IProvideLocalizedEnumKey<StopLimitValueBehavior> localizedEnumProvider,
            ModifyLimitStopSettings_ScriptingSupport scriptSupport)
        {
            _facade = facade;
            _settings = settings;
            _getLabel = getLabel;
            _actualValuedStop = actualValuedStop;
            _scriptSupport = scriptSupport;

            // All three values read the same _settings, and Behavior picks which are visible. For
            // Max only StopValue shows. For PercentOfTolerance, PercentOfTolerance and StopValue
            // show. For Custom only UserSpecifiedValue shows.
            UserSpecifiedValue = CreateUserSpecifiedValue();
            PercentOfTolerance = CreatePercentageValue();
            StopValue = CreateActualStopValue();

            // The selector reads the current behavior straight from _settings and turns a user
            // choice into a ModifyBehavior command instead of assigning Behavior itself.
            StopLimitValueBehaviorSelectorSettings = new StopLimitValueBehaviorSelectorSettings(
                getCurrentEnum: () => _settings.Behavior,
                localizedKeyProvider: localizedEnumProvider,
                getCommandOnChanged: newBehavior => new LimitStopValueSettingsCommand_ModifyBehavior(
                    _facade,
                    _settings,
                    newBehavior,
                    _scriptSupport));

            // LimitBehavior wraps the same selector settings, so both properties present one
            // behavior value.
            LimitBehavior = SelectableValueBuilder.Create(StopLimitValueBehaviorSelectorSettings);

            // Any property change on the settings refreshes the view model, which re-evaluates the
            // visibility checks that depend on Behavior.
            _observeSettingsChanged = _settings.ObservePropertyChanged()
                .Subscribe(_ => ProcessorRefresh());

            // Project unit changes also trigger a refresh so the length displays are read again.
            _observeUnitsChanged = facade.Settings.ProjectUnits
                .ObservePropertyChanged()
                .Subscribe(_ => ProcessorRefresh());
        }

        /// <summary>
        /// Creates the view model for the <see cref="LimitStopValueSettings"/> of the High Limit stop
        /// </summary>
        /// <param name="c">The <see cref="DynamicColorizer"/> containing the stops.</param>
        /// <param name="facade">The current application <see cref="IFacade"/>.</param>
        /// <param name="scriptSupport">For scripting support, as needed</param>
        public static LimitStopValueSettingsViewModel CreateHighLimitSettings(
            IFacade facade, 
            DynamicColorizer c, 
            ModifyLimitStopSettings_ScriptingSupport? scriptSupport)
        {
            // The percent-option predicate is passed as a delegate, so the provider rechecks the
            // high tolerance each time options are requested rather than once here.
            return new LimitStopValueSettingsViewModel(
                facade,
                c.Settings.StopValueSettings.HighLimitSettings,
                () => Strings.High_Limit,
                () => c.Stops.HighLimit,
                StopLimitValueBehaviorLocalizedKeyProvider.HighLimit(() => ShowPercentOfToleranceHighLimitBehaviorOption(c)),
                scriptSupport);
        }

        /// <summary>
        /// True only when a high tolerance is set; otherwise the provider leaves PercentOfTolerance
        /// out of the offered options.
        /// </summary>
        private static bool ShowPercentOfToleranceHighLimitBehaviorOption(DynamicColorizer c)
        {
            return !(c.Settings.StopColorSettings.HighTolerance == null);
        }

        /// <summary>
        /// Creates the view model for the <see cref="LimitStopValueSettings"/> of the Low Limit stop
        /// </summary>
        /// <param name="c">The <see cref="DynamicColorizer"/> containing the stops.</param>
        /// <param name="facade">The current application <see cref="IFacade"/>.</param>
        /// <param name="scriptSupport">For scripting support, as needed</param>
        public static LimitStopValueSettingsViewModel CreateLowLimitSettings(
            IFacade facade, 
            DynamicColorizer c, 
            ModifyLimitStopSettings_ScriptingSupport? scriptSupport)
        {
            // Same wiring as the high limit, but bound to the low limit settings, c.Stops.LowLimit
            // and the low tolerance check.
            return new LimitStopValueSettingsViewModel(
                facade, 
                c.Settings.StopValueSettings.LowLimitSettings,
                () => PropertyStrings.Low_Limit,
                () => c.Stops.LowLimit,
                StopLimitValueBehaviorLocalizedKeyProvider.LowLimit(() => ShowPercentOfToleranceLowLimitBehaviorOption(c)),
                scriptSupport);
        }

        private static bool ShowPercentOfToleranceLowLimitBehaviorOption(DynamicColorizer c)
        {
            return !(c.Settings.StopColorSettings.LowTolerance == null);
        }

        /// <summary>
        /// Shows the value the live stop actually has. It is hidden for Custom, where the
        /// user-specified value is shown instead. A missing stop yields null rather than an
        /// exception.
        /// </summary>
        private LengthValue CreateActualStopValue()
        {
            return new LengthValue(
                () => _facade, 
                _getLabel,
                DisplayPropertyTooltip.None,
                true) 
            {
                DataSource = () => _actualValuedStop()?.Value,
                VisibilityCheck = () => _settings.Behavior != StopLimitValueBehavior.Custom
            };
        }

        /// <summary>
        /// Visible only for Custom; each edit becomes a ModifyUserSpecifiedValue command against
        /// _settings.
        /// </summary>
        private LengthValue CreateUserSpecifiedValue()
        {
            return new LengthValue(
                () => _facade, 
                () => _getLabel(),
                DisplayPropertyTooltip.None,
                false
            ) 
            {
                DataSource = () => _settings.UserSpecifiedValue,
                CommandWhenChanged = val => new LimitStopValueSettingsCommand_ModifyUserSpecifiedValue(
                    _facade, 
                    _settings, 
                    val, 
                    _scriptSupport),
                VisibilityCheck = () => _settings.Behavior == StopLimitValueBehavior.Custom
            };
        }

        /// <summary>
        /// Bounded by MinValue 0 and MaxValue 1000 and visible only for PercentOfTolerance; edits
        /// go through a ModifyPercentValue command.
        /// </summary>
        private PercentageValue CreatePercentageValue()
        {
            return new PercentageValue(
                () => _facade, 
                () => Strings.Percent_Of_Tolerance_Range,
                DisplayPropertyTooltip.None,
                readOnly: false,
                showProgressBar: false) 
            {
                DataSource = () => _settings.PercentOfTolerance,
                CommandWhenChanged = val => new LimitStopValueSettingsCommand_ModifyPercentValue(
                    _facade, 
                    _settings, 
                    val, 
                    _scriptSupport),
                VisibilityCheck = () => _settings.Behavior == StopLimitValueBehavior.PercentOfTolerance,
                MinValue = 0,
                MaxValue = 1000
            };
        }

        /// <summary>
        /// Ends both subscriptions before base disposal, so later settings or unit changes no
        /// longer call ProcessorRefresh.
        /// </summary>
        protected override void OnDispose()
        {
            _observeSettingsChanged.Dispose();
            _observeUnitsChanged.Dispose();

            base.OnDispose();
        }
    }
}
