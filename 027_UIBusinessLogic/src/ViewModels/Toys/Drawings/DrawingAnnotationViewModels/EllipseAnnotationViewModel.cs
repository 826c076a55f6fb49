/*
 * Ellipse annotation that adds nothing to the stroke-and-fill view model. Its three constructors
 * forward creation, copying and deserialization to the base class, under its own Blur attribute
 * name.
 */
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    [Blur("EllipseAnnotationViewModel", 0)]
    public class EllipseAnnotationViewModel : AnnotationWithStrokeAndFillViewModel
    {
        protected EllipseAnnotationViewModel(BlurSerializer s) : base(s)
        {
        }

        public EllipseAnnotationViewModel(EllipseAnnotationViewModel source) : base(source)
        {
        }

        public EllipseAnnotationViewModel(IFacade facade, DrawingAnnotation annotationToy) : base(facade, annotationToy)
        {
        }
    }
}
