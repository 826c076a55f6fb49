/*
 * Edit dialog for an existing GD&T view model; the base reuses it, queues no new checks and labels
 * the confirm action OK.
 */
using UI.BusinessLogic.Bindables.Components;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
	public class GDTEditorViewModel : GDTAddOrEditBase
	{
		#region Constructor

		public GDTEditorViewModel(IFacade facade, IGDTViewModel gdtViewModel)
			: base(facade, gdtViewModel, PropertyStrings.Edit_GD_T_Check)
		{
		}
		#endregion

		public override string AddEditLabel => Strings.OK;
	}
}
