/*
 * Drives a rich-text formatting toolbar for drawing annotations whose rich text boxes are held in
 * SelectedTextBoxes. Callers change that dictionary and then call RespondToSelectionChanged. That
 * call re-subscribes to each selected annotation's lock-change event and raises property changes
 * so bindings re-read ToolBarEnabled and every command property. Each command property picks its
 * source by selection count: one box uses that box's own Telerik command, several get a Multi
 * command built over the whole dictionary and Facade, and none gives null. The class also offers
 * fixed and custom fields to insert, and opens a dialog for adding a custom field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.RichTextBoxCommands;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Reporting.Wpf.Helpers;
using UI.Reporting.Wpf.Views;

namespace UI.Reporting.Wpf.ViewModels
{
    public class DrawingTextBoxToolbarViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolved once from the injector when the type is first used, and shared by all
        /// instances; here it only supplies the custom field list.
        /// </summary>
        private static readonly IGarsaliaRichTextBoxHelper _rtbHelper = GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaRichTextBoxHelper>();

        /// <summary>
        /// Holds one lock-change subscription per selected annotation. They are disposed and
        /// replaced on every selection change, so annotations that are no longer selected stop
        /// refreshing the toolbar.
        /// </summary>
        private readonly List<IDisposable> _selectedLockChangedTokens = new List<IDisposable>();

        /// <summary>
        /// False as soon as any selected annotation is locked. An empty selection gives true,
        /// because Any is false on an empty sequence.
        /// </summary>
        public bool ToolBarEnabled => !SelectedTextBoxes.Keys.Any(vm => vm.Locked);

        public DrawingSelectionManager SelectionManager { get; set; }

        /// <summary>
        ///     Selected drawing annotations and their rich text boxes
        /// </summary>
        public readonly Dictionary<DrawingAnnotation, RadRichTextBox> SelectedTextBoxes = new Dictionary<DrawingAnnotation, RadRichTextBox>();

        /// <summary>
        /// Word processor toolbar for current selected textbox
        /// </summary>
        public DrawingTextBoxToolbarViewModel() : base(true, true, true, true, null)
        {
            // Each field takes a lambda that runs when the value is read, so it picks up the
            // current settings and units. A blank or whitespace job name, part number or serial
            // number shows "<Unset>".
            StaticFields = new List<RtbField>
            {
                new RtbPageField(() => "#"),
                new RtbPageTotalField(() => "#"),
                new RtbDateField(),
                new RtbTimeField(),
                new RtbUsernameField(() => Facade.Settings.UserName),
                new RtbJobNameField(() => string.IsNullOrWhiteSpace(Facade.Settings.JobName)? "<Unset>" : Facade.Settings.JobName),
                new RtbPartNumberField(() => string.IsNullOrWhiteSpace(Facade.Settings.PartNumber)? "<Unset>" : Facade.Settings.PartNumber),
                new RtbSerialNumberField(() => string.IsNullOrWhiteSpace(Facade.Settings.SerialNumber)? "<Unset>" : Facade.Settings.SerialNumber),
                new RtbLengthUnitsField(()=>
                    Facade.Building.Converter.DisplayFormatter.LengthUnits.GetLocalizationKey().Translate()
                ),
                new RtbAngleUnitsField(()=>
                    Facade.Building.Converter.DisplayFormatter.AngleUnits.GetLocalizationKey().Translate()
                ),
            };
        }

        public List<RtbField> StaticFields { get; }

        
        

        public List<RtbCustomUserField> CustomFields
        {
            get
            {
                // Builds a fresh list on every read. This is why raising CustomFields after
                // AddCustomField lets bindings see the new field.
                return _rtbHelper.GetAllCustomFields(Facade).Select(dataFieldToy => new RtbCustomUserField(dataFieldToy.Info)).ToList();
            }
        }

        /// <summary>
        /// Must run after SelectedTextBoxes changes. The old tokens are disposed and cleared before
        /// new ones are registered, so no handler from the previous selection survives.
        /// </summary>
        public void RespondToSelectionChanged()
        {
            _selectedLockChangedTokens.ForEach(t => t.Dispose());
            _selectedLockChangedTokens.Clear();
            // Registers through each annotation's view model event manager, with
            // UpdateToolbarAvailability as the handler, so locking or unlocking one box refreshes
            // the toolbar.
            _selectedLockChangedTokens.AddRange(
                SelectedTextBoxes.Keys.Select(vm => vm.GetViewModel(Facade).EventManager.Register(ToyVmEvent.LockChanged, UpdateToolbarAvailability))
                );
            // Refreshes at once, because the selection itself changed even if no lock event ever
            // fires.
            UpdateToolbarAvailability();
        }

        private void UpdateToolbarAvailability ()
        {
            // Raising change on the command properties makes bindings call their getters again.
            // For example, going from one selected box to two swaps that box's own
            // ToggleBoldCommand for a new MultiToggleBoldCommand.
            RaisePropertyChanged(nameof(ToolBarEnabled));
            RaisePropertyChanged(nameof(ToggleBoldCommand));
            RaisePropertyChanged(nameof(ToggleItalicCommand));
            RaisePropertyChanged(nameof(ToggleUnderlineCommand));
            RaisePropertyChanged(nameof(ChangeFontFamilyCommand));
            RaisePropertyChanged(nameof(ChangeFontSizeCommand));
            RaisePropertyChanged(nameof(ChangeTextAlignmentCommand));
            RaisePropertyChanged(nameof(ChangeFontForeColorCommand));
        }

        public RichTextBoxCommandBase ToggleBoldCommand
        {
            get
            {
                // With one box the command acts on that box's own document. With two or more, a
                // Multi command is built. With zero, the branch falls through to null.
                if (SelectedTextBoxes.Count == 1)
                    return SelectedTextBoxes.First().Value.Commands.ToggleBoldCommand;
                else if (SelectedTextBoxes.Count > 1)
                {
                    // A new instance is created on every read, and it wraps the live dictionary
                    // rather than a snapshot of it.
                    return new MultiToggleBoldCommand(SelectedTextBoxes, Facade);
                }

                // this has the effect of entirely disabling the tool bar
                return null;
            }

        }

        public RichTextBoxCommandBase ToggleItalicCommand
        {
            get
            {
                if (SelectedTextBoxes.Count == 1)
                    return SelectedTextBoxes.First().Value.Commands.ToggleItalicCommand;
                else if (SelectedTextBoxes.Count > 1)
                {
                    return new MultiToggleItalicCommand(SelectedTextBoxes, Facade);
                }

                // this has the effect of entirely disabling the tool bar
                return null;
            }
        }

        public RichTextBoxCommandBase ToggleUnderlineCommand
        {
            get
            {
                if (SelectedTextBoxes.Count == 1)
                    return SelectedTextBoxes.First().Value.Commands.ToggleUnderlineCommand;
                else if (SelectedTextBoxes.Count > 1)
                {
                    return new MultiToggleUnderlineCommand(SelectedTextBoxes, Facade);
                }

                // this has the effect of entirely disabling the tool bar
                return null;
            }
        }

        public RichTextBoxCommandBase ChangeTextAlignmentCommand
        {
            get
            {
                if (SelectedTextBoxes.Count == 1)
                    return SelectedTextBoxes.First().Value.Commands.ChangeTextAlignmentCommand;
                else if (SelectedTextBoxes.Count > 1)
                {
                    return new MultiChangeTextAlignmentCommand(SelectedTextBoxes, Facade);
                }

                // this has the effect of entirely disabling the tool bar
                return null;
            }
        }

        public RichTextBoxCommandBase ChangeFontFamilyCommand
        {
            get
            {
                if (SelectedTextBoxes.Count == 1)
                    return SelectedTextBoxes.First().Value.Commands.ChangeFontFamilyCommand;
                else if (SelectedTextBoxes.Count > 1)
                {
                    return new MultiChangeFontFamilyCommand(SelectedTextBoxes, Facade);
                }

                // this has the effect of entirely disabling the tool bar
                return null;
            }
        }

        public RichTextBoxCommandBase ChangeFontSizeCommand
        {
            get
            {
                if (SelectedTextBoxes.Count == 1)
                    return SelectedTextBoxes.First().Value.Commands.ChangeFontSizeCommand;
                else if (SelectedTextBoxes.Count > 1)
                {
                    return new MultiChangeFontSizeCommand(SelectedTextBoxes, Facade);
                }

                // this has the effect of entirely disabling the tool bar
                return null;
            }
        }

        public RichTextBoxCommandBase ChangeFontForeColorCommand
        {
            get
            {
                // Unlike the other commands, even a single selected box gets the Multi command
                // here, so the count only decides between that command and null.
                if (SelectedTextBoxes.Count > 0)
                    return new MultiChangeFontForeColorCommand(SelectedTextBoxes, Facade);

                // this has the effect of entirely disabling the tool bar
                return null;
            }
        }

        public async Task<DataFieldToy> AddCustomField(ICommandRunner overrideCommandRunner = null)
        {
            // The dialog's owner is the first open DrawingWindowView. If there is no such window,
            // or Application.Current is null, the owner is null.
            var newFieldVm = new AddCustomFieldViewModel(Facade, Application.Current?.Windows.OfType<DrawingWindowView>().FirstOrDefault());
            await newFieldVm.Show();

            // Raised only after the dialog's Show task completes, so CustomFields is rebuilt from
            // the helper once the dialog has finished.
            RaisePropertyChanged(nameof(CustomFields));
            return newFieldVm.NewField;
        }
    }
}
