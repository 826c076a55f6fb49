using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
	[Blur]
	public class DrawingColorBarToyViewModel : DrawingItemWithToyViewModel
	{
		/// <inheritdoc />
		public DrawingColorBarToyViewModel(DrawingColorBar toy, IFacade facade) : base(toy, facade)
		{
			FirstWrap = false;
		}

		/// <inheritdoc />
		public DrawingColorBarToyViewModel(DrawingColorBarToyViewModel source) : base(source)
		{
		}

		/// <inheritdoc />
		protected DrawingColorBarToyViewModel(BlurSerializer s) : base(s)
		{
		}

		/// <inheritdoc />
		public override string IconResource => "DrawingIcon";

		public static int InitialColorbarWidth = 110;
		public override void InitializePositionAndSize()
		{
			Width = InitialColorbarWidth;
			// Colorbars attached to a cross-section view default to vertical middle; all others
			// default to the top of the page.
			var colorbarCheckVA = ((DrawingColorBar)Toy).GetDrawingGraphicsItem() is DrawingCrossSectionGraphicalView ? VerticalAlignment.Middle : VerticalAlignment.Top;//Different default for CrossSection
            CalculatePositionAndSize(HorizontalAlignment.Right, colorbarCheckVA, false);
			var parent = Toy.FindDrawingAncestor();
			var allColorbars = parent?.GetDirectChildToys()?.OfType<DrawingColorBar>()?.ToList();
			if (allColorbars != null)
				Left -= allColorbars.IndexOf((DrawingColorBar)Toy) * InitialColorbarWidth; // Move it left so the toys don't overlap.
			// Many sibling bars can push Left below zero, so it is clamped to the page edge.
			Left = Math.Max(0.0d, Left);
		}

		/// <summary>
		/// Colorizers tend to rely on the item being the latest item bound, IDataToColorOutput, for stuff like determining
		/// the default ColorizableOutput. So we refer to the underlying bound toy's viewmodel (what should be current) instead
		/// of just copying to prevent certain problems where our Columns count of available outputs increases. If that's not
		/// current, it hangs onto the wrong value and continues to look like the first one or what-have-you.
		/// </summary>
		public IProvideValuesForColorizedOutputVm Colorizer => ItemToyViewModel as IProvideValuesForColorizedOutputVm;

		/// <inheritdoc />
		public override DrawingItemCopyContainer MakeCopyContainerForPaste()
		{
			var copyContainer = new DrawingItemWithToyCopyContainer();

			// The pasted item gets a new toy carrying only the name, while DataToy keeps the
			// original bound item so the copy colors the same results.
			var copiedToy = new DrawingColorBar { Name = Toy.Name };
			copyContainer.DataToy = ((DrawingColorBar)Toy).GetItemsToy();
			copyContainer.ViewModel = new DrawingColorBarToyViewModel(this) { Toy = copiedToy };

			copyContainer.Toy = copiedToy;

			return copyContainer;
		}
		public override void OnDeleted()
		{
			base.OnDeleted();
			// With no bound colorizer there is no colorbar to adjust, so only the base delete
			// runs.
			if (Colorizer is IProvideValuesForColorizedOutputVm colorizer)
			{
				//Let bound vm know it has been deleted so that it can decide what to do.
				if (Facade.ViewModelManager.ViewModelForToy(((DrawingColorBar)Toy).GetDrawingGraphicsItem()) is DrawingGraphicalBaseToyViewModel dGraphicsVm
					&& dGraphicsVm.GraphicsPaneViewModel?.ColorBarOverlay.IsColorBarVisible(colorizer.GetColorizableOutput()) == true)
				{
					//Drawing colorbar is being deleted but bound vm is still visible in Graphicspane.
					//So, draw the bound vm colorbar as though the drawing colorbar was never there.
					dGraphicsVm.GraphicsPaneViewModel.ColorBarOverlay.SetColorBarVis(
						colorizer.WorkingColorizerSettingsVm.YieldList()
						, false);
				}
			}
		}

		public override void OnRestored()
		{
			base.OnRestored();
			//Either redrawing bound colorbar or drawing colorbar and colorbar if aleady there.
			//Just set it to whatever the colorbar is now.
			if (!(Facade.ViewModelManager.ViewModelForToy(((DrawingColorBar)Toy).GetDrawingGraphicsItem())
				is DrawingGraphicalBaseToyViewModel dGraphicsVm
				&& dGraphicsVm.GraphicsPaneViewModel is IReusableGraphicsPaneViewModel reusableGraphicsPaneViewModel
				&& Colorizer != null))
				return;

			// On restore the bound colorbar is shown again unconditionally, whether or not it was
			// visible before the delete.
			reusableGraphicsPaneViewModel.ColorBarOverlay.SetColorBarVis(
				Colorizer.WorkingColorizerSettingsVm.YieldList()
				, true);
		}
	}
}
