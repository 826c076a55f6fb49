/*
 * Base view model for drawing annotations. It holds the facade and the annotation toy, and exposes
 * an edit-mode flag that subclasses react to through overridable hooks. The facade and toy come in
 * through the public constructor or the copy constructor. After deserialization they come through
 * OnFacadeAssigned, and OnRestored replaces only the toy. The serialization constructor sets
 * neither, so both must be assigned before DrawingToyViewModel is read.
 */
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    [Blur(schema: 1)]
    public class AnnotationBaseViewModel : RefreshableVmBase, IBlurSerializable
    {
        protected IFacade _facade;
        private bool _inEditMode;

        /// <summary>
        /// Looked up fresh on every read. It walks from the annotation toy to its drawing ancestor
        /// and asks that ancestor for its view model through the facade, so AnnotationToy and
        /// _facade must both be set.
        /// </summary>
        protected DrawingToyViewModel DrawingToyViewModel
        {
            get
            {
                var drawingToy = AnnotationToy.FindDrawingAncestor();
                return drawingToy.GetViewModel<DrawingToyViewModel>(_facade);
            }
        }

        public DrawingAnnotation AnnotationToy { get; set; }

        /// <summary>
        /// Constructor Required for Serialization.
        /// </summary>
        public AnnotationBaseViewModel(IFacade facade, DrawingAnnotation annotationToy)
        {
            _facade = facade;
            AnnotationToy = annotationToy;
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        public AnnotationBaseViewModel(AnnotationBaseViewModel source)
        {
            _facade = source._facade;
            AnnotationToy = source.AnnotationToy;
        }

        protected AnnotationBaseViewModel(BlurSerializer s)
        {
            // Data saved under schema 0 carries one extra object, which is read and discarded here
            // to keep the reader aligned. Schema 1 and later store nothing for this class, since
            // Serialize writes nothing.
            if (s.GetSavedSchema<AnnotationBaseViewModel>(this) < 1)
            {
                s.ReadObject();
            }
        }

        public virtual void OnFacadeAssigned(IFacade facade, DrawingAnnotation toy)
        {
            _facade = facade;
            AnnotationToy = toy;
        }

        public virtual void Serialize(BlurSerializer s)
        { }

        public virtual void OnRestored(DrawingAnnotation toy)
        {
            AnnotationToy = toy;
        }

        public virtual void OnDeleted()
        { }

        public bool InEditMode
        {
            get => _inEditMode;
            set
            {
                // Assigning the value it already has raises no change notification and does not
                // call OnEditModeChanged.
                if (_inEditMode == value)
                {
                    return;
                }

                _inEditMode = value;
                RaisePropertyChanged(nameof(InEditMode));
                OnEditModeChanged();
            }
        }

        /// <summary>
        /// False here; subclasses that support editing override it.
        /// </summary>
        public virtual bool CanEdit { get => false; }
        public virtual void OnEditModeChanged()
        { }

        public virtual void SavePositionForcommand()
        { }
    }
}
