/*
 * Presents one drawing annotation as a drawing item: a text box, ellipse, rectangle, line, image
 * or a generic fallback. Shape-specific behaviour is delegated to an inner annotation view model
 * chosen from the annotation type. That inner view model is created when the item is built from a
 * toy, copied when it is built from another instance, or read back from the serializer. Facade
 * assignment, edit mode, position saving, restore, delete and dispose are then forwarded to it.
 * When serialized with layout-template user info, the toy name travels with the data and is
 * reapplied once, when the facade is assigned.
 */
using System.Drawing;
using System.Windows;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using Prism.Events;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Audio;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using UI.Localization;
using GARSALIA.Fitting;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces.UI;
using UI.Settings;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur("DrawingAnnotationToyViewModel", 1)]
    public class DrawingAnnotationToyViewModel : DrawingItemBaseToyViewModel
    {
        
        #region Locals
        /// <summary>
        /// Toy name read from a layout template, held until OnFacadeAssigned applies it and then
        /// cleared.
        /// </summary>
        private string _templateItemName;
        private AnnotationType _annotationType;
        /// <summary>
        /// Type-specific view model that receives the forwarded lifecycle calls; most uses guard
        /// against it being null.
        /// </summary>
        private AnnotationBaseViewModel _annotationVm;

        #endregion

        #region Construction

        public DrawingAnnotationToyViewModel(DrawingAnnotation toy, IFacade facade) : base(toy, facade)
        {
            _annotationType = toy.AnnotationType;
            // ConstructorInit switches on _annotationType, so the type must be stored first; a
            // text box then gets a default size of 50 by 25.
            ConstructorInit();
            if (_annotationType == AnnotationType.TextBox)
            {
                Width = 50;
                Height = 25;
            }
        }

        public DrawingAnnotationToyViewModel(DrawingAnnotationToyViewModel source)
            : base(source)
        {
            AnnotationType = source.AnnotationType;

            // The copy gets its own annotation view model from MakeCopy instead of holding the
            // source's reference.
            _annotationVm = source.AnnotationVm.MakeCopy<AnnotationBaseViewModel>();
        }

        protected DrawingAnnotationToyViewModel(BlurSerializer s) : base(s)
        {
            // Reads mirror Serialize: annotation view model, then type, then the template name.
            // The name is only read for layout-template user info at schema above zero, so schema
            // 0 data is read without it.
            int schema = s.GetSavedSchema<DrawingAnnotationToyViewModel>(this);
            _annotationVm = (AnnotationBaseViewModel) s.ReadObject();
            _annotationType = s.Read<AnnotationType>();
            if (s.UserInfo is GarsaliaLayoutTemplateUserInfo && schema > 0)
            {
                _templateItemName = s.ReadString();
            }
        }

        #endregion

        #region Facade Assigned

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();

            _annotationVm?.OnFacadeAssigned(Facade, (DrawingAnnotation) Toy);

            // Applying the name here, after the base setup, and then clearing it makes this a
            // one-time step; later facade assignments skip it.
            if (!string.IsNullOrEmpty(_templateItemName))
            {
                Toy.Name = _templateItemName;
                _templateItemName = null;
            }
        }

        #endregion

        #region Serialization

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_annotationVm);
            s.Write(_annotationType);
            // Matches the conditional read in the serializer constructor, so the name is present
            // only for layout templates.
            if (s.UserInfo is GarsaliaLayoutTemplateUserInfo)
            {
                s.Write(Toy.Name);
            }
        }

        #endregion

        #region Properties

        public override string IconResource => "DrawingIcon";

        private void ConstructorInit()
        {
            // Each known type gets its matching view model bound to the facade and toy, and an
            // image also centres its position and size right away. Any other type falls back to
            // the base annotation view model.
            switch (_annotationType)
            {
                case AnnotationType.TextBox:
                    _annotationVm = new TextBoxAnnotationViewModel(Facade, Toy as DrawingAnnotation);
                    break;
                case AnnotationType.Ellipse:
                    _annotationVm = new EllipseAnnotationViewModel(Facade, Toy as DrawingAnnotation);
                    break;
                case AnnotationType.Rectangle:
                    _annotationVm = new RectangleAnnotationViewModel(Facade, Toy as DrawingAnnotation);
                    break;
                case AnnotationType.Line:
                    _annotationVm = new LineAnnotationViewModel(Facade, Toy as DrawingAnnotation);
                    break;
                case AnnotationType.Image:
                    _annotationVm = new ImageAnnotationViewModel(Facade, Toy as DrawingAnnotation);
                    CalculatePositionAndSize(DisplayProperties.HorizontalAlignment.Center,
                        UI.Interfaces.UI.VerticalAlignment.Middle, false);
                    break;
                default:
                    _annotationVm = new AnnotationBaseViewModel(Facade, Toy as DrawingAnnotation);
                    break;
            }
        }

        /// <summary>
        /// The body is empty, so this call runs no position or size initialization for annotations.
        /// </summary>
        public override void InitializePositionAndSize()
        {
        }

        public AnnotationType AnnotationType
        {
            get => _annotationType;
            // Raises no property change, unlike AnnotationVm.
            set
            {
                _annotationType = value;
            }
        }

        [Drillable(Group.None)]
        public AnnotationBaseViewModel AnnotationVm
        {
            get => _annotationVm;
            set
            {
                _annotationVm = value;
                RaisePropertyChanged(nameof(AnnotationVm));
            }
        }

        /// <summary>
        /// An annotation without an inner view model reports that it cannot be edited.
        /// </summary>
        public override bool CanEdit => _annotationVm?.CanEdit ?? false;

        public override void OnEditModeChanged()
        {
            // Pushes the new edit state into the inner view model before the base reacts to the
            // change.
            if (_annotationVm != null)
            {
                _annotationVm.InEditMode = InEditMode;
            }

            base.OnEditModeChanged();
        }

        #endregion

        #region Methods

        public override void SavePositionForCommand()
        {
            base.SavePositionForCommand();

            _annotationVm?.SavePositionForcommand();
        }

        public override void OnRestored()
        {
            base.OnRestored();

            _annotationVm?.OnRestored((DrawingAnnotation) Toy);
        }

        public override void OnDeleted()
        {
            // On delete and on dispose alike, the inner view model is handled before the base's
            // own teardown.
            _annotationVm?.OnDeleted();

            base.OnDeleted();
        }

        protected override void OnDispose()
        {
            _annotationVm?.Dispose();

            base.OnDispose();
        }

        public override DrawingItemCopyContainer MakeCopyContainerForPaste()
        {
            DrawingItemCopyContainer container = new DrawingItemCopyContainer();

            // A fresh toy carrying only the type and name. The copy constructor copies the view
            // model state, then Toy is replaced so the copy points at the new annotation.
            DrawingAnnotation annotation = new DrawingAnnotation {AnnotationType = AnnotationType, Name = Toy.Name};

            DrawingAnnotationToyViewModel vm = new DrawingAnnotationToyViewModel(this) {Toy = annotation};

            // Binds the copied inner view model to the new annotation as well, whatever toy
            // MakeCopy left on it.
            vm.AnnotationVm.AnnotationToy = annotation;

            container.ViewModel = vm;
            container.Toy = annotation;

            return container;
        }

        #endregion
    }
}
