/*
 * Changes a colorizer's colorization style as an undoable command. The helper stores the previous
 * style and stop colors at construction and works out the new colors with
 * OnColorizationStyleChanged. Do applies them, then asks AdjustAwayFromPercentOfTolerance whether
 * any limit settings must move to user-specified values, and keeps the result for Undo. Undo
 * restores the colors and style first, then reverts the limit adjustment.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    public class ModifyColorizationStyleCommand : CommandBase
    {
        private readonly DynamicColorizer _c;
        private readonly ColorizationStyle _newStyle;
        private readonly ModifyColorizationStyleHelper _helper;
        private AdjustAwayFromPercentOfTolerance _adjustAwayFromPercentOfTolerance;

        public ModifyColorizationStyleCommand(IFacade facade, DynamicColorizer c, ColorizationStyle newStyle) : base(facade)
        {
            _c = c;
            _newStyle = newStyle;
            // The helper is built here, so the stored previous state is the state when the command
            // was created, not when Do runs.
            _helper = new ModifyColorizationStyleHelper(c.Settings.StopColorSettings, newStyle);
        }

        public override Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            ModifyColorizationStyleHelper.ModifyStyle(_helper);
            // The style is applied before this check because the style overload reads the
            // colorizer's current color settings. When the check returns false the field stays
            // null, and Undo then only reverts the style.
            if (AdjustAwayFromPercentOfTolerance.NeedToAdjustBehaviors(_c.YieldList(), _newStyle, out _adjustAwayFromPercentOfTolerance))
            {
                _adjustAwayFromPercentOfTolerance?.AdjustAnyPercentOfToleranceToUserSpecified();
            }
        }

        public override void Undo()
        {
            ModifyColorizationStyleHelper.RevertModification(_helper);
            _adjustAwayFromPercentOfTolerance?.RevertAdjustment();
        }

        public override string Description { get => CommandStrings.Modify_Colorization_Style; set { } }
    }

    public class ModifyColorizationStyleHelper
    {
        private readonly StopColorSettings _settings;
        private readonly StopColors _newStopColors;
        private readonly ColorizationStyle _previousColorizationStyle;
        private readonly ColorizationStyle _newColorizationStyle;
        private readonly StopColors _previousStopColors;

        public ModifyColorizationStyleHelper(StopColorSettings settings, ColorizationStyle newStyle)
        {
            _settings = settings;
            _previousColorizationStyle = settings.ColorizationStyle;
            _newColorizationStyle = newStyle;

            // The previous colors are captured before the new colors are derived from a second
            // CloneColors result.
            _previousStopColors = _settings.CloneColors();
            _newStopColors = _settings.CloneColors().OnColorizationStyleChanged(newStyle);
        }

        /// <summary>
        /// Sets the colors before the style; Revert uses the same order with the stored values.
        /// </summary>
        public void Modify()
        {
            _settings.Set(_newStopColors);
            _settings.ColorizationStyle = _newColorizationStyle;
        }

        public void Revert()
        {
            _settings.Set(_previousStopColors);
            _settings.ColorizationStyle = _previousColorizationStyle;
        }

        public static void ModifyStyle(ModifyColorizationStyleHelper h) => h.Modify();

        public static void RevertModification(ModifyColorizationStyleHelper h) => h.Revert();

    }
}
