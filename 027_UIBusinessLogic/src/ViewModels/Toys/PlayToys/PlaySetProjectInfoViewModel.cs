/*
 * Drives a play step that copies four project values (user name, job name, part number, serial
 * number) into the shared project settings, or, when prompting is on, opens the project info
 * dialog instead. The four strings are loaded from the settings at construction and overwritten
 * from them each time the settings raise their change event. User edits go through commands that
 * set this view model's own fields, and the settings change only when GetPlay builds commands for
 * the values that differ. The values and the prompt flag are saved in a fixed order, and the event
 * subscription is removed on dispose.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
  [Blur("PlaySetProjectInfoViewModel", 1)]
  public class PlaySetProjectInfoViewModel : PlayToyViewModel<PlaySaveProjectInfo>
  {
    #region Fields

    /// <summary>
    /// Defaults to true, so a view model loaded from a schema 0 save, which has no stored flag,
    /// opens the dialog when played.
    /// </summary>
    private bool _promptForInfo = true;
    private BoolValue _promptForInfoDisplay;

    private string _userName;
    private TextValue _userNameDisplay;

    private string _jobName;
    private TextValue _jobNameDisplay;

    private string _partNumber;
    private TextValue _partNumberDisplay;

    private string _serialNumber;
    private TextValue _serialNumberDisplay;
    #endregion

    #region Serialization

    /// <summary>
    /// Reads fields in the same order Serialize writes them: user name, part number, job name,
    /// serial number, then the prompt flag. Changing either order corrupts loading of existing
    /// saves.
    /// </summary>
    protected PlaySetProjectInfoViewModel(BlurSerializer s) : base(s)
    {
      var version = s.GetSavedSchema<PlaySetProjectInfoViewModel>(this);

      _userName = s.ReadString();
      _partNumber = s.ReadString();
      _jobName = s.ReadString();
      _serialNumber = s.ReadString();

      // Schema 0 saves hold four extra bools after the strings. They are read and discarded only
      // to move the reader past them, since those values now come from the settings.
      if (version < 1) // some values used to be in the project info settings and will need to be read from the settings on load.
      {
        s.ReadBool();
        s.ReadBool();
        s.ReadBool();
        s.ReadBool();
      }

      // new values
      if (s.GetSavedSchema<PlaySetProjectInfoViewModel>(this) > 0)
        _promptForInfo = s.ReadBool();
    }

    /// <summary>
    /// The write order here must match the read order in the serialization constructor above.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
      base.Serialize(s);

      s.Write(_userName);
      s.Write(_partNumber);
      s.Write(_jobName);
      s.Write(_serialNumber);
      s.Write(_promptForInfo);
    }
    #endregion

    #region Constructor

    public PlaySetProjectInfoViewModel(PlaySaveProjectInfo toy, IFacade facade) : base(toy, facade)
    {
      // Subscribed only in this constructor and removed in OnDispose.
      Facade.Settings.ProjectSettingsChanged += OnProjectInfoChangedHandler;

      SetProjectInfoData();
    }

    private void SetProjectInfoData()
    {
      _userName = Facade.Settings.UserName;
      _jobName = Facade.Settings.JobName;
      _partNumber = Facade.Settings.PartNumber;
      _serialNumber = Facade.Settings.SerialNumber;
    }
    #endregion

    #region Overrides

    /// <summary>
    /// When prompting is on, shows the project info dialog, blocks on Wait until it finishes and
    /// returns no command. Otherwise adds a settings command only for each stored value that
    /// differs from the current setting. For example, if only the job name differs, the result
    /// wraps one command, and if none differ it is null, so nothing runs.
    /// </summary>
    protected override ICommandBase GetPlay()
    {
      var commands = new List<ICommandBase>();

      if (_promptForInfo)
      {
        new ProjectInfoViewModel(Facade, true).Show().Wait();
        return null;
      }

      if (_userName != Facade.Settings.UserName)
        commands.Add(GetSetUserNameSettingsCommand(Facade, _userName));

      if (_jobName != Facade.Settings.JobName)
        commands.Add(GetSetJobNameSettingsCommand(Facade, _jobName));

      if (_partNumber != Facade.Settings.PartNumber)
        commands.Add(GetSetPartNumberSettingsCommand(Facade, _partNumber));

      if (_serialNumber != Facade.Settings.SerialNumber)
        commands.Add(GetSetSerialNumberSettingsCommand(Facade, _serialNumber));

      return commands.Any() ? MultiCommand.CreateForUnexecutedCommands(commands, Strings.Set_Project_Info) : null;
    }

    /// <summary>
    /// Reloads all four values from the settings, overwriting any edits held in the fields, then
    /// refreshes the job name, part number and serial number displays that have already been
    /// created.
    /// </summary>
    private void OnProjectInfoChangedHandler(object sender, EventArgs e)
    {
      SetProjectInfoData();

      _jobNameDisplay?.ProcessorRefresh();
      _partNumberDisplay?.ProcessorRefresh();
      _serialNumberDisplay?.ProcessorRefresh();
    }
    #endregion

    #region Display properties


    /// <summary>
    /// Each display is built on first access and cached in its backing field. Its OnUserChanged
    /// returns a command rather than writing the field directly.
    /// </summary>
    [Property(Group = Group.None, Order = 30, PreferedTemplate = PreferedTemplates.BoolEntryLabelLeft)]
    public BoolValue PromptForInfo =>
      _promptForInfoDisplay ?? (_promptForInfoDisplay = new BoolValue(() => PropertyStrings.Prompt_To_Set)
      {
        DataSource = () => _promptForInfo,
        OnUserChanged = () => GetSetPromptUserForInfoCommand(Facade, _promptForInfoDisplay.BuildingValue)
      });

    /// <summary>
    /// The four text displays are hidden while prompting is on, since GetPlay ignores their values
    /// then, and cannot be edited while the toy is locked.
    /// </summary>
    [Property(Group = Group.None, IsBrowsable = true, Order = 35, Composite = CompositeGroup.PlaySetUserName)]
    public ITextValue UserNameDisplay =>
      _userNameDisplay ?? (_userNameDisplay = new TextValue(() => Facade, () => PropertyStrings.User_Name)
      {
        DataSource = () => _userName,
        VisibilityCheck = () => !_promptForInfo,
        EnabledCheck = () => !Toy.Locked,
        OnUserChanged = () => GetSetUserNameViewModelCommand(Facade, _userNameDisplay.BuildingValue)
      });
    
    [Property(Group = Group.None, IsBrowsable = true, Order = 40, Composite = CompositeGroup.PlaySetJobName)]
    public ITextValue JobNameDisplay =>
      _jobNameDisplay ?? (_jobNameDisplay = new TextValue(() => Facade, () => PropertyStrings.Job_Name)
      {
        DataSource = () => _jobName,
        VisibilityCheck = () => !_promptForInfo,
        EnabledCheck = () => !Toy.Locked,
        OnUserChanged = () => GetSetJobNameViewModelCommand(Facade, _jobNameDisplay.BuildingValue)
      });

    [Property(Group = Group.None, IsBrowsable = true, Order = 45, Composite = CompositeGroup.PlaySetPartNumber)]
    public ITextValue PartNumberDisplay =>
      _partNumberDisplay ?? (_partNumberDisplay = new TextValue(() => Facade, () => PropertyStrings.Part_Number)
      {
        DataSource = () => _partNumber,
        VisibilityCheck = () => !_promptForInfo,
        EnabledCheck = () => !Toy.Locked,
        OnUserChanged = () => GetSetPartNumberViewModelCommand(Facade, _partNumberDisplay.BuildingValue)
      });

    [Property(Group = Group.None, IsBrowsable = true, Order = 50, Composite = CompositeGroup.PlaySetSerialNumber)]
    public ITextValue SerialNumberDisplay =>
      _serialNumberDisplay ?? (_serialNumberDisplay = new TextValue(() => Facade, () => PropertyStrings.Serial_Number)
      {
        DataSource = () => _serialNumber,
        VisibilityCheck = () => !_promptForInfo,
        EnabledCheck = () => !Toy.Locked,
        OnUserChanged = () => GetSetSerialNumberViewModelCommand(Facade, _serialNumberDisplay.BuildingValue)
      });
    #endregion

    #region Commands
    
    /// <summary>
    /// The view model commands find the target member by its field name through GetPropOrField, so
    /// renaming a backing field requires no edit here, since nameof tracks it.
    /// </summary>
    public ICommandBase GetSetPromptUserForInfoCommand(IFacade facade, bool promptUser)
      => new SetViewModelPropertyCommand(facade, this.GetPropOrField(nameof(_promptForInfo)), Toy, vm => vm, promptUser);

    public ICommandBase GetSetUserNameViewModelCommand(IFacade facade, string userName)
      => new SetViewModelPropertyCommand(facade, this.GetPropOrField(nameof(_userName)), Toy, toyVm => toyVm, userName);

    /// <summary>
    /// Settings commands set the named property on facade.Settings. GetPlay alone issues them, and
    /// the display edits never do.
    /// </summary>
    public ICommandBase GetSetUserNameSettingsCommand(IFacade facade, string userName)
      => new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(IProjectSettings.UserName), userName);

    public ICommandBase GetSetPartNumberViewModelCommand(IFacade facade, string partNumber)
      => new SetViewModelPropertyCommand(facade, this.GetPropOrField(nameof(_partNumber)), Toy, toyVm => toyVm, partNumber);

    public ICommandBase GetSetPartNumberSettingsCommand(IFacade facade, string partNumber)
      => new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(IProjectSettings.PartNumber), partNumber);

    public ICommandBase GetSetJobNameViewModelCommand(IFacade facade, string jobName)
      => new SetViewModelPropertyCommand(facade, this.GetPropOrField(nameof(_jobName)), Toy, toyVm => toyVm, jobName);

    public ICommandBase GetSetJobNameSettingsCommand(IFacade facade, string jobName)
      => new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(IProjectSettings.JobName), jobName);

    public ICommandBase GetSetSerialNumberSettingsCommand(IFacade facade, string serialNumber)
      => new SetPropertyOrFieldCommand(facade, facade.Settings, nameof(IProjectSettings.SerialNumber), serialNumber);

    public ICommandBase GetSetSerialNumberViewModelCommand(IFacade facade, string serialNumber)
      => new SetViewModelPropertyCommand(facade, this.GetPropOrField(nameof(_serialNumber)), Toy, toyVm => toyVm, serialNumber);
    #endregion
    
    /// <summary>
    /// Unsubscribes before base disposal so that later settings changes no longer reach this
    /// instance.
    /// </summary>
    protected override void OnDispose()
    {
      Facade.Settings.ProjectSettingsChanged -= OnProjectInfoChangedHandler;
      base.OnDispose();
    }
  }
}
