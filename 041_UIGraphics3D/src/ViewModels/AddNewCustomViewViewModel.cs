using System.Linq;
using System.Windows.Input;
using GARSALIA.GraphicsPanes;
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.Graphics3D.ViewModels;

/// <summary>
/// Saves the pane's current camera under a new name in the project's saved views.
/// </summary>
public class AddNewCustomViewViewModel : ViewBoss
{
    private readonly IGraphicsPane _graphicsPane;
    private string _viewName;
    private ButtonValue _onSave;

    public AddNewCustomViewViewModel(IFacade facade, IGraphicsPane graphicsPane, WindowParameters winParams) : base(winParams, facade: facade)
    { _graphicsPane = graphicsPane; }

    public override string Title => Strings.AddNewCustomViewViewModel_Title_New_Custom_View;

    public ICommand OnCancel => new DelegateCommand(ForceClose);

    public string ViewName
    {
        get => _viewName;
        set
        {
            // Each change re-evaluates the enabled state of Save.
            _viewName = value;
            ProcessorRefresh();
        }
    }

    #region OnSave
    /// <summary>
    /// Enabled for a non-blank name that no saved view has yet.
    /// </summary>
    [Refreshable]
    public ButtonValue OnSave => _onSave ??= new(() => Strings.Save, () => Strings.Save)
    {
        EnabledCheck = () => !string.IsNullOrWhiteSpace(ViewName) && Facade.SavedCameraViews.All(v => v.Name != ViewName.Trim()),
        OnUserClicked = () =>
        {
            Facade.SavedCameraViews.Add(new SavedCameraView(ViewName.Trim(), _graphicsPane.GetCameraState()));
            ForceClose();
            return null;
        }
    };
    #endregion
}
