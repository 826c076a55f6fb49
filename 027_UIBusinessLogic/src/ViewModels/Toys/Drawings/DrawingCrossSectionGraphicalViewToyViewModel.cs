/*
 * Shows a cross-section cut as a graphical view on a drawing. Its graphic settings start as a new
 * object built from the cut's settings, or from the cut defaults when the cut has no view model or
 * settings. When the view is first attached to a graphics pane without a camera state, one is
 * taken from the cut for that pane. Paste creates a fresh toy that keeps only the name and shares
 * the source's item toy.
 */
using System.Windows;
using System.Windows.Media.Media3D;
using GARSALIA.Logging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Reports;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
	[Blur]
	public class DrawingCrossSectionGraphicalViewToyViewModel : DrawingGraphicalBaseToyViewModel
	{
		/// <inheritdoc />
		public DrawingCrossSectionGraphicalViewToyViewModel(
			DrawingCrossSectionGraphicalView toy,
			IFacade facade) : base(toy, facade)
		{
			// The cast and null-conditional allow for the cut toy not being wrapped yet, in which
			// case the defaults are used.
			var csvm = (CrossSectionCutToyViewModel)facade.ViewModelManager
				.ViewModelForToy(toy.TypedItemToy);
			var s = (GraphicSettings)csvm?.GraphicSettings;

			// A new GraphicSettings is built rather than storing the cut's own instance.
			_graphicSettings = s != null
				? new GraphicSettings(s)
				: CrossSectionCutToyViewModel.DefaultCrossSectionGraphicSettings();
		}

		/// <inheritdoc />
		public DrawingCrossSectionGraphicalViewToyViewModel(DrawingCrossSectionGraphicalViewToyViewModel source) : base(source)
		{
		}

		/// <inheritdoc />
		protected DrawingCrossSectionGraphicalViewToyViewModel(BlurSerializer s) : base(s)
		{
		}

		/// <inheritdoc />
		public override string IconResource => "DrawingIcon";

		public DrawingCrossSectionGraphicalView TypedToy => Toy as DrawingCrossSectionGraphicalView;

		/// <inheritdoc />
		public override void SetGraphicsContext(IReusableGraphicsPaneViewModel paneViewModel,
			IDrawingEditControls viewWithControls)
		{
			// A saved or copied camera state is kept. Only a missing one is computed, and it must
			// be set before the base call uses the settings. WaitForToyToBeWrapped is used here,
			// not ViewModelForToy, so the cut's view model is available to compute it.
			if (_graphicSettings.CameraState == null)
			{
				var csvm = (CrossSectionCutToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(TypedToy.TypedItemToy);
				_graphicSettings.CameraState = csvm.GetUpdatedCrossSectionCameraState(true, paneViewModel.GraphicsPane);
			}
			base.SetGraphicsContext(paneViewModel, viewWithControls);
		}

		/// <inheritdoc />
		public override DrawingItemCopyContainer MakeCopyContainerForPaste()
		{
			var copiedToy = new DrawingCrossSectionGraphicalView { Name = Toy.Name };
			var copyContainer = new DrawingItemWithToyCopyContainer
			{
				ViewModel = new DrawingCrossSectionGraphicalViewToyViewModel(this) { Toy = copiedToy },
				Toy = copiedToy,
				DataToy = ((DrawingCrossSectionGraphicalView)Toy).GetItemsToy(),
			};
			return copyContainer;
		}

		/// <summary>
		/// Filtering starts from the cubby that first holds the cut toy, waiting until that cubby
		/// is wrapped.
		/// </summary>
		public override Interfaces.Data.ICubbyViewModel RootCubbyVmForFilter => Facade.ViewModelManager.WaitForCubbyToBeWrapped(TypedToy.TypedItemToy.GetFirstHolderOfMe());
	}
}
