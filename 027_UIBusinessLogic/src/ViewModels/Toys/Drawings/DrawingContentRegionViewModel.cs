/*
 * Keeps a drawing content region inside its drawing's page. The constructor places it over the
 * whole page through ResetPosition. Every later position or size change is clamped to the page's
 * working space before the base handler runs. The region reports itself read-only whenever its
 * drawing is read-only, and it offers nothing for copy and paste.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
	[Blur]
	public class DrawingContentRegionViewModel : DrawingAnnotationToyViewModel
	{
		public DrawingContentRegionViewModel(DrawingAnnotation toy, IFacade facade) : base(toy, facade)
		{
			ResetPosition();
		}

		/// <inheritdoc />
		protected DrawingContentRegionViewModel(BlurSerializer s) : base(s)
		{
		}

		/// <summary>
		/// The drawing's read-only flag overrides the stored state. Without a drawing view model,
		/// or with a writable one, the base value is returned.
		/// </summary>
		public override VisibilityState VisibilityState
		{
			get
			{
				var drawingToyVm = GetDrawingToyViewModel();
				return drawingToyVm != null && drawingToyVm.ReadOnly
					? VisibilityState.Readonly
					: base.VisibilityState;
			}
			set => base.VisibilityState = value;
		}

		public override void OnPositionChanged()
		{
			EnsureRegionIsWithinPage();
			base.OnPositionChanged();
		}
		
		public override void OnSizeChanged()
		{
			EnsureRegionIsWithinPage();
			base.OnSizeChanged();
		}

		/// <summary>
		/// Clamps the top-left corner first, then shrinks the size, so the right and bottom edges
		/// end at most one page width or height past the working-space origin. Example:
		/// WorkingSpace.Left 10, PageWidth 200, Left 50, Width 180 gives 180+50-10=220&gt;200, so
		/// Width becomes 200-50+10=160 and the right edge sits at 210.
		/// </summary>
		private void EnsureRegionIsWithinPage()
		{
			var drawingVm = GetDrawingToyViewModel();
			if (drawingVm != null)
			{
				if (Top < drawingVm.WorkingSpace.Top)
					Top = drawingVm.WorkingSpace.Top;
				if (Left < drawingVm.WorkingSpace.Left)
					Left = drawingVm.WorkingSpace.Left;
				if (Width + Left - drawingVm.WorkingSpace.Left > drawingVm.PageWidth)
					Width = drawingVm.PageWidth - Left + drawingVm.WorkingSpace.Left;
				if (Height + Top - drawingVm.WorkingSpace.Top > drawingVm.PageHeight)
					Height = drawingVm.PageHeight - Top + drawingVm.WorkingSpace.Top;
			}
		}

		/// <summary>
		/// A null container means this region takes no part in paste.
		/// </summary>
		public override DrawingItemCopyContainer MakeCopyContainerForPaste()
		{
			return null;
		}

		/// <summary>
		/// Does nothing when no drawing view model is found yet.
		/// </summary>
		public void ResetPosition()
		{
			var drawingVm = GetDrawingToyViewModel();
			if (drawingVm != null)
			{
				Top = drawingVm.WorkingSpace.Top;
				Left = drawingVm.WorkingSpace.Left;
				Width = drawingVm.PageWidth;
				Height = drawingVm.PageHeight;
			}
		}
	}
}
