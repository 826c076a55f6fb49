/*
 * Keeps an annotation's stroke color and thickness and gives a property panel an editor for each;
 * the line annotation and the stroke-and-fill annotations build on this view model. The color
 * editor is built once, on first access. During a drag it writes the color straight into the field
 * and refreshes the toy. When the drag finishes, it restores the pre-drag color and returns a
 * single SetViewModelPropertyCommand with the final value; a change outside a drag returns that
 * command directly. Thickness is edited through a numeric value limited to 0 to 1000, and both
 * editors are disabled while the toy is locked.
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
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    [Blur("AnnotationWithStrokeViewModel", 0)]
    public class AnnotationWithStrokeViewModel : AnnotationBaseViewModel
    {
        private Color _strokeColor;
        private ColorBindable _strokeBindable;
        private double _strokeSize;
        private UnitlessValue _strokeSizeValue;

        public AnnotationWithStrokeViewModel(IFacade facade, DrawingAnnotation annotationToy) : base(facade, annotationToy)
        {
            // Defaults for a new annotation: a black stroke two units thick.
            _strokeColor = Color.Black;
            _strokeSize = 2;
        }

        public AnnotationWithStrokeViewModel(AnnotationWithStrokeViewModel source) : base(source)
        {
            StrokeColor = source.StrokeColor;
            StrokeSize = source.StrokeSize;
        }

        protected AnnotationWithStrokeViewModel(BlurSerializer s)
            : base(s)
        {
            _strokeColor = s.ReadColor();
            // Reads in the same order Serialize writes, color then thickness, after the base
            // class's data.
            _strokeSize = s.ReadDouble();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_strokeColor);
            s.Write(_strokeSize);
        }

        public Color StrokeColor
        {
            get => _strokeColor;
            set => _strokeColor = value;
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, PreferedTemplate = "ToyColorTemplate")]
        public ColorBindable StrokeColorBindable
        {
            get
            {
                if (_strokeBindable == null)
                {
                    Color originalColorOnDragStart = _strokeColor;
                    // Captured by the lambdas below, so every drag on this cached editor shares
                    // them.
                    bool inDrag = false;

                    ColorValue strokeValue = new ColorValue(true, () => PropertyStrings.Stroke)
                    {
                        DataSource = () => _strokeColor
                    };
                    strokeValue.DragStarted = () =>
                    {
                        originalColorOnDragStart = _strokeColor;
                        inDrag = true;
                    };
                    strokeValue.EnabledCheck = () => !AnnotationToy.Locked;
                    strokeValue.DragCompleted = () =>
                    {
                        // Restoring the pre-drag value leaves the field unchanged when the command
                        // is created; the dragged-to color travels only as the command's value.
                        _strokeColor = originalColorOnDragStart;
                        var cmd = new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_strokeColor)), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, strokeValue.BuildingValue);
                        inDrag = false;
                        return cmd;
                    };
                    strokeValue.OnUserChanged = () =>
                    {
                        var val = strokeValue.BuildingValue;

                        if (!inDrag)
                        {
                            return new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_strokeColor)), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, val);
                        }

                        // Intermediate drag values bypass the command path: the field is set and
                        // the toy redrawn, and null tells the caller there is no command.
                        _strokeColor = strokeValue.BuildingValue;

                        _facade.Building.OnToyUpdate(AnnotationToy);

                        return null;
                    };

                    var colorAlphaField = new BoolValue(() => "")
                    {
                        DataSource = () => false,
                        VisibilityCheck = () => false
                    };
                    _strokeBindable = new ColorBindable(strokeValue, colorAlphaField);
                }
                return _strokeBindable;
            }
        }

        public double StrokeSize
        {
            get => _strokeSize;
            set
            {
                // Equal values return early, so no change notification is raised for them.
                if (value == _strokeSize)
                    return;

                _strokeSize = value;

                RaisePropertyChanged(nameof(StrokeSize));
            }
        }

        /// <summary>
        /// Built once on first access. Its command addresses the StrokeSize property rather than
        /// the field, so the value passes through the setter and raises change notification. The
        /// last lambda supplies the command's display text built from the localized format string.
        /// </summary>
        [Property(Group.None, true, 1000, null, CompositeGroup.None, PreferedTemplate = "TextEntryLabelLeft")]
        public UnitlessValue StrokeSizeValue => _strokeSizeValue ??= new UnitlessValue(() => _facade, () => PropertyStrings.Stroke_Thickness)
        {
            DataSource = () => _strokeSize,
            MinValue = 0,
            MaxValue = 1000,
            CommandWhenChanged = value => new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(StrokeSize)), AnnotationToy.YieldList<Toy>(), model => ((DrawingAnnotationToyViewModel)model).AnnotationVm, value, () => string.Format(Strings.Set__0_, PropertyStrings.Stroke_Thickness)),
            EnabledCheck = () => !AnnotationToy.Locked
        };
    }
}
