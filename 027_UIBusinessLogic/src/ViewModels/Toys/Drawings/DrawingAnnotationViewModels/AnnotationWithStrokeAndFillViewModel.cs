/*
 * Holds an annotation's fill color on top of the inherited stroke settings, and gives a property
 * panel a color editor for it that is built on first access. While a color drag is under way, each
 * change writes the field directly and refreshes the toy without issuing a command. When the drag
 * ends, the color from before the drag is put back and one SetViewModelPropertyCommand carrying
 * the final color is returned. A change made outside a drag returns that command at once. The fill
 * color is written after the base class's data and read back in the same order.
 */
using System.Drawing;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    [Blur("AnnotationWithStrokeAndFillViewModel", 0)]
    public class AnnotationWithStrokeAndFillViewModel : AnnotationWithStrokeViewModel
    {
        private Color _fillColor;
        private ColorBindable _fillColorBindable;

        public AnnotationWithStrokeAndFillViewModel(IFacade facade, DrawingAnnotation annotationToy)
            : base(facade, annotationToy)
        {
            // New annotations start with no visible fill.
            _fillColor = Color.Transparent;
        }

        public AnnotationWithStrokeAndFillViewModel(AnnotationWithStrokeAndFillViewModel source) : base(source)
        {
            FillColor = source.FillColor;
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_fillColor);
        }

        protected AnnotationWithStrokeAndFillViewModel(BlurSerializer s) : base(s)
        {
            _fillColor = s.ReadColor();
        }

        public Color FillColor
        {
            get => _fillColor;
            set => _fillColor = value;
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, PreferedTemplate = "ToyColorTemplate")]
        public ColorBindable FillColorBindable
        {
            get
            {
                if (_fillColorBindable == null)
                {
                    // These locals are captured by the lambdas below, so they live as long as the
                    // cached bindable and every drag on it shares them.
                    Color originalColorOnDragStart = _fillColor;
                    bool inDrag = false;

                    ColorValue fillColorValue = new ColorValue(true, () => UI.Localization.Strings.Fill)
                    {
                        DataSource = () => _fillColor
                    };
                    fillColorValue.DragStarted = () =>
                    {
                        originalColorOnDragStart = _fillColor;
                        inDrag = true;
                    };
                    fillColorValue.EnabledCheck = () => !AnnotationToy.Locked;
                    fillColorValue.DragCompleted = () =>
                    {
                        // Putting the pre-drag color back first means the field still holds its
                        // old value when the command is created; the dragged-to color exists only
                        // as the command's value.
                        _fillColor = originalColorOnDragStart;
                        var cmd = new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_fillColor)), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, fillColorValue.BuildingValue);
                        inDrag = false;
                        return cmd;
                    };
                    fillColorValue.OnUserChanged = () =>
                    {
                        var val = fillColorValue.BuildingValue;

                        if (!inDrag)
                        {
                            // Picking a new hue while the fill is fully transparent would leave it
                            // invisible, so the alpha is raised to opaque. For example, with the
                            // default transparent fill, choosing red with alpha 0 yields ARGB(255,
                            // 255, 0, 0). A change of alpha alone keeps the chosen alpha.
                            if (_fillColor.R != val.R || _fillColor.G != val.G || _fillColor.B != val.B)
                            {
                                if (_fillColor.A == 0)
                                {
                                    val = Color.FromArgb(255, val);
                                }
                            }
                            return new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_fillColor)), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, val);
                        }

                        // Intermediate drag values skip the command path: the field is set and the
                        // toy redrawn, and null tells the caller there is no command.
                        _fillColor = fillColorValue.BuildingValue;

                        _facade.Building.OnToyUpdate(AnnotationToy);

                        return null;
                    };

                    // A hidden boolean companion that is always false, passed to ColorBindable
                    // alongside the color value.
                    var colorAlphaField = new BoolValue(() => "")
                    {
                        DataSource = () => false,
                        VisibilityCheck = () => false
                    };
                    _fillColorBindable = new ColorBindable(fillColorValue, colorAlphaField);
                }
                return _fillColorBindable;
            }
        }
    }
}
