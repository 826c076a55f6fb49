/*
 * Replaces a colorizer's whole StopColorSettings object as an undoable step.
 * ModifyStopColorSettingsHelper keeps the previous and new settings. On apply it assigns the new
 * object and asks AdjustAwayFromPercentOfTolerance whether limit settings must leave
 * MatchStopToLimit, keeping any adjuster for revert. SetStopColorSettingsCommand picks the new
 * settings from a style: a custom clone of the current settings for Custom, otherwise the factory
 * default. The scripting subclass chooses the same way and also exposes the style and the
 * scripting support.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading;
using GARSALIA.Fitting;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.Commands
{
    public class ModifyStopColorSettingsHelper
    {
        private readonly DynamicColorizer _c;
        private readonly StopColorSettings _newSettings;
        private readonly StopColorSettings _previousSettings;
        /// <summary>
        /// Replaced on each apply, and null after an apply that needed no adjustment. In that case
        /// revert only puts back the settings object.
        /// </summary>
        private AdjustAwayFromPercentOfTolerance _toleranceBehaviorAdjuster;

        /// <summary>
        /// The previous settings are read at construction, so the helper must be created before the
        /// colorizer's settings change.
        /// </summary>
        public ModifyStopColorSettingsHelper(DynamicColorizer c, StopColorSettings newSettings)
        {
            _previousSettings = c.Settings.StopColorSettings;
            _c = c;
            _newSettings = newSettings;
        }

        /// <summary>
        /// Builds custom settings from a copy of the current colors and keeps the current
        /// colorization style.
        /// </summary>
        public static ModifyStopColorSettingsHelper SetsColorSettingsToCustom(DynamicColorizer c)
        {
            var stopColorSettingsCloned = c.Settings.StopColorSettings.MakeCopy().CloneColors();

            var newStopColorSettings = StopColorSettings.CreateCustom(stopColorSettingsCloned, c.Settings.StopColorSettings.ColorizationStyle);
            return new ModifyStopColorSettingsHelper(c, newStopColorSettings);
        }

        private void ModifyStopColorSettings()
        {
            _c.Settings.StopColorSettings = _newSettings;
            // The check is given _newSettings directly and returns false at once when those
            // settings contain a tolerance stop.
            if (AdjustAwayFromPercentOfTolerance.NeedToAdjustBehaviors(new List<DynamicColorizer>(){_c}, _newSettings, out _toleranceBehaviorAdjuster))
            {
                _toleranceBehaviorAdjuster?.AdjustAnyPercentOfToleranceToUserSpecified();
            }
        }

        private void RevertModificationOfStopColorSettings()
        {
            // Restores the settings object first, then returns the adjusted limit settings to
            // MatchStopToLimit with their earlier user values.
            _c.Settings.StopColorSettings = _previousSettings;
            _toleranceBehaviorAdjuster?.RevertAdjustment();
        }

        public static void ModifyStopColorSettings(ModifyStopColorSettingsHelper h) => h.ModifyStopColorSettings();

        public static void RevertModificationOfStopColorSettings(ModifyStopColorSettingsHelper h) => h.RevertModificationOfStopColorSettings();
    }

    public class SetStopColorSettingsCommand : CommandBase
    {
        private readonly ModifyStopColorSettingsHelper _helper;
        public SetStopColorSettingsCommand(IFacade facade, DynamicColorizer c, ColorizerStyleType newStyle) : base(facade)
        {
            // The target settings are chosen when the command is built, so a Custom clone reflects
            // the colors at that moment. Any other style is looked up as a key in the factory
            // defaults.
            var settingsToSet = newStyle == ColorizerStyleType.Custom ? c.Settings.StopColorSettings.CloneForCustom() : StopColorSettingsFactory.DefaultStopColorSettings[newStyle];
            _helper = new ModifyStopColorSettingsHelper(c, settingsToSet);
        }

        /// <summary>
        /// Lets the factory method and the subclass supply a helper they have already built.
        /// </summary>
        protected SetStopColorSettingsCommand(IFacade facade, ModifyStopColorSettingsHelper helper) : base(facade)
        {
            _helper = helper;
        }

        public static SetStopColorSettingsCommand SetActiveToCustomColorizerSettings(IFacade facade, DynamicColorizer c)
        {
            var helper = ModifyStopColorSettingsHelper.SetsColorSettingsToCustom(c);
            return new SetStopColorSettingsCommand(facade, helper);
        }

        public override Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            ModifyStopColorSettingsHelper.ModifyStopColorSettings(_helper);
        }

        public override void Undo()
        {
            ModifyStopColorSettingsHelper.RevertModificationOfStopColorSettings(_helper);
        }

        /// <summary>
        /// Redo runs the full apply again, which repeats the tolerance check and replaces the
        /// stored adjuster.
        /// </summary>
        public override void Redo()
        {
            ModifyStopColorSettingsHelper.ModifyStopColorSettings(_helper);
        }

        public override string Description { get => CommandStrings.Modify_Colorizer_Style; set { } }
    }

    public class SetStopColorSettingsCommand_ExposeToScripting : SetStopColorSettingsCommand
    {
        public ModifyLimitStopSettings_ScriptingSupport ScriptingSupport { get; }
        public ColorizerStyleType Style { get; }

        public SetStopColorSettingsCommand_ExposeToScripting(IFacade facade, DynamicColorizer c, ModifyLimitStopSettings_ScriptingSupport scriptingSupport, ColorizerStyleType style) : base(facade, CreateHelper(c, style))
        {
            ScriptingSupport = scriptingSupport;
            Style = style;
        }

        private static ModifyStopColorSettingsHelper CreateHelper(DynamicColorizer c, ColorizerStyleType style)
        {            
            return new ModifyStopColorSettingsHelper(c, GetSettingsFromStyleType(style, c));
        }

        /// <summary>
        /// Uses the same selection rule as the public SetStopColorSettingsCommand constructor.
        /// </summary>
        private static StopColorSettings GetSettingsFromStyleType(ColorizerStyleType style, DynamicColorizer c)
        {
            if(style == ColorizerStyleType.Custom)
            {
                return c.Settings.StopColorSettings.CloneForCustom();
            }
            return StopColorSettingsFactory.DefaultStopColorSettings[style];
        }
    }
}
