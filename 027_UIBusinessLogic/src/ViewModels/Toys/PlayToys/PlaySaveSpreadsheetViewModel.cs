/*
 * Configures and runs a play toy that saves a spreadsheet's data to a file. The view model holds
 * one SaveSpreadsheetSettings object, which is written and read after the base state, and exposes
 * lazily built display values whose readers and change commands all go through that object. When
 * played, GetPlay takes the toy's data and settles the target path, either from the stored path or
 * from a file dialog. It then adjusts the path for the chosen save behavior and returns a
 * SaveSpreadsheetCommand carrying the data, path and format. SaveSpreadsheetSettings is the
 * serializable holder of path, format, prompt flag and save behavior.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Data.Metrology.Spreadsheet;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Spreadsheet;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlaySaveSpreadsheetViewModel", 0)]
    public class PlaySaveSpreadsheetViewModel : PlayToyWithDataViewModel<PlaySaveSpreadsheet, SpreadsheetToy>
    {
        /// <summary>
        /// Shared by GetPlay and every display value. The field itself is readonly and only its
        /// properties change, so the lambdas below always read the current values.
        /// </summary>
        private readonly SaveSpreadsheetSettings _settings;
        private ButtonValue _selectDataForPlayToy;
        private BoolValue _promptForFilenameDisplay;
        private SelectableValue<SaveBehaviorOption> _saveBehaviorDisplay;
        private ButtonValue _reportFileNameDisplay;

        public PlaySaveSpreadsheetViewModel(PlaySaveSpreadsheet toy, IFacade facade, SaveSpreadsheetSettings settings)
            : base(toy, facade)
        {
            _settings = settings;
        }

        /// <summary>
        /// Deserializing constructor: the settings must be read right after the base state, in the
        /// same order Serialize writes them.
        /// </summary>
        protected PlaySaveSpreadsheetViewModel(BlurSerializer s) : base(s)
        {
            _settings = (SaveSpreadsheetSettings)s.ReadObject();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_settings);
        }

        protected override ICommandBase GetPlay()
        {
            // The data is fetched before any validation, so it is read even when play is then
            // cancelled.
            var data = Toy.GetData();

            // A fixed path is needed only when no prompt will supply one. A blank or whitespace
            // path then aborts play with an error box and OperationCanceledException. The default
            // settings (empty path, prompt on) pass this check.
            if (!_settings.PromptForFilename && String.IsNullOrWhiteSpace(_settings.Path))
            {
                Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(PropertyStrings.PlaybackError, PropertyStrings.File_Path_Is_Not_Valid,
                    string.Format(PropertyStrings.File_Path_Is_Not_Valid, Toy.Name));
                throw new OperationCanceledException();
            }

            // Starts from the stored format; the dialog below may replace it for this run only.
            var spreadsheetSaveFormat = _settings.SpreadsheetSaveFormat;

            if (_settings.PromptForFilename)
            {
                string fileName;
                // The chosen format overwrites only the local variable, while the chosen file name
                // is kept in the settings. A failed or cancelled pick aborts play in the same way
                // as a missing path.
                if (!SaveSpreadsheetUserAction.DidGenerateFileName(false, out fileName, out spreadsheetSaveFormat))
                {
                    Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(PropertyStrings.PlaybackError, PropertyStrings.File_Path_Is_Not_Valid,
                        string.Format(PropertyStrings.File_Path_Is_Not_Valid, Toy.Name));
                    throw new OperationCanceledException();
                }

                // Kept in the settings, so GetReportFilename shows this name afterwards.
                _settings.Path = fileName;
            }

            string path = _settings.Path;

            // Overwrite uses the path as it is. The other options go through
            // AugmentFileNameForSaveBehavior, which throws CommandFailureException when the path
            // has no directory part.
            if (_settings.SaveBehaviorOption != SaveBehaviorOption.Overwrite)
            {
                path = PlayToyExtensions.AugmentFileNameForSaveBehavior(_settings.SaveBehaviorOption, path);
            }

            return new SaveSpreadsheetCommand(Facade, data, path, spreadsheetSaveFormat);
        }

        [Property(Intersectable = true, Order = 15, PreferedTemplate = PreferedTemplates.CapsuleLabelLeft)]
        public ButtonValue SelectDataForPlayToy
        {
            get
            {
                // Built once and cached; the label and prompt texts are passed as lambdas rather
                // than as strings.
                return _selectDataForPlayToy ?? (_selectDataForPlayToy = GetDefaultPromptForData(() => Strings.Spreadsheet,
                    () => PromptingStrings.Select_Spreadsheet, () => PromptingStrings.Set_Spreadsheet_To_Save));
            }
        }

        [Property(Order = 30, PreferedTemplate = PreferedTemplates.BoolEntryLabelLeft)]
        public BoolValue PromptForFilename
        {
            get
            {
                if (_promptForFilenameDisplay == null)
                {
                    _promptForFilenameDisplay = new BoolValue(() => PropertyStrings.Prompt_for_FileName);
                    _promptForFilenameDisplay.DataSource = () => _settings.PromptForFilename;
                    // The selector casts whichever view model it receives to
                    // PlaySaveSpreadsheetViewModel to reach its _settings, so that object must be
                    // of this type. nameof keeps the member name in step with the property.
                    _promptForFilenameDisplay.CommandWhenChanged = newValue => new SetViewModelPropertyCommand(Facade, _settings.GetPropOrField(nameof(SaveSpreadsheetSettings.PromptForFilename)), Toy, toyVm => ((PlaySaveSpreadsheetViewModel)toyVm)._settings, newValue);
                    _promptForFilenameDisplay.EnabledCheck = () => !Toy.Locked;
                }

                return _promptForFilenameDisplay;
            }
        }

        [Property(Intersectable = true, Order = 20, PreferedTemplate = PreferedTemplates.SelectableValueLabelLeft)]
        public SelectableValue<SaveBehaviorOption> SaveBehaviorDisplay
        {
            get
            {
                if (_saveBehaviorDisplay == null)
                {
                    // The choices are every SaveBehaviorOption value in enum order, each named
                    // through its localization key. The current choice is read from the settings
                    // on each call.
                    _saveBehaviorDisplay = new SelectableValue<SaveBehaviorOption>(false,
                                                                     () => Enum.GetValues(typeof(SaveBehaviorOption)).OfType<SaveBehaviorOption>().ToList(),
                                                                     () => _settings.SaveBehaviorOption,
                                                                     () => PropertyStrings.SaveBehavior, DisplayPropertyTooltip.None, null, val => EnumHelper.GetLocalizationKey(val));

                    // Same pattern as PromptForFilename: the new value goes through a command on
                    // the settings rather than straight into the field.
                    _saveBehaviorDisplay.CommandWhenChanged
                        = val => new SetViewModelPropertyCommand(Facade, _settings.GetPropOrField(nameof(SaveSpreadsheetSettings.SaveBehaviorOption)), Toy, toyVm => ((PlaySaveSpreadsheetViewModel)toyVm)._settings, val);

                    _saveBehaviorDisplay.EnabledCheck = () => !Toy.Locked;
                }

                return _saveBehaviorDisplay;
            }
        }

        [Property(Intersectable = false, Order = 40, PreferedTemplate = PreferedTemplates.CapsuleOverflowLabelLeft)]
        public ButtonValue ReportFilenameDisplay
        {
            get
            {
                if (_reportFileNameDisplay == null)
                {
                    _reportFileNameDisplay = new ButtonValue(() => PropertyStrings.FileName, GetReportFilename, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                    {
                        OnUserClicked = () =>
                        {
                            string newFilePath;
                            SpreadsheetSaveFormat saveFormat;
                            // No command is built when no file is picked.
                            if (!SaveSpreadsheetUserAction.DidGenerateFileName(false, out newFilePath, out saveFormat))
                            {
                                return null;
                            }

                            // The path and the format are set by two separate commands, grouped
                            // into one MultiCommand labelled Set_Filename so that they change
                            // together.
                            var setPathCommand = new SetViewModelPropertyCommand(Facade, _settings.GetPropOrField(nameof(SaveSpreadsheetSettings.Path)), Toy, toyVm => ((PlaySaveSpreadsheetViewModel)toyVm)._settings, newFilePath);
                            var setFormatCommand = new SetViewModelPropertyCommand(Facade, _settings.GetPropOrField(nameof(SaveSpreadsheetSettings.SpreadsheetSaveFormat)), Toy, toyVm => ((PlaySaveSpreadsheetViewModel)toyVm)._settings, saveFormat);

                            return MultiCommand.CreateForUnexecutedCommands(new List<ICommandBase> { setPathCommand, setFormatCommand },
                                CommandStrings.Set_Filename);
                        },
                        EnabledCheck = () => !Toy.Locked
                    };

                    // This assignment replaces the EnabledCheck from the initializer. The file
                    // button is therefore usable only when the toy is unlocked and prompting is
                    // off, because a prompt supplies the name at play time.
                    _reportFileNameDisplay.EnabledCheck = () => !Toy.Locked && !_settings.PromptForFilename;
                }

                return _reportFileNameDisplay;
            }
        }

        /// <summary>
        /// Returns the stored path when it is non-empty, otherwise the Pick label. A
        /// whitespace-only path is still shown here, although GetPlay rejects it when prompting is
        /// off.
        /// </summary>
        private string GetReportFilename()
        {
            if (!String.IsNullOrEmpty(_settings.Path))
            {
                return _settings.Path;
            }

            return Strings.Pick;
        }
    }

    [Blur("SaveSpreadsheetSettings", 0)]
    public class SaveSpreadsheetSettings : IBlurSerializable
    {
        public string Path { get; set; }
        public SpreadsheetSaveFormat SpreadsheetSaveFormat { get; set; }
        public bool PromptForFilename { get; set; }
        public SaveBehaviorOption SaveBehaviorOption { get; set; }

        public SaveSpreadsheetSettings(string path, SpreadsheetSaveFormat spreadsheetSaveFormat, bool promptForFilename, SaveBehaviorOption saveBehaviorOption)
        {
            Path = path;
            SpreadsheetSaveFormat = spreadsheetSaveFormat;
            PromptForFilename = promptForFilename;
            SaveBehaviorOption = saveBehaviorOption;
        }

        public static SaveSpreadsheetSettings CreateNewDefault()
        {
            // The path is empty and prompting is on, so a new toy asks for a file when played
            // instead of failing the path check. The format is Csv and the behavior is Overwrite.
            return new SaveSpreadsheetSettings(string.Empty, SpreadsheetSaveFormat.Csv, true, SaveBehaviorOption.Overwrite);
        }

        /// <summary>
        /// C# evaluates arguments left to right, so the fields are read in exactly the order
        /// Serialize writes them: path, format, prompt flag, save behavior.
        /// </summary>
        protected SaveSpreadsheetSettings(BlurSerializer s)
            : this(s.ReadString(), s.Read<SpreadsheetSaveFormat>(), s.ReadBool(), s.Read<SaveBehaviorOption>())
        {
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(Path);
            s.Write(SpreadsheetSaveFormat);
            s.Write(PromptForFilename);
            s.Write(SaveBehaviorOption);
        }
    }
}
