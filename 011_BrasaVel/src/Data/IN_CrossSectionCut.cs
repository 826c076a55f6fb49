/*
 * Exposes a single cross-section cut to scripts. It reports the cut's global minimum and maximum
 * error in display length units and offers methods to open or close its view. Both error outputs
 * are null when the toy has no global error statistics.
 */
using BrasaVel.Data.Base;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Managers;

namespace BrasaVel.Data
{
	[ExposeToScripting("Cross Section cut object")]
	public class IN_CrossSectionCut : IN_DataTyped<CrossSectionCutToyViewModel>
	{

		public IN_CrossSectionCut() { }

		public IN_CrossSectionCut(CrossSectionCutToyViewModel item) : base(item) { }

		public IN_CrossSectionCut(string sectionCut) : base(sectionCut) { }

		public IN_CrossSectionCut(IN_CrossSectionCut cutInDataObject) : base(cutInDataObject) { }

		[Output("Section cut min error")]
		public double? MinError
		{
			get { return ViewModel.Toy.GlobalErrorStats == null ? null : ConvertFromBuildingToDisplayLength(ViewModel.Toy.GlobalErrorStats.MinMagnitude.Value); }
		}

		[Output("Section cut max error")]
		public double? MaxError
		{
			get { return ViewModel.Toy.GlobalErrorStats == null ? null : ConvertFromBuildingToDisplayLength(ViewModel.Toy.GlobalErrorStats.MaxMagnitude.Value); }
		}

		[ScriptableMethod("Display view for cross section cut")]
		public void ShowCrossSectionCutView()
		{
			CrossSectionCutViewsManager.AddNewCutView(ViewModel.Toy);
			// Waiting for the graphics pane queue means the new view has been processed before the
			// script continues.
			ViewModel.Facade.GraphicsPaneMgr.WaitForQueueToCatchUp();
		}

		[ScriptableMethod("Close view for cross section cut")]
		public void HideCrossSectionCutView()
		{
			var contextPaneVm = IoC.Current.Container.GetInstance<IWorkspaceManager>();
			// This closes the panel of the cross-section pane type through the workspace manager
			// from the container, not a view tied to this cut's toy.
			contextPaneVm.ClosePanel(PaneType.CrossSection);
		}
	}
}
