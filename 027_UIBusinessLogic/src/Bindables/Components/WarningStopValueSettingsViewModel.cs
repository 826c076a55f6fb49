/*
 * Builds the view model for one warning stop, upper or lower: an editable offset shown next to the
 * live stop's value. Both factories share one WarningStopValueSettings object. They differ in
 * labels, the stop they read, the offset property they select and whether the command modifies the
 * upper or lower offset. Display values come from the injected IDoubleDisplayFactory; the
 * constructor sets the fields before creating them because the label fields are passed in
 * directly. Settings and unit changes call ProcessorRefresh, and OnDispose ends both
 * subscriptions.
 */
using System;
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components
{
    public class WarningStopValueSettingsViewModel : RefreshableVmBase, IWarningStopValueSettingsViewModel
    {
        /// <summary>
        /// Maps a new offset to the command that applies it; the view model never writes the offset
        /// itself.
        /// </summary>
        private readonly Func<double, ICommandBase> _getCommand;
        private readonly IDoubleDisplayFactory _displayPropFactory;
        private readonly Func<string> _getStopLabel;
        private readonly Func<string> _getWarningLabel;
        /// <summary>
        /// Selects UpperOffset or LowerOffset, so upper and lower instances can share one settings
        /// object.
        /// </summary>
        private readonly Func<WarningStopValueSettings, double> _getWarningOffset;
        private readonly Func<WorkingColorStop> _getStop;
        private readonly IDisposable _observeSettingsChanged;
        private readonly WarningStopValueSettings _settings;
        private readonly IDisposable _observeUnitsChanged;

        private WarningStopValueSettingsViewModel(
            IDoubleDisplayFactory displayPropFactory,
            IProjectSettings projectSettings,
            Func<string> getStopLabel,
            Func<string> getWarningLabel,
            WarningStopValueSettings settings,
            Func<WorkingColorStop> getStop,
            Func<WarningStopValueSettings, double> getWarningOffset,
            Func<double, ICommandBase> getCommand)
        {
            _displayPropFactory = displayPropFactory;
            _getStopLabel = getStopLabel;
            _getWarningLabel = getWarningLabel;
            _settings = settings;
            _getWarningOffset = getWarningOffset;
            _getStop = getStop;
            _getCommand = getCommand;

            StopValue = CreateStopValue();
            WarningOffset = CreateWarningOffset();

            _observeSettingsChanged = _settings.ObservePropertyChanged()
                .Subscribe(_ => ProcessorRefresh());

            _observeUnitsChanged = projectSettings.ProjectUnits
                .ObservePropertyChanged()
                .Subscribe(_ => ProcessorRefresh());
        }

        public static WarningStopValueSettingsViewModel CreateUpperWarning(IFacade facade, 
            IDoubleDisplayFactory displayPropFactory, IProjectSettings projectSettings, DynamicColorizer c, ModifyLimitStopSettings_ScriptingSupport? scriptSupport)
        {
            // The command delegate rereads c.Settings.StopValueSettings.WarningSettings each time
            // it runs, while _settings keeps the object taken now.
            return new WarningStopValueSettingsViewModel(
                displayPropFactory,
                projectSettings,
                () => PropertyStrings.High_Warning_Offset,
                () => GetHighWarningLabel,
                c.Settings.StopValueSettings.WarningSettings,
                () => c.Stops.HighWarning,
                warningSettings => warningSettings.UpperOffset,
                val => WarningOffsetCommand.ModifyUpper(facade, c.Settings.StopValueSettings.WarningSettings, val, scriptSupport));
        }

        public static WarningStopValueSettingsViewModel CreateLowerWarning(IFacade facade, 
            IDoubleDisplayFactory displayPropFactory, IProjectSettings projectSettings, DynamicColorizer c, ModifyLimitStopSettings_ScriptingSupport? scriptSupport)
        {
            return new WarningStopValueSettingsViewModel(
                displayPropFactory,
                projectSettings,
                () => PropertyStrings.Low_Warning_Offset,
                () => GetLowWarningLabel,
                c.Settings.StopValueSettings.WarningSettings,
                () => c.Stops.LowWarning,
                warningSettings => warningSettings.LowerOffset,
                val => WarningOffsetCommand.ModifyLower(facade, c.Settings.StopValueSettings.WarningSettings, val, scriptSupport));
            }

        /// <summary>
        /// Appends " -" to the high tolerance label; the low label gets " +" instead.
        /// </summary>
        private static string GetHighWarningLabel => PropertyStrings.High_Tol + _minus;
        private static string GetLowWarningLabel => PropertyStrings.Low_Tol + _plus;

        [Refreshable]
        public IDoubleDisplayValue WarningOffset { get; }

        [Refreshable]
        public IDoubleDisplayValue StopValue { get; }


        /// <summary>
        /// Both displays hide when the colorizer has no such warning stop, so the offset is not
        /// shown for editing while its stop is absent.
        /// </summary>
        private bool IsVisible()
        {
            return _getStop() != null;
        }

        private IDoubleDisplayValue CreateWarningOffset()
        {
            // The offset gets false as the second argument and the stop value gets true; only the
            // offset is given a command.
            var prop = _displayPropFactory.CreateDisplayProperty(_getWarningLabel, false);
            prop.DataSource = () => _getWarningOffset(_settings);
            prop.CommandWhenChanged = _getCommand;
            prop.VisibilityCheck = IsVisible;
            // Lower bound 0 and no MaxValue, unlike the percentage field of the limit view model.
            prop.MinValue = 0;

            return prop;
        }

        private IDoubleDisplayValue CreateStopValue()
        {
            var prop = _displayPropFactory.CreateDisplayProperty(_getStopLabel, true);
            // Null-conditional, so a missing stop gives a null value instead of throwing.
            prop.DataSource = () => _getStop()?.Value;
            prop.VisibilityCheck = IsVisible;

            return prop;
        }

        protected override void OnDispose()
        {
            // Ends both subscriptions before base disposal, so later changes no longer reach
            // ProcessorRefresh.
            _observeSettingsChanged.Dispose();
            _observeUnitsChanged.Dispose();

            base.OnDispose();
        }

        private static readonly string _minus = " -";
        private static readonly string _plus = " +";
    }
}
