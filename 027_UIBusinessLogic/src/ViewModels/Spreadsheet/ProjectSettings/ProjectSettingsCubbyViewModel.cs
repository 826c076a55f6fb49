using System.ComponentModel;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.ProjectSettings;

/// <summary>
/// Tree item for project settings; it has no parent or children, and both stay null because nothing
/// assigns them.
/// </summary>
public class ProjectSettingsCubbyViewModel : ICubbyViewModel
{
    public ProjectSettingsCubbyViewModel(IFacade facade)
    {
        // All content comes from the single toy view model built from the facade.
        ToyViewModel = new ProjectSettingsToyViewModel(facade);
    }

    public IToyViewModel ToyViewModel { get; }

    public event PropertyChangedEventHandler? PropertyChanged;

    public ICubbyViewModel? TreeNodeParent { get; }

    public IList<ICubbyViewModel> Children { get; }
}
