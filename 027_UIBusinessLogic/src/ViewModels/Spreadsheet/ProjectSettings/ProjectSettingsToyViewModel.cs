/*
 * Serves the project settings row, whose toy is the current facade's building data node. The
 * facade lives in a static field shared by every instance, so constructing an instance or setting
 * Facade changes it for all; when it is unset, GetFacade resolves one from the IoC container and
 * caches it. The project info view model is built on first read and dropped by OnFacadeAssigned,
 * so the next read rebuilds it against the new facade. Most IToyViewModel members are fixed values
 * or do nothing.
 */
using System.ComponentModel;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using UI.Injection;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.ProjectSettings;

[Blur("ProjectSettingsToyViewModel", 1)]
public class ProjectSettingsToyViewModel : IToyViewModel
{
    private ProjectInfoViewModel? _projectInfoViewModel;
    private ITextValue? _name;

    private static IFacade? _facade;

    public ProjectSettingsToyViewModel(IFacade facade)
    {
        _facade = facade;
    }

    /// <summary>
    /// Deserialization constructor: for saved schema 0 it reads the stored facade object and
    /// discards it; other schemas read nothing.
    /// </summary>
    protected ProjectSettingsToyViewModel(BlurSerializer s)
    {
        if (s.GetSavedSchema(this) == 0)
        {
            _ = (IFacade)s.ReadObject();
        }
    }

    /// <summary>
    /// Writes nothing, so no state of this view model is stored.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
    }

    #region Dynamic Data

    #region General

    /// <summary>
    /// Built once on first read with the current facade and false, then reused until
    /// OnFacadeAssigned clears it.
    /// </summary>
    [Refreshable]
    [DynamicDataGroup("ProjectSettingsViewModel_Title_Project_Settings",
        DynamicDataFieldGroup.General)]
    public ProjectInfoViewModel ProjectInfoViewModel => _projectInfoViewModel ??= new ProjectInfoViewModel(
                        GetFacade(), false);

    #endregion

    #endregion

    #region DEPRECATED

    public string IconResource => "GearIcon";

    /// <summary>
    /// Built once; it gets GetFacade as a delegate, takes its label from Strings.Name and its data
    /// source from the project information string.
    /// </summary>
    public ITextValue Name => _name ??= new TextValue(GetFacade, () => Strings.Name)
    {
        DataSource = () => PropertyStrings.Project_Information
    };

    /// <summary>
    /// Returns the shared static facade, resolving it from the IoC container only when none has
    /// been set.
    /// </summary>
    private static IFacade GetFacade()
    {
        return _facade ??= IoC.Current.Container.GetInstance<IFacade>();
    }

    #endregion

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Read from the current facade on every call, so a facade change moves the row to the other
    /// building's data node.
    /// </summary>
    public Toy GetToy()
    {
        return GetFacade().Building.DataNode;
    }

    /// <summary>
    /// Reading ProjectInfoViewModel here creates it first if it does not exist yet.
    /// </summary>
    public void ProcessorRefresh()
    {
        ProjectInfoViewModel.ProcessorRefresh();
    }

    #region IToyViewModel

    private EventManager<ToyVmEvent>? _eventManager;

    /// <summary>
    /// Created on first read with PropertiesChanged as its event.
    /// </summary>
    public EventManager<ToyVmEvent> EventManager => _eventManager ??= new EventManager<ToyVmEvent>(ToyVmEvent.PropertiesChanged);

    public IFacade Facade
    {
        get => GetFacade();
        // Writes the shared static field, affecting every instance; it does not clear the cached
        // project info view model, which OnFacadeAssigned does.
        set => _facade = value;
    }

    public VisibilityState VisibilityState { get; set; }
    public bool IsSelectable { get; set; }
    public bool IsComputing { get; set; }
    public bool IsGraphicallyHighlighted { get; set; }
    public bool IsGraphicalContext { get; set; }
    public bool IsGraphicallySelected { get; set; }
    public bool NameChangedByUser { get; set; }

    /// <summary>
    /// Read from the toy's Locked flag on each access.
    /// </summary>
    public bool LockedByUser => GetToy().Locked;

    /// <summary>
    /// The settings row has no computation, graphics, menu or adornment of its own, and its name
    /// is the fixed project information label.
    /// </summary>
    public bool IsNameEditable() => false;
    public bool IsValid => true;
    public bool IsFrozen => false;
    public string AdornmentToolTip => null;
    public AdornmentIcon AdornmentIcon => AdornmentIcon.None;
    public ICommand OnAdornmentClick => null;
    public bool IsAdormentClickEnabled => false;
    public HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null) => new();
    public HashSet<Type> GetMenuItems() => new();

    /// <summary>
    /// The row always shows the building's data node, so neither a new toy, deletion, restoring nor
    /// prompts change it.
    /// </summary>
    public void SetToy(Toy toy) { }
    public void OnDeleted() { }
    public void OnRestored() { }
    public void OnViewModelCreatedWithinPrompt(bool promptIsActive = true) { }
    public void AddToMainGraphicsFilterIfAppropriate() { }

    /// <summary>
    /// A new facade gets a new project info view model on next use.
    /// </summary>
    public void OnFacadeAssigned() => _projectInfoViewModel = null;

    /// <summary>
    /// Raises a change for LockedByUser so bindings re-read the toy's Locked flag.
    /// </summary>
    public void OnProjectFileProtectionToggled() => RaisePropertyChanged(nameof(LockedByUser));

    public void RaisePropertyChanged(string propName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));

    #endregion
}
