/*
 * Wraps a DrawingImage as a drawing item that shows the drawing icon. Its paste copy is a new
 * DrawingImage that carries only the source name. That copy is paired with a view model built by
 * the copy constructor, which shifts it by the base class's copy offset.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur("DrawingImageToyViewModel")]
    public class DrawingImageToyViewModel : DrawingItemBaseToyViewModel
    {
        public DrawingImageToyViewModel(DrawingImage toy, IFacade facade) : base(toy, facade)
        {
        }

        public DrawingImageToyViewModel(DrawingImageToyViewModel source) : base(source)
        {
        }

        protected DrawingImageToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public override string IconResource => "DrawingIcon";

        public override DrawingItemCopyContainer MakeCopyContainerForPaste()
        {
            // Only the name is carried over; the new view model copies the layout, and the Toy set
            // in the initializer replaces the one set by the copy constructor.
            var newToy = new DrawingImage
            {
                Name = Toy.Name
            };
            return new DrawingItemCopyContainer
            {
                ViewModel = new DrawingImageToyViewModel(this)
                {
                    Toy = newToy
                },
                Toy = newToy
            };
        }
    }
}
