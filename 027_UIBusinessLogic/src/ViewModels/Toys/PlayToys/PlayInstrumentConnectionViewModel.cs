/*
 * Connects or disconnects a single instrument when played. The user picks Connect or Disconnect in
 * a dropdown. The choice is stored in _connectOrDisconnect and serialized after the base state.
 * GetPlay reads it to build the command for the toy's instrument. Dropdown changes are routed
 * through SetViewModelPropertyCommand, and the dropdown is disabled while the toy is locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayInstrumentConnectionViewModel", 0)]
    public class PlayInstrumentConnectionViewModel : PlayToyWithSingleInstrumentViewModelBase<PlayInstrumentConnection>
    {
        #region constructors

        public PlayInstrumentConnectionViewModel(PlayInstrumentConnection instrument, IFacade facade) : base(instrument, facade)
        {
        }
        
        protected PlayInstrumentConnectionViewModel(BlurSerializer s)
            : base(s)
        {
            // This is read after base(s), matching the order in Serialize.
            _connectOrDisconnect = s.Read<ConnectOrDisconnectOption>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_connectOrDisconnect);
        }

        #endregion
        #region toy plays

        protected override ICommandBase GetPlay()
        {
            // With no instrument chosen, this throws before any command is built.
            if (Toy.GetData() == null)
                throw new ArgumentNullException();
            // Only Connect builds the connect command; any other value falls through to
            // disconnect. Both commands get a one-element list.
            if(_connectOrDisconnect == ConnectOrDisconnectOption.Connect)
                return new ConnectInstrumentCommand(Facade, Toy.GetData().YieldList());
            return new DisconnectInstrumentCommand(Facade, Toy.GetData().YieldList(), false, false);
        }

        #endregion
        #region ConnectOrDisconnectDropdown

        /// <summary>
        /// New toys default to Connect; the deserializing constructor overwrites this with the
        /// stored value.
        /// </summary>
        private ConnectOrDisconnectOption _connectOrDisconnect = ConnectOrDisconnectOption.Connect;
        private static IEnumerable<ConnectOrDisconnectOption> ConnectOrDisconnectOptions => Enum.GetValues(typeof(ConnectOrDisconnectOption)).Cast<ConnectOrDisconnectOption>();

        /// <summary>
        /// OnUserChanged reads CurrentSelection at the moment of the change and passes it to
        /// GetSetConnectionOptionCommand.
        /// </summary>
        [Property(Group.None, true, 30, PreferedTemplates.SelectableValueLabelLeft, CompositeGroup.None, false, false)]
        public SelectableValue<ConnectOrDisconnectOption> ConnectOrDisconnectDisplay =>
            _connectOrDisconnectDisplay ?? (_connectOrDisconnectDisplay = new SelectableValue<ConnectOrDisconnectOption>
            (
                false,
                () => ConnectOrDisconnectOptions,
                () => _connectOrDisconnect,
                () => Strings.Action
            ) {
                OnUserChanged = ()=> GetSetConnectionOptionCommand(_connectOrDisconnectDisplay.CurrentSelection),
                NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(), 
                EnabledCheck = () => !Toy.Locked
            });

        private SelectableValue<ConnectOrDisconnectOption> _connectOrDisconnectDisplay;
        /// <summary>
        /// The backing field is located by name, so the command writes _connectOrDisconnect rather
        /// than the dropdown.
        /// </summary>
        public SetViewModelPropertyCommand GetSetConnectionOptionCommand(ConnectOrDisconnectOption newValue) =>
            new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_connectOrDisconnect)), Toy, toyVm => toyVm, newValue);
        
        #endregion
        protected override string PickInstrumentStepLabel => PromptingStrings.Select_the_instrument_to_connect_or_disconnect;

    }
}
