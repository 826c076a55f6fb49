/*
 * Represents a graphical view placed on a drawing. On creation it starts from the main graphic
 * settings, takes the main pane's current camera state, turns off the FPS meter and clears the
 * callouts. It sizes itself from the main graphics pane and then fits and centers itself on the
 * page, keeping its aspect ratio. For paste, it builds a new DrawingGraphicalView with the same
 * name, re-adds each child's toy, and pairs it with a copied view model.
 */
using GARSALIA.Core;
using GARSALIA.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur("DrawingGraphicalViewToyViewModel")]
    public class DrawingGraphicalViewToyViewModel : DrawingGraphicalBaseToyViewModel
    {
        public DrawingGraphicalView TypedToy => (DrawingGraphicalView)Toy;

        protected DrawingGraphicalViewToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public DrawingGraphicalViewToyViewModel(DrawingGraphicalView toy, IFacade facade) : base(toy, facade)
        {
            // The camera state comes from the main graphics pane when the whole chain of view
            // models exists, and is a fresh CameraState otherwise.
            GraphicSettings = new GraphicSettings((GraphicSettings)Facade.MainGraphicSettings)
            {
                CameraState = Facade.MainGraphicsViewModel?.GraphicsPaneViewModel?.GraphicsPane.GetCameraState() ?? new CameraState(),
                ShowFpsMeter = false
            };
            
            // clear out dimensioning callouts
            GraphicSettings.Callouts.Clear();
        }

        public DrawingGraphicalViewToyViewModel(DrawingGraphicalViewToyViewModel source) : base(source)
        {
        }

        public override void InitializePositionAndSize()
        {
            if (Facade.MainGraphicsViewModel != null)
            {
                // Setting the pane size first means CalculatePositionAndSize receives real numbers
                // rather than NaN, so it only scales them down to fit the page while keeping the
                // ratio.
                Width = Facade.MainGraphicsViewModel.GraphicsPaneViewModel.Width;
                Height = Facade.MainGraphicsViewModel.GraphicsPaneViewModel.Height;
            }
            CalculatePositionAndSize(DisplayProperties.HorizontalAlignment.Center, VerticalAlignment.Center, true);
        }

        public override DrawingItemCopyContainer MakeCopyContainerForPaste()
        {
            var newToy = new DrawingGraphicalView
            {
                Name = Toy.Name
            };
            foreach (var c in Toy.Children)
            {
                // Each child is wrapped in a new Cubby around the same toy that c returns, so the
                // copy refers to the existing child toys.
                newToy.AddChild(new Cubby(c.GetToy(), PrescribedChild.Unknown), true, true);
            }
            return new DrawingItemCopyContainer
            {
                ViewModel = new DrawingGraphicalViewToyViewModel(this)
                {
                    Toy = newToy
                },
                Toy = newToy
            };
        }
    }
}
