/*
 * Dialog for deleting one of the facade's saved camera views. It preselects the first saved view,
 * or none if the list is empty. Every selection change calls ProcessorRefresh, so the Delete
 * button's enabled state follows the selection. Cancel closes the dialog without changing the
 * list.
 */
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.PopupViews;
using UI.Localization;

namespace UI.Graphics3D.ViewModels;

public class DeleteCustomViewViewModel : ViewBoss
{
    private ISavedCameraView _selectedOption;
    private ButtonValue _onDelete;

    public DeleteCustomViewViewModel(IFacade facade, WindowParameters winParams) : base(winParams, facade: facade)
    { SelectedOption = facade.SavedCameraViews.FirstOrDefault(); }

    public override string Title => PropertyStrings.DeleteCustomCameraViewDialogTitle;

    public ICommand OnCancel => new DelegateCommand(ForceClose);

    public ISavedCameraView SelectedOption
    {
        get => _selectedOption;
        set
        {
            _selectedOption = value;
            ProcessorRefresh();
        }
    }

    #region OnDelete
    /// <summary>
    /// The delete action captures the selection and clears it, which disables the button. It then
    /// removes the captured view from the facade's list and closes the dialog.
    /// </summary>
    [Refreshable]
    public ButtonValue OnDelete =>_onDelete ??= new(() => Strings.Delete, () => Strings.Delete)
    {
        EnabledCheck = () => SelectedOption != null,
        OnUserClicked = () =>
        {
            var tempOption = SelectedOption;
            SelectedOption = null;
            Facade.SavedCameraViews.Remove(tempOption);
            ForceClose();
            return null;
        }
    };
    #endregion
}
