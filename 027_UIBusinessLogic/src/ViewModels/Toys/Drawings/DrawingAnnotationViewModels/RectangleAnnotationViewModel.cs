/*
 * Rectangle annotation that adds nothing to the stroke-and-fill view model. Its three constructors
 * forward creation, copying and deserialization to the base class, and it is tagged with its own
 * Blur attribute name.
 */
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    [Blur("RectangleAnnotationViewModel", 0)]
    public class RectangleAnnotationViewModel : AnnotationWithStrokeAndFillViewModel
    {
        public RectangleAnnotationViewModel(IFacade facade, DrawingAnnotation annotationToy) : base(facade, annotationToy)
        {
        }

        public RectangleAnnotationViewModel(RectangleAnnotationViewModel source) : base(source)
        {
        }

        protected RectangleAnnotationViewModel(BlurSerializer s) : base(s)
        {
        }
    }
}
