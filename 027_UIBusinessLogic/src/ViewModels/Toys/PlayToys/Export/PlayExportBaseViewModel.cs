/*
 * Base view model for play toys that export data. It keeps an ExportSettings object and an
 * export-everything flag, and serializes both after the base state. It exposes display properties:
 * the export-everything toggle, the target-selection wrapper, the save-behaviour selector, the
 * prompt-for-filename toggle and the output file button. Their edits go through commands against
 * Toy. On play, GetPlay checks the path, may ask for a file name through GetFileNameFromDialog,
 * stores that name in the settings, and then returns GetExportCommand. Subclasses override
 * GetExportCommand together with the dialog and target hooks. Most displays are built lazily on
 * first read. The export-everything toggle is built by CommonInit instead.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;

using System;
using System.Collections.Generic;
using System.Linq;


using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys.Export
{
    [Blur("PlayExportBaseViewModel", 1)]
    public abstract class PlayExportBaseViewModel<TPlayToy> : PlayToyViewModel<TPlayToy>
        where TPlayToy : PlayToyInputBucket
    {
        /// <summary>
        /// When true, ValidPlay holds even without child toys, and the target-selection wrapper is
        /// hidden. GetSetPromptForExportEverythingCommand refers to this field by name, so renaming
        /// it breaks that command.
        /// </summary>
        protected bool _exportEverything = false;
        private BoolValue? _exportEverythingDisplay;
        private PromptInputsWrapper? _thingsToExportWrapper;
        private SelectableValue<SaveBehaviorOption>? _outputOption;
        private BoolValue? _promptForFilenameDisplay;
        private ButtonValue? _outputFileNameDisplay;

        /// <summary>
        /// Defaults are an empty path, prompt for a file name, and a date-and-time prefix. Because
        /// prompting is on, the empty path does not stop GetPlay.
        /// </summary>
        private ExportSettings _exportSettings = new ExportSettings("", true, SaveBehaviorOption.DateAndTimePrefix);

        /// <summary>
        /// Steps the ThingsToExportWrapper prompt uses to pick export targets. They are requested
        /// each time the prompt runs.
        /// </summary>
        protected abstract IEnumerable<IPromptStep> SelectTargetsPromptStep();
        /// <summary>
        /// Filter used as the wrapper's ValidChild check when candidates are offered.
        /// </summary>
        protected abstract bool IsValidChildForExportWrapper(ICubbyViewModel cvm);
        public PlayExportBaseViewModel(TPlayToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Reads the flag and the settings only when the saved schema for this class is above zero.
        /// Otherwise the field initializers' defaults stay in place. This constructor does not call
        /// CommonInit, so the export-everything toggle is null until OnFacadeAssigned runs.
        /// </summary>
        protected PlayExportBaseViewModel(BlurSerializer s) : base(s)
        {
            if (s.GetSavedSchema(typeof(PlayExportBaseViewModel<TPlayToy>)) > 0)
            {
                _exportEverything = s.ReadBool();
                _exportSettings = (ExportSettings)s.ReadObject();
            }
        }

        /// <summary>
        /// Base state first, then the flag, then the settings object. This matches the read order
        /// in the serializing constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_exportEverything);
            s.Write(_exportSettings);
        }


        /// <summary>
        /// Deserialized instances get their export-everything toggle here, because their
        /// constructor skips CommonInit.
        /// </summary>
        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// Overrides should call this base version to keep the toggle. When the user changes the
        /// toggle, its BuildingValue is read at that moment and passed into a field-setting
        /// command.
        /// </summary>
        protected virtual void CommonInit()
        {
            _exportEverythingDisplay = new BoolValue(() => PropertyStrings.Export_Everything, DisplayPropertyTooltip.None)
            {
                DataSource = () => _exportEverything,
                OnUserChanged = () => GetSetPromptForExportEverythingCommand(_exportEverythingDisplay.BuildingValue),
            };
        }

        /// <summary>
        /// Example: with prompting off and the path "  ", an error is shown and
        /// OperationCanceledException is thrown. With prompting on and a blank dialog result, the
        /// same error and cancel follow. Otherwise the picked name is written straight into the
        /// settings, not through a command, and the export command is returned.
        /// </summary>
        protected override ICommandBase? GetPlay()
        {
            if (!ExportSettings.PromptForFileName && string.IsNullOrWhiteSpace(ExportSettings.OutputFilePath))
            {
                GarsaliaLightVmBase.Injector.GetInstance<Interfaces.IGarsaliaMessageBoxService>().ShowError(UI.Localization.PropertyStrings.PlaybackError, PropertyStrings.File_Path_Is_Not_Valid, string.Format(PropertyStrings.File_Path_Is_Not_Valid, Toy.Name));
                throw new OperationCanceledException();
            }

            if (ExportSettings.PromptForFileName)
            {
                var fileName = GetFileNameFromDialog();

                if (string.IsNullOrWhiteSpace(fileName))
                {
                    GarsaliaLightVmBase.Injector.GetInstance<Interfaces.IGarsaliaMessageBoxService>().ShowError(PropertyStrings.PlaybackError, PropertyStrings.File_Path_Is_Not_Valid, string.Format(PropertyStrings.File_Path_Is_Not_Valid, Toy.Name));
                    throw new OperationCanceledException();
                }

                ExportSettings.OutputFilePath = fileName;
            }
           
             return GetExportCommand();
        }

        /// <summary>
        /// The base returns null, so playing yields no command unless a subclass overrides this.
        /// </summary>
        protected virtual ICommandBase? GetExportCommand()
        {
            return null;
        }

        /// <summary>
        /// The base returns null. Unless overridden, GetPlay therefore cancels whenever
        /// PromptForFileName is true, and the file button never produces a command.
        /// </summary>
        protected virtual string? GetFileNameFromDialog()
        {
            return null;
        }

        /// <summary>
        /// Sets _exportEverything by field name on this view model, with Toy as the affected toy.
        /// </summary>
        public SetPropertyOrFieldCommand GetSetPromptForExportEverythingCommand(bool newValue) =>
        new SetPropertyOrFieldCommand(Facade,
            this,
            nameof(_exportEverything),
            newValue,
            Toy);

        /// <summary>
        /// The setter replaces the whole object. Display lambdas read ExportSettings each time they
        /// run, so they follow the replacement.
        /// </summary>
        public ExportSettings ExportSettings
        {
            get => _exportSettings;
            set => _exportSettings = value;
        }

        /// <summary>
        /// Example: with the flag false and no direct child toys of the data, play is invalid.
        /// </summary>
        public override bool ValidPlay => _exportEverything || Toy.GetData().GetDirectChildToys().Any();

        [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, UI.BusinessLogic.Mapping.CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Order = 15)]
        public BoolValue ExportEverythingDisplay => _exportEverythingDisplay;

        [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, false, 15, "WrappedPhysicalToyInputsDataTemplateWithoutXYZ", UI.BusinessLogic.Mapping.CompositeGroup.None, false, false)]
        public PromptInputsWrapper ThingsToExportWrapper
        {
            get
            {
                if (_thingsToExportWrapper == null)
                {
                    var holder = new ToyHolder<TPlayToy>();
                    holder.Toy = Toy;
                    // Built once and cached. It is visible only while _exportEverything is false,
                    // and SelectTargetsPromptStep supplies its prompt steps.
                    _thingsToExportWrapper = new PromptInputsWrapper(
                        Facade,
                        () => Toy.Yield(),
                        _ => Toy.GetData().YieldList(),
                        _ => SelectTargetsPromptStep(),
                        () => PropertyStrings.Export_Items,
                        () => PromptingStrings.Select_Objects)
                    {
                        ValidChild = IsValidChildForExportWrapper,
                        VisibilityCheck = () => !_exportEverything,
                    };
                }
                return _thingsToExportWrapper;
            }
        }

        [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 30, "SelectableValueLabelLeft", UI.BusinessLogic.Mapping.CompositeGroup.None, false, false)]
        public SelectableValue<SaveBehaviorOption> OutputOption
        {
            get
            {
                if (_outputOption == null)
                {
                    // The option list is rebuilt from every enum value on each call. The current
                    // value comes from ExportSettings.Option, and names come from each value's
                    // localization key.
                    _outputOption = new SelectableValue<SaveBehaviorOption>(false,
                    () => ((SaveBehaviorOption[])Enum.GetValues(typeof(SaveBehaviorOption))).OfType<SaveBehaviorOption>().ToList(), () => ExportSettings.Option, () => PropertyStrings.SaveBehavior, DisplayPropertyTooltip.None, null, val => val.GetLocalizationKey());
                    // The target settings object is resolved through the view model passed to the
                    // command. This is done by casting it to this type and reading its
                    // ExportSettings, rather than capturing one object.
                    _outputOption.OnUserChanged = () => new SetViewModelPropertyCommand(
                        Facade,
                        ExportSettings.GetPropOrField(nameof(ExportSettings.Option)),
                        Toy,
                            vm => ((PlayExportBaseViewModel<TPlayToy>)vm).ExportSettings,
                            OutputOption.CurrentSelection);

                    // The selector is disabled while the toy is locked.
                    _outputOption.EnabledCheck = () => !Toy.Locked;
                }
                return _outputOption;
            }
        }

        [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, UI.BusinessLogic.Mapping.CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Order = 40)]
        public BoolValue PromptForFilename
        {
            get
            {
                if (_promptForFilenameDisplay == null)
                {
                    _promptForFilenameDisplay = new BoolValue(() => PropertyStrings.Prompt_for_FileName, DisplayPropertyTooltip.None);
                    // The toggle shows the settings' prompt flag. Changes go through
                    // GetSetPromptForFilenameCommand.
                    _promptForFilenameDisplay.DataSource = () => ExportSettings.PromptForFileName;
                    _promptForFilenameDisplay.CommandWhenChanged = GetSetPromptForFilenameCommand;
                    _promptForFilenameDisplay.EnabledCheck = () => !Toy.Locked;
                }
                return _promptForFilenameDisplay;
            }
        }

        /// <summary>
        /// Maps each direct child toy to its view model through the view model manager. Returns an
        /// empty list when there are none.
        /// </summary>
        protected IEnumerable<IToyViewModel> GetSelectedVmsForExport()
        {
            if (Toy.GetData().GetDirectChildToys().Any())
            {
                return Toy.GetData().GetDirectChildToys().Select(t => Facade.ViewModelManager.ViewModelForToy(t)).ToList();
            }
            return new List<IToyViewModel>();
        }

        /// <summary>
        /// The resolver ignores its view model argument and always returns this instance's current
        /// ExportSettings.
        /// </summary>
        public SetViewModelPropertyCommand GetSetPromptForFilenameCommand(bool newValue) => new SetViewModelPropertyCommand(
                    Facade,
                    this.ExportSettings.GetPropOrField(nameof(ExportSettings.PromptForFileName)),
                    Toy,
                    (IToyViewModel vm) => ExportSettings,
                    newValue);

        [UI.BusinessLogic.Mapping.Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, UI.BusinessLogic.Mapping.CompositeGroup.None, false, false, PreferedTemplate = "CapsuleOverflowLabelLeft", Intersectable = false, Order = 30)]
        public ButtonValue OutputFilePathDisplay
        {
            get
            {
                if (_outputFileNameDisplay == null)
                {
                    // The label shows the stored path, or the Pick text when the path is empty. A
                    // click with a null or empty dialog result returns null, so no change is made.
                    _outputFileNameDisplay = new ButtonValue(() => PropertyStrings.FileName, () => GetProjectFileName(), DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                    {
                        OnUserClicked = () =>
                        {
                            var pickedFileName = GetFileNameFromDialog();
                            if (string.IsNullOrEmpty(pickedFileName))
                                return null;
                            return new SetViewModelPropertyCommand(
                                Facade,
                                ExportSettings.GetPropOrField(nameof(ExportSettings.OutputFilePath)),
                                Toy,
                                (IToyViewModel vm) => ExportSettings,
                                pickedFileName);
                        },
                        EnabledCheck = () => !Toy.Locked,
                    };
                    // Replaces the EnabledCheck set in the initializer. The button is also
                    // disabled while prompting is on, because GetPlay then takes the path from the
                    // dialog.
                    _outputFileNameDisplay.EnabledCheck = () => !Toy.Locked && !ExportSettings.PromptForFileName;
                }
                return _outputFileNameDisplay;
            }
        }

        /// <summary>
        /// Only null or empty paths show the Pick text. A whitespace-only path is shown as it is.
        /// </summary>
        private string GetProjectFileName()
        {
            if (string.IsNullOrEmpty(ExportSettings.OutputFilePath))
            {
                return Strings.Pick;
            }
            return ExportSettings.OutputFilePath;

        }
    }
}
