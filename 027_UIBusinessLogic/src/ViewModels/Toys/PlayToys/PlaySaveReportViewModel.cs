/*
 * Configures and runs a playback step that saves a selected report to a file. The report comes
 * from the data-selection button built by the base class. The file name is either asked for at
 * play time or fixed beforehand, and a save behavior is picked from a list. Setting changes go
 * through SetViewModelPropertyCommand objects from the GetSet methods. GetPlay hands the report,
 * behavior and name to ShowReportUserAction.SaveReportForToys.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using static UI.BusinessLogic.Helpers.ReflectionExtensions;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur("PlaySaveReportViewModel", 0)]
public class PlaySaveReportViewModel : PlayToyWithDataViewModel<PlaySaveReport, ReportToy>
{
    private ButtonValue? _selectDataForPlayToy;
    private BoolValue? _promptForFilenameDisplay;
    private ButtonValue? _reportFileNameDisplay;
    private SaveBehaviorOption _saveBehavior;
    private SelectableValue<SaveBehaviorOption>? _saveBehaviorDisplay;
    private bool _promptForFilename = true;
    private string _reportFileName = string.Empty;

    public PlaySaveReportViewModel(PlaySaveReport toy, IFacade facade)
        : base(toy, facade)
    {
    }

    /// <summary>
    /// Reads the fields in the same order Serialize writes them, after the base data, so the two
    /// must change together.
    /// </summary>
    protected PlaySaveReportViewModel(BlurSerializer s)
        : base(s)
    {
        _reportFileName = s.ReadString();
        _saveBehavior = s.Read<SaveBehaviorOption>();
        _promptForFilename = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_reportFileName);
        s.Write(_saveBehavior);
        s.Write(_promptForFilename);
    }

    protected override ICommandBase GetPlay()
    {
        // Without a selected report there is nothing to save, so play stops with an exception
        // before the file-name check.
        if (Toy.GetData() == null)
        {
            throw new ArgumentNullException();
        }

        // With prompting off, a blank fixed name shows an error and cancels the play.
        if (!_promptForFilename && string.IsNullOrWhiteSpace(_reportFileName))
        {
            Injector.GetInstance<IGarsaliaMessageBoxService>()
                .ShowError(PropertyStrings.PlaybackError, PropertyStrings.File_Path_Is_Not_Valid, string.Format(PropertyStrings.File_Path_Is_Not_Valid, Toy.Name));
            throw new OperationCanceledException();
        }

        // When prompting, an empty string is passed in place of the stored name, so a name kept
        // from earlier is not used.
        return ShowReportUserAction.SaveReportForToys(Facade, Toy.GetData(), _saveBehavior, _promptForFilename ? string.Empty : _reportFileName);
    }

    [Property(preferedTemplate: "CapsuleLabelLeft", order: 15)]
    public ButtonValue? SelectDataForPlayToy => _selectDataForPlayToy ??= GetDefaultPromptForData(() => Strings.Report, () => PromptingStrings.Select_Report, () => PropertyStrings.Set_Report_to_Save);

    [Property(preferedTemplate: "BoolEntryLabelLeft", order: 30)]
    public BoolValue? PromptForFilename =>
        _promptForFilenameDisplay ??= new BoolValue(() => PropertyStrings.Prompt_for_FileName, DisplayPropertyTooltip.None)
        {
            DataSource = () => _promptForFilename,
            CommandWhenChanged = GetSetPromptForFilenameCommand,
            EnabledCheck = () => !Toy.Locked
        };

    [Property(preferedTemplate: "CapsuleOverflowLabelLeft", order: 40, intersectable: false)]
    public ButtonValue? ReportFilenameDisplay =>
        _reportFileNameDisplay ??= new ButtonValue(() => PropertyStrings.FileName, GetReportFilename,
            DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
        {
            OnUserClicked = () =>
            {
                // The name comes from ShowReportUserAction for the selected report rather than
                // from a local dialog; an empty or null result returns no command and leaves the
                // setting unchanged.
                var filename = ShowReportUserAction.GenerateReportFileName(Facade, Toy.GetData(), string.Empty, false);
                if (string.IsNullOrEmpty(filename))
                {
                    return null;
                }
                return GetSetReportFilenameCommand(filename);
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
            // The new option is passed directly to GetSetSaveBehaviorCommand.
            CommandWhenChanged = GetSetSaveBehaviorCommand,
            EnabledCheck = () => !Toy.Locked
        };

    /// <summary>
    /// Each setter wraps the new value in a command aimed at the named field on this step instead
    /// of assigning it.
    /// </summary>
    public SetViewModelPropertyCommand GetSetPromptForFilenameCommand(bool newValue) => new(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_promptForFilename)), Toy, toyVm => toyVm, newValue);

    public SetViewModelPropertyCommand GetSetReportFilenameCommand(string newValue) => new(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_reportFileName)), Toy, toyVm => toyVm, newValue);

    public SetViewModelPropertyCommand GetSetSaveBehaviorCommand(SaveBehaviorOption newValue) => new(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_saveBehavior)), Toy, toyVm => toyVm, newValue);

    private string GetReportFilename()
    {
        // Shows the Pick text as the caption while no name is stored.
        return string.IsNullOrEmpty(_reportFileName) ? Strings.Pick : _reportFileName;
    }
}
