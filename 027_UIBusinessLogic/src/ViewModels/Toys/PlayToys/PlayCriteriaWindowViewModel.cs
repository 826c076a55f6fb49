/*
 * Holds the settings of a play step that opens or closes a chosen criteria window. The choice
 * between opening and closing is saved through BlurSerializer. SelectDataForPlayToy picks the
 * window, and OpenOrCloseDisplay picks the action, which is applied through a
 * SetViewModelPropertyCommand. When played, GetPlay does not build a command: it acts at once on
 * the window toy's view model and returns null.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayCriteriaWindowViewModel")]
    public class PlayCriteriaWindowViewModel : PlayToyWithDataViewModel<PlayCriteriaWindow, CriteriaWindowToy>
    {
        private ButtonValue? _selectDataForPlayToy;
        /// <summary>
        /// Left at the enum's zero value by the public constructor; saved and restored with the
        /// base state.
        /// </summary>
        private OpenOrCloseOption _openOrClose;
        private SelectableValue<OpenOrCloseOption>? _openOrCloseDisplay;

        public PlayCriteriaWindowViewModel(PlayCriteriaWindow toy, IFacade facade)
: base(toy, facade)
        {
        }

        protected PlayCriteriaWindowViewModel(BlurSerializer s) : base(s)
        {
            // Reads this field after the base state, matching the order Serialize writes it.
            _openOrClose = s.Read<OpenOrCloseOption>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_openOrClose);
        }

        protected override ICommandBase GetPlay()
        {
            // With no window set, the play throws before any view model lookup.
            if (Toy.GetData() == null)
                throw new System.ArgumentNullException();
            // Blocks until the data toy has a view model; the cast throws InvalidCastException if
            // that view model is of another type.
            CriteriaWindowToyViewModel criteriaVM = (CriteriaWindowToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(Toy.GetData()!);
            if (_openOrClose == OpenOrCloseOption.Open)
            {
                criteriaVM.ShowCriteriaWindow();
            }
            else
            {
                criteriaVM.CloseWindow();
            }

            // Returns null because the window has already been opened or closed above.
            return null;
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
        public ButtonValue SelectDataForPlayToy => _selectDataForPlayToy ?? (_selectDataForPlayToy = GetDefaultPromptForData(() => Strings.Criteria_Window, () => PromptingStrings.Select_Criteria_Window, () => PropertyStrings.Set_Criteria_Window_to_Show));

        private static IEnumerable<OpenOrCloseOption> OpenOrCloseOptions => System.Enum.GetValues(typeof(OpenOrCloseOption)).Cast<OpenOrCloseOption>();

        [Property(Group.None, true, 30, "SelectableValueLabelLeft")]
        public SelectableValue<OpenOrCloseOption> OpenOrCloseDisplay
        {
            get
            {
                if (_openOrCloseDisplay == null)
                {
                    _openOrCloseDisplay = new SelectableValue<OpenOrCloseOption>(
                        false,
                        () => OpenOrCloseOptions,
                        () => _openOrClose,
                        () => Strings.Action
                    );
                    // A new selection is applied as a command rather than written to the field
                    // directly.
                    _openOrCloseDisplay.OnUserChanged = () => GetSetOpenOrCloseCommand(_openOrCloseDisplay.CurrentSelection);
                    _openOrCloseDisplay.NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate();
                    // The selector is disabled while the toy is locked.
                    _openOrCloseDisplay.EnabledCheck = () => !Toy.Locked;
                }
                return _openOrCloseDisplay;
            }
        }

        public SetViewModelPropertyCommand GetSetOpenOrCloseCommand(OpenOrCloseOption newValue)
        {
            // Targets the private field by name through nameof; the identity lambda makes the
            // command act on this view model.
            return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_openOrClose)), Toy, (toyVm) => toyVm, newValue);
        }
    }
}
