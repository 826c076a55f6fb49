/*
 * View model for a drawing page. It stores page size, orientation, name, drawing type and a
 * default flag, serializes them in a fixed order, and derives the canvas, working space and
 * margins that the view renders. Zoom lives in a display factor that the zoom slider, the mouse
 * wheel and step zoom all set. Each change is clamped, refreshes the slider and is pushed to every
 * drawing item. The class also finds the content region annotation among its children, commits
 * drag results as commands, and adds an edit action that opens the drawing editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;


using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using UI.BusinessLogic.DisplayProperties;
using UI.Localization;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands.UserActions;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Reports;
using UI.Settings;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur]
    public class DrawingToyViewModel : ToyViewModel<DrawingToy>
    {
        private ContainerDetail _optionsContainer;
        private ButtonValue _editDrawing;
        /// <summary>
        /// The default page is portrait, named after the Letter paper kind, 816 wide by 1056 high.
        /// </summary>
        private double _pageHeight = 1056.0;
        private double _pageWidth = 816.0;
        private PageOrientation _pageOrientation = PageOrientation.Portrait;
        private string _pageName = PaperKind.Letter.ToString();
        private DrawingType _drawingType;
        private bool _default;
        /// <summary>
        /// Slider bounds in percent. The DisplayFactor setter clamps to 0.1 through 4.0, which is
        /// the same range expressed as a factor.
        /// </summary>
        private const double ZoomMax = 400.0;
        private const double ZoomMin = 10.0;
        private double _displayFactor = 1.0;
        //must be maintained in sorted order
        private readonly List<double> _zoomSteps = new List<double> { 0.1, 0.25, 0.3333, 0.5, 0.6667, 1.0, 2.0, 3, 4 };
        private PercentageValue _zoomValue;
        /// <summary>
        /// Resolved once from the IoC container and shared by all instances.
        /// </summary>
        private static readonly IThicknessService _thicknessService = IoC.GetInstance<IThicknessService>();

        /// <summary>
        /// Constructor Reqired for Serialization.
        /// </summary>
        public DrawingToyViewModel(DrawingToy toy, IFacade facade)
            : base(toy, facade, VisibilityState.Invisible)
        {
        }

        /// <summary>
        /// The field order written here must match the reads in the serialization constructor.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_pageName);
            s.Write(_pageOrientation);
            s.Write(_pageHeight);
            s.Write(_pageWidth);
            s.Write(_drawingType);
            s.Write(_default);
        }

        protected DrawingToyViewModel(BlurSerializer s)
            : base(s)
        {
            // Reads in exactly the order Serialize writes, after the base constructor has consumed
            // its own data.
            _pageName = s.ReadString();
            _pageOrientation = s.Read<PageOrientation>();
            _pageHeight = s.ReadDouble();
            _pageWidth = s.ReadDouble();
            _drawingType = s.Read<DrawingType>();
            _default = s.ReadBool();
        }

        public void InitializeDrawingType()
        {
            // A drawing that has a content region is promoted to PageLayout. Without one, the type
            // is left unchanged.
            if (DrawingType != UI.Interfaces.Reports.DrawingType.PageLayout && ContentRegion != null)
            {
                DrawingType = UI.Interfaces.Reports.DrawingType.PageLayout;
            }
        }

        [Container(self: Group.DrawingOptions, parent: Group.None, isDrillableContainer: false, Order = 50)]
        public ContainerDetail OptionsContainer
        {
            get
            {
                // Created lazily. The lock check is a delegate, so it reflects the toy's Locked
                // state at the moment it is asked.
                return _optionsContainer ?? (_optionsContainer = new ContainerDetail
                {
                    IsExpanded = true,
                    IsContentLocked = () => Toy.Locked
                });
            }
        }

        [Property(PreferedTemplate = "ButtonNoLabelIgnoreLock", Intersectable = true, Order = 20)]
        public ButtonValue EditDrawing
        {
            get
            {
                if (_editDrawing == null)
                {
                    _editDrawing = new ButtonValue(null, () => Strings.Edit
                        , DisplayPropertyTooltip.None, HorizontalAlignment.Center)
                    {
                        OnUserClicked = () =>
                        {
                            // The action is started without being awaited, and the click returns
                            // no command.
                            var action = new EditDrawingUserAction(this.Toy);
                            action.ExecuteAsync(null);
                            return null;
                        }
                    };
                }

                return _editDrawing;
            }
        }

        public DrawingContentRegionViewModel? ContentRegion
        {
            get
            {
                // Takes the first child that is a DrawingAnnotation of type ContentRegion;
                // children of other toy types become null and are skipped. The result is null when
                // no DrawingContentRegionViewModel comes back.
                return Facade.ViewModelManager.ViewModelForToy(Toy.Children.Select(c => c.GetToy() as DrawingAnnotation).FirstOrDefault(t => t?.AnnotationType == AnnotationType.ContentRegion)) as DrawingContentRegionViewModel;
            }
        }

        /// <summary>
        /// Margins are measured from the working space origin. With WorkingSpace.Left 816 and
        /// region Left 864, the left margin is 48; with page width 816 and region width 720, the
        /// right margin is 816 - 720 - 48 = 48.
        /// </summary>
        public object GetPageMarginFromContentRegion(Size pageSize)
        {
            if (ContentRegion != null)
            {
                var left = ContentRegion.Left - WorkingSpace.Left;
                var top = ContentRegion.Top - WorkingSpace.Top;
                return _thicknessService.Generate(
                    left,
                    top,
                    pageSize.Width - ContentRegion.Width - left,
                    pageSize.Height - ContentRegion.Height - top
                );
            }

            // Without a content region, the result is the service's empty thickness.
            return _thicknessService.Empty();
        }

        /// <summary>
        /// The PageHeight of the drawing.
        /// </summary>
        public double PageHeight 
        { 
            get => _pageHeight;
            set
            {
                _pageHeight = value;
                RaisePropertyChanged(nameof(PageHeight));
                RaisePropertyChanged(nameof(CanvasHeight));
            }
        }

        /// <summary>
        /// Derived from PageHeight, which is why the PageHeight setter also raises CanvasHeight.
        /// The same holds for the width pair below.
        /// </summary>
        public double CanvasHeight => PageHeight * 3.0; //three times the page height

        /// <summary>
        /// The PageWidth of the drawing.
        /// </summary>
        public double PageWidth 
        { 
            get => _pageWidth;
            set
            {
                _pageWidth = value;
                RaisePropertyChanged(nameof(PageWidth));
                RaisePropertyChanged(nameof(CanvasWidth));
            }
        }

        public double CanvasWidth => PageWidth * 3.0; //three times the page width

        public PageOrientation PageOrientation
        {
            get => _pageOrientation;
            set
            {
                _pageOrientation = value;
                RaisePropertyChanged(nameof(PageOrientation));
            }
        }

        public string PageName
        {
            get => _pageName;
            set
            {
                _pageName = value;
                RaisePropertyChanged(nameof(PageName));
            }
        }

        /// <summary>
        /// Rebuilt on every read from the toy's children, keeping only those whose view model is a
        /// DrawingItemBaseToyViewModel.
        /// </summary>
        public List<DrawingItemBaseToyViewModel> DrawingItems => Toy.GetChildren().Select(t => t.GetToy().GetViewModel(Facade) as DrawingItemBaseToyViewModel).Where(t => t != null).ToList();

        public DrawingType DrawingType
        {
            get => _drawingType;

            set
            {
                if (value != _drawingType)
                {
                    _drawingType = value;
                    RaisePropertyChanged(nameof(DrawingType));
                }
            }
        }

        public bool Default
        {
            get => _default;

            set
            {
                if (value != _default)
                {
                    _default = value;
                    RaisePropertyChanged(nameof(Default));
                }
            }
        }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// The WorkingSpace is the entire pannable area of the drawing.
        /// </summary>
        public Thickness WorkingSpace => new Thickness(PageWidth, PageHeight, PageWidth, PageHeight);

        /// <summary>
        /// The RawMargin is the actual render margin from the working space.
        /// </summary>
        public object RawMargin
        {
            get
            {
                // Read-only mode offsets by minus one page width and height on each side, for
                // example -816 and -1056 for the default page. Otherwise the margin is empty.
                return ReadOnly
                    ? _thicknessService.Generate(PageWidth * -1, PageHeight * -1, PageWidth * -1, PageHeight * -1)
                    : _thicknessService.Empty();
            }
        }

        /// <summary>
        /// The reverse of RawMargin: the working space padding applies only when the drawing is not
        /// read-only.
        /// </summary>
        public object WorkingMargin => ReadOnly ? _thicknessService.Empty() : _thicknessService.Generate(WorkingSpace);

        /// <summary>
        /// Annotation drawings get no page margin; every other type gets 45 on each side.
        /// </summary>
        public object PageMargin => _thicknessService.Generate(DrawingType == DrawingType.Annotation ? 0 : 45);

        public PercentageValue ZoomValue
        {
            get
            {
                if (_zoomValue == null)
                {
                    // The slider shows the stored factor as a percent, so 1.0 shows as 100. It
                    // writes back through DisplayFactor, so clamping and item propagation apply to
                    // slider changes too.
                    _zoomValue = new PercentageValue(() => Facade, () => PropertyStrings.AdjustZoom, DisplayPropertyTooltip.None, readOnly: false, showProgressBar: false)
                    {
                        DataSource = () => _displayFactor * 100,
                        MinValue = ZoomMin,
                        MaxValue = ZoomMax,
                        CommandWhenChanged = (newValue) =>
                        {
                            DisplayFactor = newValue / 100.0;
                            return null;
                        }
                    };
                }

                return _zoomValue;
            }
        }

        public double DisplayFactor
        {
            // Read-only drawings report 1.0 whatever factor is stored.
            get => ReadOnly ? 1.0 : _displayFactor;
            set
            {
                // A value within tolerance of the stored factor causes no notification, refresh or
                // item update. The check uses the unclamped value, so zooming past a bound, for
                // example 4.0 * 1.10 = 4.4, clamps back to 4.0 and still raises notifications.
                if (DoubleExtensionMethods.IsEqualWithinTolerance(value, _displayFactor))
                {
                    return;
                }
                _displayFactor = value.Clamp(0.1, 4.0);
                RaisePropertyChanged(nameof(DisplayFactor));

                //need to refresh zoom slider after mouse wheel zoom
                Facade.RequestRefresh(ZoomValue);

                // Each item receives the getter's value, so in read-only mode every item gets 1.0.
                foreach (var drawingItem in DrawingItems)
                {
                    drawingItem.DisplayFactor = DisplayFactor;
                }
            }
        }

        public void MouseWheelZoom(bool zoomIn)
        {
            // Each wheel notch scales by 10%: 1.0 becomes 1.1 when zooming in and about 0.909 when
            // zooming out, and the setter then clamps.
            DisplayFactor = DisplayFactor * (zoomIn ? 1.10 : (1.0 / 1.10));
        }

        public void StepZoom(bool zoomIn)
        {
            int index;
            if (zoomIn)
            {
                // Zooming in picks the first step above the current factor, and zooming out picks
                // the last step below it. From 0.8, zooming in gives 1.0 and zooming out gives
                // 0.6667. At 4.0 zooming in, or at 0.1 zooming out, no step qualifies, the index
                // is -1, and the factor stays.
                index = _zoomSteps.FindIndex((stepScale) => stepScale > DisplayFactor);
            }
            else
            {
                index = _zoomSteps.FindLastIndex((stepScale) => stepScale < DisplayFactor);
            }

            if (index != -1)
            {
                DisplayFactor = _zoomSteps[index];
            }
        }

        /// <summary>
        /// Each setter raises its own notification. The derived working space and margins are
        /// raised at the end, after the content region, if there is one, has optionally been reset.
        /// </summary>
        public void UpdatePageSizeAndOrientation(string pageName, PageOrientation pageOrientation, double width, double height, bool resetContentRegion = true)
        {
            PageName = pageName;
            PageOrientation = pageOrientation;
            PageWidth = width;
            PageHeight = height;

            if (resetContentRegion)
            {
                ContentRegion?.ResetPosition();
            }

            RaisePropertyChanged(nameof(WorkingSpace));
            RaisePropertyChanged(nameof(RawMargin));
            RaisePropertyChanged(nameof(WorkingMargin));
        }

        public Size GetPageMediaSize()
        {
            // Passes the stored size and orientation to the settings helper and returns the
            // result's width and height as a new Size.
            var size = PageLayoutSettings.GetSizeWithCorrectOrientation(new Size(PageWidth, PageHeight), PageOrientation);
            return new Size(size.Width, size.Height);
        }

        public void CommitDragToCommandStack(List<DrawingItemBaseToyViewModel> thingsToUpdate)
        {
            // An empty list does nothing. A single item runs its command directly, while several
            // items are grouped into one multi-command described as Move_Many.
            if (thingsToUpdate.Any())
            {
                if (thingsToUpdate.Count == 1)
                {
                    var command = new SetDrawingItemPositionAndSizeAfterDragCommand(Facade, thingsToUpdate[0].GetToy() as DrawingItemBase);
                    command.Run();
                }
                else
                {
                    List<ICommandBase> commands = new List<ICommandBase>();
                    foreach (var item in thingsToUpdate)
                    {
                        // The toy is cast with as, so a toy that is not a DrawingItemBase reaches
                        // the command as null.
                        commands.Add(new SetDrawingItemPositionAndSizeAfterDragCommand(Facade, item.GetToy() as DrawingItemBase));
                    }

                    var multicommand = MultiCommand.CreateForUnexecutedCommands(commands, commands.Count == 1 ? commands[0].Description : PropertyStrings.Move_Many);
                    multicommand.Run();
                }
            }
        }

        public override string IconResource
        {
            get
            {
                // Each drawing type maps to its own tree icon; any other value falls back to
                // UndefinedIcon.
                switch (DrawingType)
                {
                    case DrawingType.Report:
                        return "DrawingIcon";
                    case DrawingType.PageLayout:
                        return "PageLayoutTreeIcon";
                    case DrawingType.NoPrint:
                        return "TitlePageTreeIcon";
                    case DrawingType.Annotation:
                        return "FigureIcon";
                    default:
                        return "UndefinedIcon";
                }
            }
        }

        /// <summary>
        /// Adds the edit and add-play actions to the set the base class returns.
        /// </summary>
        public override HashSet<Type> GetMenuItems()
        {
            var returnValue = base.GetMenuItems();
            returnValue.Add(typeof(EditDrawingUserAction));
            returnValue.Add(typeof(AddPlayDrawingUserAction));
            return returnValue;
        }

        /// <summary>
        /// Opens the drawing editor for a single drawing toy through the injected drawing manager.
        /// </summary>
        private class EditDrawingUserAction : UserAction
        {
            private readonly DrawingToy _drawingToy;

            public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> _, List<Toy> toys)
            {
                // Offered only when exactly one cubby is in context. It then casts the first toy
                // to DrawingToy, so the toys list must be non-empty and start with a DrawingToy.
                if (cubbyVMs.Count == 1)
                {
                    actionList.Add(new EditDrawingUserAction((DrawingToy)toys[0]));
                }
            }

            public EditDrawingUserAction(DrawingToy toy)
            {
                _drawingToy = toy;
            }

            protected override async Task OnExecute()
            {
                // Runs synchronously inside the async method; nothing is awaited.
                Injector.GetInstance<IDrawingManager>().ShowEditor(_drawingToy);
            }

            public override string MenuTitle { get => Strings.Edit; }

            public override int Priority => 1;
        }
    }
}
