/*
 * Holds the settings of a play step that switches a chosen alignment on or off. The chosen option
 * is saved by Serialize and read back by the deserializing constructor. SelectDataForPlayToy picks
 * the alignment and ActivateOrDeactivateDisplay picks the action. A user's pick reaches the
 * private field only through a SetViewModelPropertyCommand. When played, GetPlay turns the field
 * into a SetAlignmentActiveCommand for DataToy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayAlignmentViewModel")]
    public class PlayAlignmentViewModel : PlayToyWithDataViewModel<PlayAlignment, Alignment>
    {
        /// <summary>
        /// Built on the first read of SelectDataForPlayToy and reused after that.
        /// </summary>
        private ButtonValue? _selectDataForPlayToy;
        /// <summary>
        /// The public constructor never sets this field, so a new toy starts at the enum's zero
        /// value.
        /// </summary>
        private ActivateOrDeactivateAlignmentOption _activateOrDeactivate;
        private SelectableValue<ActivateOrDeactivateAlignmentOption>? _activateOrDeactivateDisplay;

        public PlayAlignmentViewModel(PlayAlignment alignment, IFacade facade)
            : base(alignment, facade)
        {
        }

        protected PlayAlignmentViewModel(BlurSerializer s) : base(s)
        {
            // Reads this field after the base state, in the same order Serialize writes it; if one
            // side changes without the other, saved data is misread.
            _activateOrDeactivate = s.Read<ActivateOrDeactivateAlignmentOption>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_activateOrDeactivate);
        }

        protected override ICommandBase GetPlay()
        {
            // Only Activate yields true; every other enum value sends false, which deactivates.
            return new SetAlignmentActiveCommand(Facade, DataToy, _activateOrDeactivate == ActivateOrDeactivateAlignmentOption.Activate);
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
        public ButtonValue SelectDataForPlayToy => _selectDataForPlayToy ?? (_selectDataForPlayToy = GetDefaultPromptForData(() => Strings.Alignment, () => PropertyStrings.SelectTheAlignmentToActivateOrDeactivate, () => PropertyStrings.SetAlignmentForAction));

        /// <summary>
        /// Lists every value the enum declares, so a new enum member appears as a choice without
        /// any edit here.
        /// </summary>
        private static IEnumerable<ActivateOrDeactivateAlignmentOption> ActivateOrDeactivateOptions => System.Enum.GetValues(typeof(ActivateOrDeactivateAlignmentOption)).Cast<ActivateOrDeactivateAlignmentOption>();

        [Property(Group.None, true, 30, "SelectableValueLabelLeft")]
        public SelectableValue<ActivateOrDeactivateAlignmentOption> ActivateOrDeactivateDisplay
        {
            get
            {
                if (_activateOrDeactivateDisplay == null)
                {
                    _activateOrDeactivateDisplay = new SelectableValue<ActivateOrDeactivateAlignmentOption>(
                        false,
                        () => ActivateOrDeactivateOptions,
                        () => _activateOrDeactivate,
                        () => Strings.Action
                    );
                    // The pick is applied as a command built from the display's CurrentSelection,
                    // not by writing the field directly.
                    _activateOrDeactivateDisplay.OnUserChanged = () => GetSetActivateCommand(_activateOrDeactivateDisplay.CurrentSelection);
                    _activateOrDeactivateDisplay.NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate();
                    // The selector is disabled while the toy is locked.
                    _activateOrDeactivateDisplay.EnabledCheck = () => !Toy.Locked;
                }
                return _activateOrDeactivateDisplay;
            }
        }

        public SetViewModelPropertyCommand GetSetActivateCommand(ActivateOrDeactivateAlignmentOption newValue)
        {
            // nameof keeps the targeted field in step if it is renamed; the identity lambda means
            // the command acts on this view model itself.
            return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_activateOrDeactivate)), Toy, (toyVm) => toyVm, newValue);
        }
    }
}
