/*
 * Help dialog about manipulating the graphics view; it only supplies window parameters and a
 * localized title.
 */
using System.Windows;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;

namespace UI.Navigation.ViewModels.Dialog
{
	public class ManipulateGraphicsHelpViewModel : ViewBoss
	{
		public override string Title { get { return PropertyStrings.How_To_Manipulate_The_View; } }

		public ManipulateGraphicsHelpViewModel(): base(new WindowParameters(null, false, null, true, false)) {}
	}
}
