/*
 * Base view model for items placed on a drawing page. It holds each item's position, size,
 * rotation, scale and stacking order in page units. It exposes Top, Left, Width and Height as
 * LengthValue properties in inches, measured from the drawing's working space, which issue
 * position and size commands when edited. There are three constructors: wrap a new toy, copy for
 * paste, and deserialize; each one registers for lock events. Default size and placement come from
 * CalculatePositionAndSize, which fits the item inside the page margins of the owning
 * DrawingToyViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Injection;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur("DrawingItemBaseToyViewModel")]
    public class DrawingItemBaseToyViewModel : ToyViewModel<DrawingItemBase>
    {
        /// <summary>
        /// Handle for the lock event registration; it is disposed in OnDispose so that
        /// OnLockChanged stops being called once this view model goes away.
        /// </summary>
        private readonly IDisposable lockEventResponse;

        /// <summary>
        /// A copy is shifted this many page units down and right; for example, a source at Top 50,
        /// Left 80 gives a copy at 60, 90.
        /// </summary>
        private const double CopyOffset = 10;

        public DrawingItemBaseToyViewModel(DrawingItemBase toy, IFacade facade) : base(toy, facade)
        {
            FirstWrap = true;

            // ZIndex is taken from the number of items already in the drawing (for example, 3
            // existing items give 3) before the layout fills in size and position.
            InitializeZIndex();
            InitializePositionAndSize();

            lockEventResponse = EventManager.Register(ToyVmEvent.Lock, OnLockChanged);
        }

        public DrawingItemBaseToyViewModel(DrawingItemBaseToyViewModel source) : base(source)
        {
            // The copy keeps the source's size, rotation and scale but not its selection.
            Top = source.Top + CopyOffset;
            Left = source.Left + CopyOffset;
            Width = source.Width;
            Height = source.Height;
            ZIndex = source.ZIndex;
            Angle = source.Angle;
            ScaleX = source.ScaleX;
            ScaleY = source.ScaleY;
            IsSelected = false;
            FirstWrap = false;

            FirstWrap = false;
            // The ZIndex copied above is replaced by the drawing's current item count.
            InitializeZIndex();
            
            lockEventResponse = EventManager.Register(ToyVmEvent.Lock, OnLockChanged);
        }

        private void OnLockChanged()
        {
            // Becoming locked forces edit mode off; unlocking leaves edit mode as it is.
            if (LockedByUser)
            {
                InEditMode = false;
            }
        }

        protected DrawingItemBaseToyViewModel(BlurSerializer s) : base(s)
        {
            // The ten layout fields are read in exactly the order Serialize writes them, so any
            // change on one side needs the same change on the other. Backing fields are set
            // directly, so loading raises no notifications or refresh requests.
            _top = s.ReadDouble();
            _left = s.ReadDouble();
            _width = s.ReadDouble();
            _height = s.ReadDouble();
            _zIndex = s.ReadInt();
            _angle = s.ReadDouble();
            _scaleX = s.ReadDouble();
            _scaleY = s.ReadDouble();
            _aspectWidth = s.ReadDouble();
            _aspectHeight = s.ReadDouble();
            FirstWrap = false;

            lockEventResponse = EventManager.Register(ToyVmEvent.Lock, OnLockChanged);
        }

        public override void Serialize(BlurSerializer s)
        {
            // Base data is written first, matching the base constructor, which reads before this
            // class's constructor does.
            base.Serialize(s);

            s.Write(_top);
            s.Write(_left);
            s.Write(_width);
            s.Write(_height);
            s.Write(_zIndex);
            s.Write(_angle);
            s.Write(_scaleX);
            s.Write(_scaleY);
            s.Write(_aspectWidth);
            s.Write(_aspectHeight);
        }

        public override string IconResource => "DrawingIcon";

        protected override void OnDispose()
        {
            lockEventResponse.Dispose();
            base.OnDispose();
        }

        private void InitializeZIndex()
        {
            // With no owning drawing view model, ZIndex falls back to 0.
            ZIndex = GetDrawingToyViewModel()?.DrawingItems.Count ?? 0;
        }

        public DrawingToyViewModel GetDrawingToyViewModel()
        {
            // Looks up the toy's drawing ancestor through WaitForToyToBeWrapped; the result is
            // null when that view model is not a DrawingToyViewModel.
            return Facade.ViewModelManager.WaitForToyToBeWrapped(Toy.FindDrawingAncestor()) as DrawingToyViewModel;
        }

        private bool _isSelected;
        /// <summary>
        /// When this item is selected, the eyeball command applies to every selected item in the
        /// drawing instead of to this item alone.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }
        
        private bool _selectable = true;
        public bool Selectable
        {
            get { return _selectable; }
            set
            {
                if (_selectable == value)
                {
                    return;
                }
                _selectable = value;
                RaisePropertyChanged(nameof(Selectable));
            }
        }

        /// <summary>
        /// A new command is built on every get. It looks up the drawing view model with
        /// ViewModelForToy and does nothing if none is found.
        /// </summary>
        public DelegateCommand OnEyeballClicked =>
            new(() =>
            {
                var drawingViewModel = Facade.ViewModelManager.ViewModelForToy(Toy.FindDrawingAncestor()) as DrawingToyViewModel;
                if (drawingViewModel != null)
                {
                    VisibilityState visibilityState;
                    // Visible and PartiallyVisible both switch to Hidden; any other state switches
                    // to Visible.
                    switch (VisibilityState)
                    {
                        case VisibilityState.Visible:
                        case VisibilityState.PartiallyVisible:
                            visibilityState = VisibilityState.Hidden;
                            break;

                        default:
                            visibilityState = VisibilityState.Visible;
                            break;
                    }
                    
                    // Find items that are selected for further processing
                    var drawingItemsToSetVisibility = IsSelected
                        ? drawingViewModel.DrawingItems.Where(di => di.IsSelected).Select(di => di.Toy).ToHashSet<GARSALIA.Data.Framework.Toy>()
                        : [Toy];

                    // Create a visibility command and run it - this is what tracks undo operation and works with the observer pattern to 'rerun' itself
                    // when the undo/redo stack is used.
                    var visibilityCommand = new SetVisibilityCommand(Facade, drawingItemsToSetVisibility, visibilityState);
                    visibilityCommand.Run();
                }
            });

        #region Edit Mode

        private bool _inEditMode;

        public bool InEditMode
        {
            get { return _inEditMode; }
            set
            {
                if (_inEditMode == value)
                {
                    return;
                }

                _inEditMode = value;
                RaisePropertyChanged(nameof(InEditMode));
                // OnEditModeChanged runs only after a real change and after the notification has
                // been raised.
                OnEditModeChanged();
            }
        }

        /// <summary>
        /// Base items cannot be edited; subclasses override this to allow editing.
        /// </summary>
        public virtual bool CanEdit => false;

        public virtual void OnEditModeChanged()
        {
        }

        #endregion Edit Mode

        #region positioning and size related PortionDrawItem

        /// <summary>
        /// Page units are taken as 96 per inch, so 144 units read as 1.5 inches.
        /// </summary>
        private const double UnitsToInches = 1.0 / 96.0;

        private AnchorPosition _anchorPos;

        /// <summary>
        /// If no drawing view model is found, a new Thickness is used.
        /// </summary>
        private Thickness DrawingMargin => GetDrawingToyViewModel()?.WorkingSpace ?? new Thickness();

        /// <summary>
        /// The anchor does not move the item; it only changes which point TopValue and LeftValue
        /// report, and then requests a refresh.
        /// </summary>
        public AnchorPosition AnchorPos
        {
            get { return _anchorPos; }
            set
            {
                if (_anchorPos == value)
                {
                    return;
                }

                _anchorPos = value;
                RaisePropertyChanged(nameof(AnchorPos));
                Facade.RequestRefresh(this);
            }
        }

        private double _top = 50;

        public double Top
        {
            get { return _top; }
            set
            {
                // Differences below 1e-14 are ignored, so setting the same value again raises no
                // notification or refresh.
                if (Math.Abs(_top - value) < 1e-14)
                {
                    return;
                }

                _top = value;
                RaisePropertyChanged(nameof(Top));
                Facade.RequestRefresh(this);
            }
        }

        private LengthValue _topValue;

        /// <summary>
        /// Distance from the item's top edge to the anchor point: the full Height for bottom
        /// anchors, half the Height for middle anchors, and 0 otherwise; for example, Height 200
        /// with MiddleLeft gives 100.
        /// </summary>
        public double TopAnchorOffset()
        {
            if (AnchorPos == AnchorPosition.BottomCenter ||
                AnchorPos == AnchorPosition.BottomLeft ||
                AnchorPos == AnchorPosition.BottomRight)
            {
                return Height;
            }

            if (AnchorPos == AnchorPosition.MiddleCenter ||
                AnchorPos == AnchorPosition.MiddleLeft ||
                AnchorPos == AnchorPosition.MiddleRight)
            {
                return Height / 2;
            }

            return 0;
        }

        private double _displayFactor = 1;

        /// <summary>
        /// A change re-notifies Top, Left, Width and Height so anything bound to them re-reads
        /// them; their stored values stay as they are.
        /// </summary>
        public double DisplayFactor
        {
            get { return _displayFactor; }
            set
            {
                if (_displayFactor.IsEqualWithinTolerance(value))
                {
                    return;
                }

                _displayFactor = value;
                RaisePropertyChanged(nameof(DisplayFactor));
                RaisePropertyChanged(nameof(Top));
                RaisePropertyChanged(nameof(Left));
                RaisePropertyChanged(nameof(Width));
                RaisePropertyChanged(nameof(Height));
            }
        }

        [Refreshable]
        public LengthValue TopValue
        {
            get
            {
                // Created once and then reused. For example, Top 240 with a middle anchor on
                // Height 96 (offset 48) and a working space top of 0 gives (240 + 48) / 96 = 3
                // inches. An entered value goes through the inverse formula into a position
                // command that keeps Left. Editing is disabled while the toy is locked.
                _topValue ??= new LengthValue(() => Facade, null)
                {
                    DataSource = () => (Top + TopAnchorOffset() - DrawingMargin.Top) * UnitsToInches,
                    CommandWhenChanged = value => new SetDrawingItemPositionCommand(Facade, Toy, value / UnitsToInches - TopAnchorOffset() + DrawingMargin.Top, Left),
                    EnabledCheck = () => !Toy.Locked
                };

                return _topValue;
            }
        }

        private double _left = 50;

        public double Left
        {
            get { return _left; }
            set
            {
                if (Math.Abs(_left - value) < 1e-14)
                {
                    return;
                }

                _left = value;
                RaisePropertyChanged(nameof(Left));
                Facade.RequestRefresh(this);
            }
        }

        private LengthValue _leftValue;

        /// <summary>
        /// Horizontal counterpart of TopAnchorOffset: the full Width for right anchors, half the
        /// Width for center anchors, and 0 for left anchors.
        /// </summary>
        public double LeftAnchorOffset()
        {
            if (AnchorPos == AnchorPosition.TopRight ||
                AnchorPos == AnchorPosition.MiddleRight ||
                AnchorPos == AnchorPosition.BottomRight)
            {
                return Width;
            }

            if (AnchorPos == AnchorPosition.TopCenter ||
                AnchorPos == AnchorPosition.MiddleCenter ||
                AnchorPos == AnchorPosition.BottomCenter)
            {
                return Width / 2;
            }

            return 0;
        }

        [Refreshable]
        public LengthValue LeftValue
        {
            get
            {
                // Uses the same conversion as TopValue along the horizontal axis; an entered value
                // becomes a position command that keeps the current Top.
                _leftValue ??= new LengthValue(() => Facade, null)
                {
                    DataSource = () => (Left + LeftAnchorOffset() - DrawingMargin.Left) * UnitsToInches,
                    CommandWhenChanged = value => new SetDrawingItemPositionCommand(Facade, Toy, Top, value / UnitsToInches - LeftAnchorOffset() + DrawingMargin.Left),
                    EnabledCheck = () => !Toy.Locked
                };

                return _leftValue;
            }
        }

        /// <summary>
        /// NaN marks a size that has not been set yet; CalculatePositionAndSize replaces it with
        /// the available page width.
        /// </summary>
        protected double _width = double.NaN;
        protected virtual double MaxWidth => double.PositiveInfinity;
        public double Width
        {
            get { return _width; }
            set
            {
                if (Math.Abs(_width - value) < 1e-14)
                {
                    return;
                }

                _width = value;
                // The value is clamped after the tolerance check; subclasses can lower the cap by
                // overriding MaxWidth.
                if (_width > MaxWidth)
                {
                    _width = MaxWidth;
                }
                RaisePropertyChanged(nameof(Width));
                Facade.RequestRefresh(this);
            }
        }

        protected UI.BusinessLogic.DisplayProperties.LengthValue _widthValue;

        [Refreshable]
        public virtual LengthValue WidthValue => _widthValue ??= GetWidthValue();

        protected UI.BusinessLogic.DisplayProperties.LengthValue GetWidthValue()
        {
            // With LockAspectRatio on, the height follows the current Height/Width ratio; for
            // example, at 200x100 units, entering 4 inches gives a width of 384 and a height of 4
            // * 0.5 * 96 = 192 units.
            return new UI.BusinessLogic.DisplayProperties.LengthValue(() => Facade, null)
            {
                DataSource = () => Width * UnitsToInches,
                CommandWhenChanged = value => new SetDrawingItemSizeCommand(Facade, Toy, value / UnitsToInches, LockAspectRatio ? value * (Height / Width) / UnitsToInches : Height),
                MinValue = 0,
                EnabledCheck = () => !Toy.Locked
            };
        }

        private bool _lockAspectRatio;

        public virtual bool LockAspectRatio
        {
            get { return _lockAspectRatio; }
            set
            {
                if (_lockAspectRatio == value)
                {
                    return;
                }

                // Turning the lock on records the current size in AspectWidth and AspectHeight;
                // turning it off keeps the last recorded size. No change notification is raised.
                _lockAspectRatio = value;
                if (_lockAspectRatio)
                {
                    AspectWidth = Width;
                    AspectHeight = Height;
                }
            }
        }

        protected double _height = double.NaN;
        protected virtual double MaxHeight => double.PositiveInfinity;
        public double Height
        {
            get { return _height; }
            set
            {
                if (Math.Abs(_height - value) < 1e-14)
                {
                    return;
                }

                _height = value;
                if (_height > MaxHeight)
                {
                    _height = MaxHeight;
                }
                RaisePropertyChanged(nameof(Height));
                Facade.RequestRefresh(this);
            }
        }

        protected UI.BusinessLogic.DisplayProperties.LengthValue _heightValue;

        [Refreshable]
        public virtual LengthValue HeightValue => _heightValue ??= GetHeightValue();

        protected UI.BusinessLogic.DisplayProperties.LengthValue GetHeightValue()
        {
            // Mirror of GetWidthValue: with the lock on, the width follows the current
            // Width/Height ratio.
            return new UI.BusinessLogic.DisplayProperties.LengthValue(() => Facade, null)
            {
                DataSource = () => Height * UnitsToInches,
                CommandWhenChanged = value => new SetDrawingItemSizeCommand(Facade, Toy, LockAspectRatio ? value * (Width / Height) / UnitsToInches : Width, value / UnitsToInches),
                MinValue = 0,
                EnabledCheck = () => !Toy.Locked
            };
        }

        private double _angle;

        /// <summary>
        /// TransformPoint uses the rotation angle; unlike position and size, changing it sends no
        /// refresh request.
        /// </summary>
        public double Angle
        {
            get { return _angle; }
            set
            {
                if (Math.Abs(_angle - value) < 1e-14)
                {
                    return;
                }

                _angle = value;
                RaisePropertyChanged(nameof(Angle));
            }
        }

        private double _scaleX = 1;

        public double ScaleX
        {
            get { return _scaleX; }
            set
            {
                if (Math.Abs(_scaleX - value) < 1e-14)
                {
                    return;
                }

                _scaleX = value;
                RaisePropertyChanged(nameof(ScaleX));
            }
        }

        private double _scaleY = 1;

        public double ScaleY
        {
            get { return _scaleY; }
            set
            {
                if (Math.Abs(_scaleY - value) < 1e-14)
                {
                    return;
                }

                _scaleY = value;
                RaisePropertyChanged(nameof(ScaleY));
            }
        }

        private int _zIndex;

        public int ZIndex
        {
            get { return _zIndex; }
            set
            {
                if (_zIndex == value)
                {
                    return;
                }

                _zIndex = value;
                RaisePropertyChanged(nameof(ZIndex));
            }
        }

        /// <summary>
        /// True between OnDragStarted and OnDragEnded.
        /// </summary>
        protected bool _inDrag;
        
        /// <summary>
        /// Transforms the point with Angle about the item's center, (Left + Width/2, Top +
        /// Height/2), using the ITransformer from the container.
        /// </summary>
        public NVector2D TransformPoint(NVector2D pointFrom) => IoC.GetInstance<ITransformer>().TransformPoint(pointFrom, Angle, Left + Width / 2, Top + Height / 2);

        public virtual void OnPositionChanged()
        {
        }

        public virtual void OnSizeChanged()
        {
        }

        //values before any position or avatar size move to implement undo properly
        public double OldLeft { get; set; }
        public double OldTop { get; set; }
        public double OldWidth { get; set; }
        public double OldHeight { get; set; }
        public double OldAngle { get; set; }

        /// <summary>
        /// Called when a drag starts; the Old values keep the layout from before the move or
        /// resize. It is virtual, so subclasses can record more state.
        /// </summary>
        public virtual void SavePositionForCommand()
        {
            OldLeft = Left;
            OldTop = Top;
            OldWidth = Width;
            OldHeight = Height;
            OldAngle = Angle;
        }

        //Xaml sends events about the graphic pane being moved around or resized
        //this is the same thing, but for parts on the paper

        public void OnDragStarted()
        {
            _inDrag = true;
            SavePositionForCommand();
        }

        public void OnDragEnded()
        {
            _inDrag = false;
        }

        /// <summary>
        /// Size recorded when the aspect lock turns on; it is saved and loaded with the other
        /// layout fields.
        /// </summary>
        private double _aspectWidth;

        public double AspectWidth
        {
            get { return _aspectWidth; }
            set { _aspectWidth = value; }
        }

        private double _aspectHeight;

        public double AspectHeight
        {
            get { return _aspectHeight; }
            set { _aspectHeight = value; }
        }

        /// <summary>
        /// True only for items built by the wrapping constructor; the copy and deserializing
        /// constructors set it to false.
        /// </summary>
        public bool FirstWrap { get; set; }

        public virtual void OnFirstWrap()
        {
        }

        public virtual void OnLoadedToView(bool readOnly)
        {
        }

        public virtual void OnUnloadedFromView(bool readOnly)
        {
        }
        #endregion

        /// <summary>
        /// set the Top, Width, Height, and Left all based upon what is in View
        /// </summary>
        public virtual void InitializePositionAndSize()
        {
            // Uses centered alignment in both directions without keeping the aspect ratio.
            CalculatePositionAndSize(DisplayProperties.HorizontalAlignment.Center, VerticalAlignment.Center);
        }

        /// <summary>
        /// Fills a NaN or infinite size with the area inside the page margins, optionally shrinks
        /// the item to fit while keeping its ratio, then places it by alignment relative to the
        /// drawing's WorkingSpace. It does nothing if no drawing view model is found. For example,
        /// page height 850 with a top margin of 50 gives an available height of 750; a NaN Height
        /// becomes 750, and centered it gets Top = WorkingSpace.Top + 425 - 375.
        /// </summary>
        public void CalculatePositionAndSize(
            DisplayProperties.HorizontalAlignment horizontalAlignment = DisplayProperties.HorizontalAlignment.Center,
            VerticalAlignment verticalAlignment = VerticalAlignment.Center,
            bool maintainAspect = false)
        {
            var drawingViewModel = GetDrawingToyViewModel();
            if (drawingViewModel == null) return;

            // Spec lists margins as actual spaces between the edge of the paper and a box. So we can't just take the doc height minus the two margins (Top vs. Height and Left vs. Width);
            // instead we have to take it minus *twice* each of those values.
            //  - Top = margin.Top; Height = doc.Height - 2*margin.Top;
            //  - Left = margin.Left; Width = doc.Width - 2*margin.Left;
            var margin = IoC.GetInstance<IThicknessService>().ToThickness(drawingViewModel.PageMargin);
            var availableHeight = drawingViewModel.PageHeight - 2 * margin.Top;
            var availableWidth = drawingViewModel.PageWidth - 2 * margin.Left;

            if (Height.IsNaNOrInfinity())
            {
                Height = availableHeight;
            }
            //set up height so it fits vertically, with some room for the summary
            if (Height.IsEqualWithinTolerance(availableHeight) && (verticalAlignment == VerticalAlignment.Top || verticalAlignment == VerticalAlignment.Bottom))
            {
                // A top- or bottom-aligned item at full height is reduced to three quarters, for
                // example 750 becomes 562.5.
                Height *= 0.75;
            }

            if (Width.IsNaNOrInfinity())
            {
                Width = availableWidth;
            }
            //set up width so it fits horizontally, with some room for the summary
            if (Width.IsEqualWithinTolerance(availableWidth) && (horizontalAlignment == default(DisplayProperties.HorizontalAlignment) || horizontalAlignment == DisplayProperties.HorizontalAlignment.Right))
            {
                // A full-width item is reduced to three quarters for the default alignment value
                // or for right alignment, for example 1000 becomes 750.
                Width *= 0.75;
            }

            if (maintainAspect)
            {
                // if our maintaining aspect will make width bigger than the page, we do NOT give it much space, and we adjust height
                if (Width > availableWidth)
                {
                    // Both sides are scaled by the same factor so the ratio holds; for example,
                    // 1200x600 in an available width of 1000 becomes 1000x500.
                    var scalar = availableWidth / Width;
                    Width = availableWidth;
                    Height *= scalar;
                }

                // if our maintaining aspect will make Height bigger than the page, we do NOT give it much space, and we adjust Width
                if (Height > availableHeight)
                {
                    // Height is checked after width, so the result fits both; for example,
                    // 1000x900 in an available height of 750 becomes about 833.3x750.
                    var scalar = availableHeight / Height;
                    Height = availableHeight;
                    Width *= scalar;
                }
            }

            //Set up width if we want to center horizontally (we want to center vertically below)
            switch (horizontalAlignment)
            {
                case DisplayProperties.HorizontalAlignment.Center:
                    // Centering uses the full page width, not the margins, so the item sits at the
                    // middle of the page.
                    Left = drawingViewModel.WorkingSpace.Left + (drawingViewModel.PageWidth / 2) - (Width / 2);
                    break;
                case DisplayProperties.HorizontalAlignment.Left:
                    Left = drawingViewModel.WorkingSpace.Left + margin.Left;
                    break;
                case DisplayProperties.HorizontalAlignment.Right:
                    // Puts the item's right edge margin.Right inside the page's right edge.
                    Left = drawingViewModel.WorkingSpace.Left + drawingViewModel.PageWidth - margin.Right - Width;
                    break;
            }

            // Math below is intended to put the drawing item at total position = WorkingSpaceOffset + desired position
            switch (verticalAlignment)
            {
                case VerticalAlignment.Center:
                    Top = drawingViewModel.WorkingSpace.Top + (drawingViewModel.PageHeight / 2) - (Height / 2);
                    break;
                case VerticalAlignment.Top:
                    Top = drawingViewModel.WorkingSpace.Top + margin.Top;
                    break;
                case VerticalAlignment.Bottom:
                    // Puts the item's bottom edge margin.Bottom above the page's bottom edge.
                    Top = drawingViewModel.WorkingSpace.Top + drawingViewModel.PageHeight - margin.Bottom - Height;
                    break;
            }
        }

        #region Actions
        /// <summary>
        /// Deletes the cubby that holds this toy (Toy.WhoHoldsMe); a new command is built on every
        /// get.
        /// </summary>
        public AsyncDelegateCommand OnDelete => new(async _ =>
        {
            var deleteCommand = new DeleteCommand(Facade, Toy.WhoHoldsMe);
            await deleteCommand.Run();
        });
        #endregion

        public virtual DrawingItemCopyContainer MakeCopyContainerForPaste()
        {
            // The base copy is an unnamed DrawingItemBase; the Toy set in the initializer replaces
            // the one set by the copy constructor.
            var newToy = new DrawingItemBase();

            return new DrawingItemCopyContainer
            {
                ViewModel = new DrawingItemBaseToyViewModel(this)
                {
                    Toy = newToy
                },
                Toy = newToy
            };
        }

        public override HashSet<Type> GetMenuItems()
        {
            // Menu actions offered for drawing items: moving items to a layer and moving items.
            return
            [
                typeof(MoveDrawingItemToLayerAction),
                typeof(MoveDrawingItemToLayerAction),
                typeof(MoveDrawingItemsAction),
                typeof(MoveDrawingItemsAction),
            ];
        }
    }
}
