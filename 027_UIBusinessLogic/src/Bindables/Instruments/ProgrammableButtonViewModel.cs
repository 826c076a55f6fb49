/*
 * Lets the user choose what a programmable button does from an option list built once from the
 * available play toys. Each option is a clone of the button with a different function, and the
 * list is sorted by display label. Choosing an option copies its function into the real button. It
 * also stores the serial number of the matching play toy's toy, or null when there is none. Labels
 * come from built-in function names for values below 1000, and otherwise from the matching play
 * toy's name, with fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Interfaces.Commands.Base;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using PropertyStrings = UI.Localization.PropertyStrings;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ProgrammableButtonViewModel : RefreshableVmBase
    {
        private SelectableValue<ProgrammableButton> _programmableActions;
        private readonly IEnumerable<PlayToy> _playToys;
        private readonly List<ProgrammableButton> _initialProgrammableButtonOptions;
        private ProgrammableButton ProgrammableButton { get; }

        public ProgrammableButtonViewModel(IEnumerable<PlayToy> playToys, ProgrammableButton programmableButton)
        {
            _playToys = playToys;
            ProgrammableButton = programmableButton;
            // The options are computed and sorted here only, and the selector's option source just
            // returns this list.
            _initialProgrammableButtonOptions = ProgrammableButtonSettings
                .CloneProgrammableButtonForEachAvailableFunction(playToys, ProgrammableButton)
                .OrderBy(GetLabelForActionInt)
                .ToList();
        }

        /// <summary>
        /// Combines the manufacturer name with the localization key of the hit type, separated by a
        /// space.
        /// </summary>
        public virtual string Name => ProgrammableButton.ManufacturerName + " " + ProgrammableButton.HitType.GetLocalizationKey();

        [Refreshable]
        public SelectableValue<ProgrammableButton> ProgrammableActions
        {
            get
            {
                // DoValuesMatch is the equality used, so the real button can be matched to one of
                // the cloned options even though it is a different object.
                return _programmableActions ?? (_programmableActions = new SelectableValue<ProgrammableButton>(
                   listCanChange: false,
                   optionSource: () => _initialProgrammableButtonOptions,
                   dataSource: () => ProgrammableButton,
                   label: () => "Button Action",
                   tooltip: DisplayPropertyTooltip.None,
                   namer: GetLabelForActionInt,
                   equality: ProgrammableButton.DoValuesMatch)
                {
                    OnUserChanged = () =>
                    {
                        // Reads the selection from the field, which the getter above has already
                        // filled by the time the user can change it.
                        OnSelectedItemChanged(_programmableActions.CurrentSelection);
                        return null;
                    }
                });
            }
        }

        public void OnSelectedItemChanged(ProgrammableButton newVal)
        {
            // Only the function and toy serial are copied; the rest of the real button is left as
            // it was.
            ProgrammableButton.Function = newVal.Function;
            var playToy = ProgrammableButtonSettings.GetPlayToyFromProgrammableButton(_playToys, newVal);
            // If no play toy matches, or it has no toy, PlayToyGuid becomes null.
            var toy = playToy?.GetToy();
            ProgrammableButton.PlayToyGuid = toy?.SerialNumber;
        }
        
        public string GetLabelForActionInt(ProgrammableButton programmableButton)
        {
            int function = programmableButton.Function;
            // Values below 1000 are read as ProgrammableButtonFunctions members; for example, 5
            // yields that enum's key for 5.
            if (function < 1000)
                return ((ProgrammableButtonFunctions) function).GetLocalizationKey();

            var playToy = ProgrammableButtonSettings.GetPlayToyFromProgrammableButton(_playToys, programmableButton);
            // The play toy lookup runs before the 1100 check. A function of 1100 therefore shows
            // the formatted Run label when a play toy matches, and the detached-action text only
            // when none does.
            if (playToy != null) return string.Format(PropertyStrings.Run__0_, playToy.Name);

            if (function == 1100)
                return PropertyStrings.Detached_Action_;

            // Any other value of 1000 or more with no matching play toy falls back to the
            // UserSelectableProgrammableButtons key.
            return ((UserSelectableProgrammableButtons)function).GetLocalizationKey();
        }
    }
}
