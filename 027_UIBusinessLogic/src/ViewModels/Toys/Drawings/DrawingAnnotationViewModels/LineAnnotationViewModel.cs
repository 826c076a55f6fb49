/*
 * Models a straight-line annotation by its two end points and an optional arrowhead at either end.
 * Each end-point setter raises its own change notification and then recomputes the barb points of
 * both arrowheads, so those coordinates follow the line as it moves. The arrow flags are edited
 * through check-box values built on first access. These issue a SetViewModelPropertyCommand
 * against the backing field and are disabled while the toy is locked. Serialization appends the
 * four coordinates and the two flags after the stroke data.
 */
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    [Blur("LineAnnotationViewModel", 0)]
    public class LineAnnotationViewModel : AnnotationWithStrokeViewModel, ITwoPointViewModel
    {
        private double _x1;
        private double _y1;
        private double _x2;
        private double _y2;
        private bool _startArrow;
        private BoolValue _startArrowValue;
        private bool _endArrow;
        private BoolValue _endArrowValue;

        // ReSharper disable once SuggestBaseTypeForParameter
        public LineAnnotationViewModel(IFacade facade, DrawingAnnotation annotationToy)
            : base(facade, annotationToy)
        {
        }

        public LineAnnotationViewModel(LineAnnotationViewModel source) : base(source)
        {
            X1 = source.X1;
            Y1 = source.Y1;
            X2 = source.X2;
            Y2 = source.Y2;
            StartArrow = source.StartArrow;
            EndArrow = source.EndArrow;
        }

        protected LineAnnotationViewModel(BlurSerializer s) : base(s)
        {
            _x1 = s.ReadDouble();
            _y1 = s.ReadDouble();
            _x2 = s.ReadDouble();
            _y2 = s.ReadDouble();
            _startArrow = s.ReadBool();
            _endArrow = s.ReadBool();

            // The fields above are set directly, bypassing the setters, so the arrow points are
            // computed once here after all four coordinates are read.
            CalculateArrowPoints();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // The write order must match the read order in the deserializing constructor.
            s.Write(_x1);
            s.Write(_y1);
            s.Write(_x2);
            s.Write(_y2);
            s.Write(_startArrow);
            s.Write(_endArrow);
        }

        public double X1
        {
            get => _x1;
            set
            {
                _x1 = value;

                RaisePropertyChanged(nameof(X1));
                // Setting all four coordinates, as the copy constructor does, runs this
                // calculation four times; the barbs are correct once the last coordinate is set.
                CalculateArrowPoints();
            }
        }

        public double Y1
        {
            get => _y1;
            set
            {
                _y1 = value;

                RaisePropertyChanged(nameof(Y1));
                CalculateArrowPoints();
            }
        }

        public double X2
        {
            get => _x2;
            set
            {
                _x2 = value;

                RaisePropertyChanged(nameof(X2));
                CalculateArrowPoints();
            }
        }

        public double Y2
        {
            get => _y2;
            set
            {
                _y2 = value;

                RaisePropertyChanged(nameof(Y2));
                CalculateArrowPoints();
            }
        }

        public double OldX1 { get; set; }

        public double OldY1 { get; set; }

        public double OldX2 { get; set; }

        public double OldY2 { get; set; }

        /// <summary>
        /// Snapshots the current end points into the Old properties; nothing here reads them back.
        /// </summary>
        public override void SavePositionForcommand()
        {
            OldX1 = X1;
            OldY1 = Y1;
            OldX2 = X2;
            OldY2 = Y2;
        }

        public bool StartArrow
        {
            get => _startArrow;
            // A plain setter with no change notification; the check box reads the backing field
            // through its data source.
            set => _startArrow = value;
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue StartArrowValue
        {
            get
            {
                if (_startArrowValue == null)
                {
                    // The command targets the backing field rather than this property.
                    _startArrowValue = new BoolValue(() => UI.Localization.PropertyStrings.Start_Arrow)
                    {
                        DataSource = () => _startArrow,
                        CommandWhenChanged = val => new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_startArrow)), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, val)
                    };
                    _startArrowValue.EnabledCheck = () => !AnnotationToy.Locked;
                }
                return _startArrowValue;
            }
        }

        public bool EndArrow
        {
            get => _endArrow;
            set => _endArrow = value;
        }

        [Property(Group.None, true, 1000, null, CompositeGroup.None, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue EndArrowValue
        {
            get
            {
                if (_endArrowValue == null)
                {
                    _endArrowValue = new BoolValue(() => UI.Localization.PropertyStrings.End_Arrow)
                    {
                        DataSource = () => _endArrow,
                        CommandWhenChanged = val => new SetViewModelPropertyCommand(_facade, this.GetPropOrField(nameof(_endArrow)), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, val)
                    };
                    _endArrowValue.EnabledCheck = () => !AnnotationToy.Locked;
                }
                return _endArrowValue;
            }
        }

        /// <summary>
        /// Barb points of the start arrowhead. They are auto-properties, set only by
        /// CalculateArrowPoints.
        /// </summary>
        public double StartArrowX2 { get; set; }

        public double StartArrowY2 { get; set; }

        public double StartArrowX3 { get; set; }

        public double StartArrowY3 { get; set; }

        public double EndArrowX2 { get; set; }

        public double EndArrowY2 { get; set; }

        public double EndArrowX3 { get; set; }

        public double EndArrowY3 { get; set; }

        /// <summary>
        /// Each barb point lies 10 units back along the line from its end point and 10 units to one
        /// side, so the barbs sit at 45 degrees. For a line from (0,0) to (100,0), the unit
        /// direction is (1,0), which gives end barbs at (90,10) and (90,-10).
        /// </summary>
        private void CalculateArrowPoints()
        {
            var direction = new NVector3(X2 - X1, Y2 - Y1, 0).Normalize();
            EndArrowX2 = X2 - direction.x * 10 - direction.y * 10;
            EndArrowY2 = Y2 - direction.y * 10 + direction.x * 10;
            EndArrowX3 = X2 - direction.x * 10 + direction.y * 10;
            EndArrowY3 = Y2 - direction.y * 10 - direction.x * 10;

            // The start arrowhead points the other way, so the direction is reversed before the
            // same formulas are applied at (X1, Y1). For the same line this gives (10,-10) and
            // (10,10).
            direction = new NVector3(X1 - X2, Y1 - Y2, 0).Normalize();
            StartArrowX2 = X1 - direction.x * 10 - direction.y * 10;
            StartArrowY2 = Y1 - direction.y * 10 + direction.x * 10;
            StartArrowX3 = X1 - direction.x * 10 + direction.y * 10;
            StartArrowY3 = Y1 - direction.y * 10 - direction.x * 10;

            // The barb properties raise no notification of their own, so each one is announced
            // here after all eight are computed.
            RaisePropertyChanged(nameof(StartArrowX2));
            RaisePropertyChanged(nameof(StartArrowY2));
            RaisePropertyChanged(nameof(StartArrowX3));
            RaisePropertyChanged(nameof(StartArrowY3));

            RaisePropertyChanged(nameof(EndArrowX2));
            RaisePropertyChanged(nameof(EndArrowY2));
            RaisePropertyChanged(nameof(EndArrowX3));
            RaisePropertyChanged(nameof(EndArrowY3));
        }
    }
}
