/*
 * Play toy that opens or closes a chosen watch window. The chosen action is kept in _openOrClose
 * and serialized after the base state. Users change it through a selector that sets the field by
 * name via a command. On play, GetPlay throws ArgumentNullException when no watch window is set.
 * Otherwise it shows or closes the window through WatchWindowManager and returns null, so no
 * command is queued.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

using System;
using System.Collections.Generic;
using System.Linq;

using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur]
    public class PlayWatchWindowViewModel : PlayToyWithDataViewModel<PlayWatchWindow, WatchWindowToy>
    {
        private ButtonValue? _selectDataForPlayToy;
        /// <summary>
        /// New instances start at default(OpenOrCloseOption), because the public constructor does
        /// not set this field.
        /// </summary>
        private OpenOrCloseOption _openOrClose;
        private SelectableValue<OpenOrCloseOption>? _openOrCloseDisplay;

        public PlayWatchWindowViewModel(PlayWatchWindow toy, IFacade facade) : base(toy, facade)
        {
        }

        /// <summary>
        /// Reads the action after the base state, matching Serialize.
        /// </summary>
        protected PlayWatchWindowViewModel(BlurSerializer s) : base(s)
        {
            _openOrClose = s.Read<OpenOrCloseOption>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_openOrClose);
        }

        /// <summary>
        /// The window is shown or closed immediately inside this method, which is why it returns no
        /// command.
        /// </summary>
        protected override ICommandBase? GetPlay()
        {
            if (Toy.GetData() == null)
            {
                throw new ArgumentNullException();
            }

            // Any value other than Open closes the window, so a new enum member would
            // fall into the close branch.
            if (_openOrClose == OpenOrCloseOption.Open)
            {
                WatchWindowManager.Show(Toy.GetData(), Facade);
            }
            else
            {
                WatchWindowManager.CloseWatchWindow(Toy.GetData());
            }
            return null;
        }

        [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, UI.BusinessLogic.Mapping.CompositeGroup.None, false, false, PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
        public ButtonValue? SelectDataForPlayToy => _selectDataForPlayToy ?? (_selectDataForPlayToy =
                GetDefaultPromptForData(() => Strings.Watch_Window,
                    () => PromptingStrings.Select_Watch_Window,
                    () => PropertyStrings.Set_Watch_Window_to_Show));

        /// <summary>
        /// Every OpenOrCloseOption value, rebuilt each time the property is read.
        /// </summary>
        static private IEnumerable<OpenOrCloseOption> OpenOrCloseOptions =>
            ((OpenOrCloseOption[])Enum.GetValues(typeof(OpenOrCloseOption)))
            .Cast<OpenOrCloseOption>();

        [Property(Group.None, true, 30, "SelectableValueLabelLeft", CompositeGroup.None, false, false)]
        public SelectableValue<OpenOrCloseOption> OpenOrCloseDisplay
        {
            get
            {
                if (_openOrCloseDisplay == null)
                {
                    // The selector reads _openOrClose directly. Names are translated from each
                    // value's localization key, and the selector is disabled while the toy is
                    // locked.
                    _openOrCloseDisplay = new SelectableValue<OpenOrCloseOption>(false,
                        () => OpenOrCloseOptions,
                        () => _openOrClose,
                        () => Strings.Action);

                    // CurrentSelection is read when the change fires, not when the selector is
                    // built.
                    _openOrCloseDisplay.OnUserChanged = () => GetSetOpenOrCloseCommand(_openOrCloseDisplay.CurrentSelection);
                    _openOrCloseDisplay.NamerFunc = type => type.GetLocalizationKey().Translate();
                    _openOrCloseDisplay.EnabledCheck = () => !Toy.Locked;
                }
                return _openOrCloseDisplay;
            }
        }

        /// <summary>
        /// The resolver returns the target view model itself, so the command sets _openOrClose by
        /// field name on that view model.
        /// </summary>
        public SetViewModelPropertyCommand GetSetOpenOrCloseCommand(OpenOrCloseOption newValue) =>
            new SetViewModelPropertyCommand(
                Facade,
                this.GetPropOrField(nameof(_openOrClose)),
                Toy,
                (IToyViewModel toyVm) => toyVm,
                newValue);
    }
}
