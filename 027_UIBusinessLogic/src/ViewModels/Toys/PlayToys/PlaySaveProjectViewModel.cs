/*
 * Configures and runs a playback step that saves the current project to a file. The user either
 * lets the step ask for a file name when it plays, or picks one in advance through the file-name
 * button, and also chooses a save behavior. Edits to these settings go through
 * SetViewModelPropertyCommand objects built by the GetSet methods, while the display objects read
 * the fields back through lambdas. At play time GetPlay checks the settings, may open the save
 * dialog, and returns a SaveProjectFileCommand built from the stored name and behavior.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using static UI.BusinessLogic.Helpers.ReflectionExtensions;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur("PlaySaveProjectViewModel", 0)]
public class PlaySaveProjectViewModel : PlayToyViewModel<PlaySaveProject>
{
    private BoolValue? _promptForFilenameDisplay;
    private ButtonValue? _projectFileNameDisplay;
    private SaveBehaviorOption _saveBehavior;
    private SelectableValue<SaveBehaviorOption>? _saveBehaviorDisplay;
    /// <summary>
    /// Starts true, so a new step prompts at play time and counts as valid even with the empty name
    /// below.
    /// </summary>
    private bool _promptForFilename = true;
    private string _projectFileName = string.Empty;

    public PlaySaveProjectViewModel(PlaySaveProject toy, IFacade facade)
        : base(toy, facade)
    {
    }

    /// <summary>
    /// Reads the fields in the same order Serialize writes them, after the base data; changing one
    /// side without the other would misread saved steps.
    /// </summary>
    protected PlaySaveProjectViewModel(BlurSerializer s)
        : base(s)
    {
        _projectFileName = s.ReadString();
        _saveBehavior = s.Read<SaveBehaviorOption>();
        _promptForFilename = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_projectFileName);
        s.Write(_saveBehavior);
        s.Write(_promptForFilename);
    }

    /// <summary>
    /// A step can play when it prompts, or when its fixed name has non-blank text; with prompting
    /// off and a name of only spaces it cannot.
    /// </summary>
    public override bool ValidPlay => _promptForFilename || !string.IsNullOrWhiteSpace(_projectFileName);

    protected override ICommandBase GetPlay()
    {
        // Same condition as ValidPlay: an error is shown, and the cancel exception stops the play
        // instead of saving to a blank path.
        if (!_promptForFilename && string.IsNullOrWhiteSpace(_projectFileName))
        {
            Injector.GetInstance<IGarsaliaMessageBoxService>()
                .ShowError(PropertyStrings.PlaybackError, PropertyStrings.File_Path_Is_Not_Valid, string.Format(PropertyStrings.File_Path_Is_Not_Valid, Toy.Name));
            throw new OperationCanceledException();
        }

        if (_promptForFilename)
        {
            // The dialog result is written straight into the field rather than through a command,
            // so the chosen path stays on the step; a cancelled dialog gives null and falls into
            // the error below.
            _projectFileName = GetSelectedProjectFile();
            if (string.IsNullOrWhiteSpace(_projectFileName))
            {
                Injector.GetInstance<IGarsaliaMessageBoxService>()
                    .ShowError(PropertyStrings.PlaybackError, PropertyStrings.File_Path_Is_Not_Valid, string.Format(PropertyStrings.File_Path_Is_Not_Valid, Toy.Name));
                throw new OperationCanceledException();
            }
        }

        return new SaveProjectFileCommand(Facade, _projectFileName, false, _saveBehavior);
    }

    [Property(preferedTemplate: "BoolEntryLabelLeft", order: 30)]
    public BoolValue? PromptForFilename =>
        _promptForFilenameDisplay ??= new BoolValue(() => PropertyStrings.Prompt_for_FileName, DisplayPropertyTooltip.None)
        {
            DataSource = () => _promptForFilename,
            CommandWhenChanged = GetSetPromptForFilenameCommand,
            EnabledCheck = () => !Toy.Locked
        };

    /// <summary>
    /// Clicking opens the same save dialog, and a cancelled dialog returns no command, so nothing
    /// changes; the button is active only when prompting is off and the step is unlocked.
    /// </summary>
    [Property(preferedTemplate: "CapsuleOverflowLabelLeft", order: 40, intersectable: false)]
    public ButtonValue? ProjectFilenameDisplay =>
        _projectFileNameDisplay ??= new ButtonValue(() => PropertyStrings.FileName, GetProjectFileName,
            DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
        {
            OnUserClicked = () =>
            {
                var filename = GetSelectedProjectFile();
                if (filename == null)
                {
                    return null;
                }
                return GetSetProjectFilenameCommand(filename);
            },
            EnabledCheck = () => !_promptForFilename && !Toy.Locked
        };

    [Property(preferedTemplate: "SelectableValueLabelLeft", colMinWidth: 20)]
    public SelectableValue<SaveBehaviorOption> SaveBehaviorDisplay =>
        _saveBehaviorDisplay ??= new SelectableValue<SaveBehaviorOption>(false,
            () => Enum.GetValues(typeof(SaveBehaviorOption)).OfType<SaveBehaviorOption>().ToList(),
            () => _saveBehavior,
            () => PropertyStrings.SaveBehavior,
            namer: valueItem => valueItem.GetLocalizationKey())
        {
            OnUserChanged = () => GetSetSaveBehaviorCommand(_saveBehaviorDisplay.CurrentSelection),
            EnabledCheck = () => !Toy.Locked
        };

    /// <summary>
    /// Each setter wraps the new value in a command aimed at the named field on this step rather
    /// than assigning it directly.
    /// </summary>
    public SetViewModelPropertyCommand GetSetPromptForFilenameCommand(bool newValue) => new(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_promptForFilename)), Toy, toyVm => toyVm, newValue);

    public SetViewModelPropertyCommand GetSetProjectFilenameCommand(string newValue) => new(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_projectFileName)), Toy, toyVm => toyVm, newValue);

    public SetViewModelPropertyCommand GetSetSaveBehaviorCommand(SaveBehaviorOption newValue) => new(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_saveBehavior)), Toy, toyVm => toyVm, newValue);

    private string GetProjectFileName()
    {
        // Shows the Pick text as the caption while no name is stored; a name of only spaces is
        // shown as it is.
        return string.IsNullOrEmpty(_projectFileName) ? Strings.Pick : _projectFileName;
    }

    private string? GetSelectedProjectFile()
    {
        ISaveFileService saveFileService = Injector.GetInstance<ISaveFileService>();
        // The dialog is set up afresh on every call, with an untitled .sai default name and no
        // overwrite question.
        saveFileService.FileName = Strings.Untitled + ".sai";
        saveFileService.DefaultExt = ".sai*";//used so that we get -1 in the file Filter index if file name ends with any character
        saveFileService.Filter = Strings.Inspire_Files + " (*.sai)|*.sai";
        saveFileService.IgnoreLockStatus = true;
        saveFileService.OverwritePrompt = false;

        // Only an explicit true from the dialog yields a name; false or null returns null.
        if (saveFileService.ShowDialog() == true)
        {
            return saveFileService.FileName;
        }

        return null;
    }
}
