/*
 * View model named "RibbonBar" that adds nothing to its base.
 */
using UI.BusinessLogic.ViewModels.Base;

namespace UI.Navigation.ViewModels
{
	public class RibbonBarViewModel
		: ViewBoss
	{
		public RibbonBarViewModel()
			: base(null, "RibbonBar")
		{
		}
	}
}
