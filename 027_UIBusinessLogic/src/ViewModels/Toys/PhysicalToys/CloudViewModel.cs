/*
 * Builds the property panel for a point cloud and holds the cloud's display settings: colouring
 * mode, boundary mode, point size, direction display and the direction interval. The display
 * objects are created in CommonInit, which runs from the main constructor and again from
 * OnFacadeAssigned. Each display reads these settings through lambdas and turns a user edit into
 * an undoable command that writes back to the settings. The deserializing constructor reads the
 * fields back in the order Serialize writes them, branching on the saved schema. CommonInit,
 * OnDeleted and OnRestored keep the facade's cloud count in step with the cloud's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Settings.Base;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [Blur("CloudViewModel", 7)]
    public class CloudViewModel : PhysicalToyViewModel<Cloud>, IProvideValuesForColorizedOutputVm, ISummaryStatistics, IRespondToCleaningViewModel
    {
        /// <summary>
        /// The raw stored choice, saved and loaded as is; reads go through the ColoringMode getter,
        /// which can substitute a fallback.
        /// </summary>
        private CloudColoringMode _coloringMode;
        /// <summary>
        /// Created on first access of SummaryStatisticsBindable and reused after that.
        /// </summary>
        private StatisticsBindable _summaryStatisticsBindable;
    
        #region events

        public delegate void OnCleanedDelegate(Cloud cleanedCloud); 
        /// <summary>
        /// Raised by OnCleaned with the cleaned Toy as its argument.
        /// </summary>
        public event OnCleanedDelegate OnCloudCleaned;

        #endregion

        #region constructors

        public CloudViewModel(Cloud cloud, IFacade facade) : base(cloud, facade)
        {
            // Aperture-origin clouds always start in the Metadata visibility state; other types
            // keep the base class's state unless the case below applies.
            switch (cloud.CloudType)
            {
                case CloudType.ApertureOrigin:
                case CloudType.ApertureOriginDeviations:
                    _visibilityState = VisibilityState.Metadata;
                    break;

                case CloudType.CrossSectionDeviations:
                    // Assumes that for this cloud type the computable is a CrossSectionCutToy
                    // wrapping a CrossSectionAnalysis; any other shape throws an
                    // InvalidCastException. The state changes only if the analysis has at least
                    // one input nominal.
                    if (((CrossSectionAnalysis)((CrossSectionCutToy)Toy.MyComputable).MyComputable).GetInputNominals().Any()) _visibilityState = VisibilityState.Metadata;
                    break;
            }

            // New clouds take the application-wide default colouring mode; loaded clouds keep
            // their saved mode instead.
            ColoringMode = OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultCloudColoringMode;
            RenderSize = 0.01;
            ShowEveryIthDirection = 1000;

            CommonInit();
        }

        /// <summary>
        /// Reads fields in exactly the order Serialize writes them, so any change to one must be
        /// mirrored in the other or every later read will shift.
        /// </summary>
        protected CloudViewModel(BlurSerializer s) : base(s)
        {
            var schema = s.GetSavedSchema(typeof(CloudViewModel));
            _coloringMode = s.Read<CloudColoringMode>(); 
            // Older schemas stored the boundary setting as a bool: true maps to Show and false to
            // Hide, so Only can't come from such data.
            if (schema < 4)
            {
                BoundaryMode = s.ReadBool() ? BoundaryRenderMode.Show : BoundaryRenderMode.Hide;
            }
            else
            {
                BoundaryMode = s.Read<BoundaryRenderMode>();
            }

            ShowDirections = s.ReadBool();
            RenderSize = schema > 0 ? s.ReadDouble() : 0.01;
            // Schemas 3 and 4 hold one extra double here; it is read and dropped so the following
            // reads stay aligned.
            if (schema > 2 && schema < 5) s.ReadDouble(); // left over from previous attempt to use point size y

            // Schemas below 3 don't store the interval, so 1000 is used, matching the main
            // constructor's default.
            ShowEveryIthDirection = schema < 3 ? 1000 : s.ReadInt();
            // Only schema 6 shifts the mode down one place, clamped at 0: a value of 2 becomes 1,
            // and 0 becomes -1 and is then reset to 0. The value is read through the getter, so a
            // mode that the metadata can't support is shifted from ObjectColor.
            if (schema == 6)
            {
                ColoringMode = ColoringMode - 1;
                if (ColoringMode < 0) ColoringMode = 0;
            }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(_coloringMode);
            s.Write(BoundaryMode);
            s.Write(ShowDirections);
            s.Write(RenderSize);
            s.Write(ShowEveryIthDirection);
        }

        #endregion

        #region init

        /// <summary>
        /// Runs CommonInit once a facade exists, which matters for deserialized instances because
        /// their constructor doesn't call it.
        /// </summary>
        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();

            CommonInit();
        }

        protected override void CommonInit()
        {
            base.CommonInit();
            // Each CommonInit run adds one to the facade's cloud count; OnDeleted removes one and
            // OnRestored adds it back.
            Facade.FacadeContentInfo.IncrementCloudCount(Toy);

            #region header

            IsFrozenDisplay = GetFrozenDisplayProperty();
            _colorBindable = GetColorDisplayProperty(false, () => Toy.CloudType != CloudType.ColorMap, () => PropertyStrings.Use_Default,() =>
                    _usingSpecialColor, DisplayPropertyTooltip.UseDefaultColorTooltip);

            // Both offsets are read-only and hidden while their value is exactly 0.
            PlanarOffsetDisplay = new LengthValue(() => Facade, () => Strings.Planar_Offset, DisplayPropertyTooltip.PlanarOffsetTooltip, readOnly: true)
            {
                DataSource = () => Toy.PlanarOffset,
                VisibilityCheck = () => Toy.PlanarOffset != 0
            };

            RadialOffsetDisplay = new LengthValue(() => Facade, () => Strings.Radial_Offset, DisplayPropertyTooltip.RadialOffsetTooltip, readOnly: true)
            {
                DataSource = () => Toy.RadialOffset,
                VisibilityCheck = () => Toy.RadialOffset != 0
            };

            #endregion

            #region geometry

            GeometryContainer = new ContainerDetail
            {
                IsExpanded = true,
                HeaderString = () => Strings.Geometry
            };

            PointCountDisplay = new IntValue(() => Facade, () => Strings.Points, DisplayPropertyTooltip.PointCountTooltip, isReadOnly: true)
            {
                DataSource = () => Toy.PointCount
            };

            TransformDisplay = GetTransformDisplayProperty(true);

            ProcessingContainer = new ContainerDetail
            {
                IsExpanded = true,
                HeaderString = () => PropertyStrings.Processing
            };

            // The click handler checks CanPointsBeDeleted against the building first. On refusal
            // it shows the returned message, translated, as an error toast. Otherwise it opens the
            // noise-deletion dialog for this single cloud and doesn't wait for it. The handler
            // returns null whichever way it goes.
            DeleteNoiseDisplay = new ButtonValue(() => null, () => PropertyStrings.DeleteNoise, DisplayPropertyTooltip.DeleteNoiseTooltip, HorizontalAlignment.Center)
            {
                OnUserClicked = () =>
                {
                    string message = null;
                    if (!Toy.CanPointsBeDeleted(Facade.Building, out message))
                    {
                        var payload = new ShowToastPayload(message.Translate(), ToastSeverity.Error);
                        Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
                    }
                    else
                    {
                        var dialog = new DeleteCloudNoiseViewModel(Facade,
                            new List<Cloud> {Toy}, Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane);
                        dialog.ShowAndForget();
                    }

                    return null;
                },

                EnabledCheck = () => !Toy.Locked
            };

            #endregion

            #region rendering

            RenderingContainer = new ContainerDetail
            {
                IsExpanded = true,
                HeaderString = () => Strings.Rendering,
            };
         
            var renderSizeValue = new LengthValue(() => Facade, () => PropertyStrings.Point_Size, DisplayPropertyTooltip.PointSizeTooltip)
            {
                DataSource = () => RenderSize,
                CommandWhenChanged = (double value) =>
                {
                    // Captures the size before the change, so undo restores the old value rather
                    // than whatever was current when undo ran.
                    var start = RenderSize;
                    return new GenericCommand(Facade)
                    {
                        Description = PropertyStrings.Set_Cloud_Point_Size,
                        OnDo = async () => UpdateCloudPointSize(value),
                        OnUndo = async () => UpdateCloudPointSize(start)
                    };
                },
                MinValue = 0,
                MaxValue = 0.1,
            };

            // The iterator and the command both go through UpdateCloudPointSize, so every change
            // also notifies the building. The step is a fixed 0.001 whatever the current value:
            // 0.01 steps to 0.011 or 0.009, inside the 0 to 0.1 range of the wrapped value.
            RenderSizeDisplay = new LengthIterator(() => Facade, renderSizeValue, UpdateCloudPointSize)
            {
                StepSizeFunction = (double val) =>
                {
                    return 0.001;
                }
            };
            
            // The choices are rebuilt from metadata on each call. Because the list is ObjectColor
            // plus Intensity only when the cloud has intensities, the selector is enabled only for
            // unlocked clouds with intensities.
            CloudColoringModeDisplay = new SelectableValue<CloudColoringMode>(true, () => AvailableColoringModes(), () => ColoringMode,
                () => PropertyStrings.ColoringMode, DisplayPropertyTooltip.CloudColoringModeTooltip, namer: v => EnumHelper.GetLocalizationKey(v).Translate())
            {
                CommandWhenChanged = val => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(ColoringMode)), new List<Toy> {Toy}, vm => vm, val),
                EnabledCheck = () => AvailableColoringModes().Count > 1 && !Toy.Locked
            };

            // Enabled only when the cloud has boundary metadata, the same condition under which
            // AvailableBoundaryRenderModes offers more than Hide.
            BoundaryRenderModeDisplay = new SelectableValue<BoundaryRenderMode>(true, () => AvailableBoundaryRenderModes(), () => BoundaryMode,
                () => PropertyStrings.BoundaryMode, DisplayPropertyTooltip.ShowBoundaryPointsTooltip, namer: v => EnumHelper.GetLocalizationKey(v).Translate())
            {
                CommandWhenChanged = (BoundaryRenderMode val)
                    => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(BoundaryMode)), new List<Toy> {Toy}, vm => vm, val,
                        () => PropertyStrings.BoundaryMode),
                EnabledCheck = () => Toy.Metadata.HasFlag(CloudMetadata.HasBoundary) && !Toy.Locked
            }; 

            // BuildingValue carries the value being entered and becomes the command's target.
            // Directions can't be toggled while only the boundary is drawn.
            ShowDirectionsDisplay = new BoolValue(() => Strings.ShowDirections, DisplayPropertyTooltip.ShowCloudDirectionsTooltip)
            {
                DataSource = () => ShowDirections,
                OnUserChanged = () => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(ShowDirections)), new List<Toy> {Toy}, vm => vm,
                    ShowDirectionsDisplay.BuildingValue, () => Strings.ShowDirections),
                EnabledCheck = () => Toy.Metadata.HasFlag(CloudMetadata.HasDirections) && BoundaryMode != BoundaryRenderMode.Only
            };

            // Accepts 1 to 1000000 and shares the direction checkbox's enable rule.
            ShowEveryIthDirectionDisplay = new IntValue(() => Facade, () => PropertyStrings.DirectionInterval)
            {
                DataSource = () => ShowEveryIthDirection,
                OnUserChanged = () => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(ShowEveryIthDirection)), new List<Toy> {Toy}, vm => vm,
                    ShowEveryIthDirectionDisplay.BuildingValue),
                EnabledCheck = () => Toy.Metadata.HasFlag(CloudMetadata.HasDirections) && BoundaryMode != BoundaryRenderMode.Only,
                MinValue = 1,
                MaxValue = 1000000
            };
            #endregion
        }

        public override void OnDeleted()
        {
            // Decrements before the base deletion runs, while Toy and Facade are still in their
            // pre-deletion state.
            Facade.FacadeContentInfo.DecrementCloudCount(Toy);
            base.OnDeleted();
        }

        public override void OnRestored()
        {
            base.OnRestored();
            Facade.FacadeContentInfo.IncrementCloudCount(Toy);
        }

        #endregion

        #region header

        [Property(Group.None, true, 5, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue IsFrozenDisplay { get; private set; }

        [Property(Group.None, true, 1000, Order = 10, Intersectable = true, PreferedTemplate = "ToyColorTemplate")]
        public override ColorBindable ColorBindable => _colorBindable;

        [Property(Group.None, true, 42, PreferedTemplate = "TextEntryLabelLeft")]
        public LengthValue PlanarOffsetDisplay { get; private set; }

        [Property(Group.None, true, 43, PreferedTemplate = "TextEntryLabelLeft")]
        public LengthValue RadialOffsetDisplay { get; private set; }

        #endregion

        #region geometry

        [Container(Group.Geometry, Order = 70)]
        public ContainerDetail GeometryContainer { get; private set; }

        [Property(Group.Geometry, false, 74, "TextEntryLabelLeft")]
        public IntValue PointCountDisplay { get; private set; }

        [Property(Group.Geometry, true, 76, "ToyTransformTemplate")]
        public TransformValue TransformDisplay { get; private set; }

        [Container(Group.Processing, Order = 85)]
        public ContainerDetail ProcessingContainer { get; private set; }

        [Property(Group.Processing, false, 86, "ButtonNoLabel")]
        public ButtonValue DeleteNoiseDisplay { get; private set; }

        #endregion

        #region rendering

        [Container(Group.Rendering, Order = 100)]
        public ContainerDetail RenderingContainer { get; private set; }

        [Property(Group.Rendering, true, 102, PreferedTemplate = "ToyLengthNoLockValueSlider")]
        public LengthIterator RenderSizeDisplay { get; private set; }
        
        /// <summary>
        /// Setting this property directly, as a script does, stores the value without calling
        /// OnToyUpdate; UpdateCloudPointSize adds that call.
        /// </summary>
        [ExposeFieldToScripting("RenderSize", "Render Size", "Sets the render size for the cloud's points.", "", null, null)]
        public double RenderSize { get; set; }

        private void UpdateCloudPointSize(double newSize)
        {
            RenderSize = newSize;
            // Without this notification the new size would only show after some other update
            // triggered a redraw.
            Facade.Building.OnToyUpdate(Toy); // tell views to update
        }

        [Property(Group.Rendering, true, 104, "SelectableValueLabelLeftIgnoreLock")]
        public SelectableValue<CloudColoringMode> CloudColoringModeDisplay { get; private set; }

        public CloudColoringMode ColoringMode
        {
            get
            {
                // Intensities or normals that the cloud lacks can't be drawn, so the getter reports
                // ObjectColor while the stored choice is kept. If that metadata appears later, the
                // chosen mode comes back.
                if ((_coloringMode == CloudColoringMode.Intensity && !Toy.Metadata.HasFlag(CloudMetadata.Intensities)) 
                    ||
                    (_coloringMode == CloudColoringMode.DirectionColor && !Toy.Metadata.HasFlag(CloudMetadata.HasNormals))) return CloudColoringMode.ObjectColor;

                return _coloringMode;
            }
            // Stores any value unchecked, including modes the cloud can't currently draw.
            set { _coloringMode = value; }
        }

        [Property(Group.Rendering, true, 106, "SelectableValueLabelLeftIgnoreLock")]
        public SelectableValue<BoundaryRenderMode> BoundaryRenderModeDisplay { get; private set; }

        public BoundaryRenderMode BoundaryMode { get; set; }

        private List<BoundaryRenderMode> AvailableBoundaryRenderModes()
        {
            // Hide is always offered; Show and Only are added together only when the cloud has
            // boundary metadata.
            var ret = new List<BoundaryRenderMode>{ BoundaryRenderMode.Hide };
            var metaData = Toy.Metadata;
            if (metaData.HasFlag(CloudMetadata.HasBoundary))
            {
                ret.Add(BoundaryRenderMode.Show);
                ret.Add(BoundaryRenderMode.Only);
            }

            return ret;
        }

        [Property(Group.Rendering, true, 108, "BoolEntryNoLockLabelLeft")]
        public BoolValue ShowDirectionsDisplay { get; private set; }

        public bool ShowDirections { get; set; }

        [Property(Group.Rendering, true, 110, "TextEntryNoLockLabelLeft")]
        public IntValue ShowEveryIthDirectionDisplay { get; set; }

        public int ShowEveryIthDirection { get; set; }

        #endregion

        /// <summary>
        /// Should be called right after the cloud is cleaned.
        /// </summary>
        public virtual void OnCleaned()
        {
            // Does nothing when there are no subscribers.
            OnCloudCleaned?.Invoke(Toy);
        }

        private List<CloudColoringMode> AvailableColoringModes()
        {
            // ObjectColor is always offered, and intensity matches the fallback rule in the
            // ColoringMode getter. DirectionColor has no name and nothing draws it, so it is not
            // offered.
            var ret = new List<CloudColoringMode>{ CloudColoringMode.ObjectColor };
            var metaData = Toy.Metadata;
            if (metaData.HasFlag(CloudMetadata.Intensities))
            {
                ret.Add(CloudColoringMode.Intensity);
            }

            return ret;
        }

        /// <summary>
        /// The aliases share the numbers of Hide and Only, so stored values read back the same
        /// under either name.
        /// </summary>
        public enum BoundaryRenderMode
        {
            Hide = 0, Show = 1, Only = 2,
            // The translator's names: Hide draws all points (Show does too), Only the boundary.
            AllPoints = Hide,
            BoundaryOnly = Only
        }

        public override string IconResource => "CloudIcon";

        /// <summary>
        /// Adds the instrument-association action to the base menu set; being a HashSet, adding it
        /// again wouldn't duplicate it.
        /// </summary>
        public override HashSet<Type> GetMenuItems()
        {
            var ret = base.GetMenuItems();
            ret.Add(typeof(AssociateCloudsWithInstrumentUserAction));
            
            return ret;
        }

        [CanBeNull]
        public IHaveColorizedOutput GetToyThatCreatesColorizedOutput() => Toy.MyComputable as IHaveColorizedOutput;

        [CanBeNull]
        private IProvideColorizationSettingsViewModel ColorizationSettingsProvider 
            => GetToyThatCreatesColorizedOutput()?.GetToyViewModel(Facade) as IProvideColorizationSettingsViewModel;

        [Property(PreferedTemplate = "ColorizerTemplate", Group = Group.Colorization)]
        public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm 
            => ColorizationSettingsProvider?.GetColorizerSettingsViewModel(PrescribedChild.ToleranceColorizer);

        [CanBeNull]
        public IHaveColorizableData GetColorizableOutput() => Toy.CloudType == CloudType.ColorMap ? (IHaveColorizableData) Toy : null;

        /// <summary>
        /// The statistics come from the cloud's regional values. A value counts as outside
        /// tolerance only when a tolerance exists and rejects it; with no tolerance, every value
        /// counts as inside.
        /// </summary>
        public IStatisticsBindable SummaryStatisticsBindable => _summaryStatisticsBindable ?? 
            (_summaryStatisticsBindable = new StatisticsBindable(Facade, () => Toy.ComputeRegionalValueStatistics(), (double val) => Toy.GetTolerance()?.IsOutsideTolerance(val) ?? false));
        
        /// <summary>
        /// Created once and cached, so the template is chosen from whether colorizer settings
        /// existed at first access and doesn't change later.
        /// </summary>
        public override ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo =
            new CloudCalloutInformation(this, WorkingColorizerSettingsVm != null ? "RegionalValueStatisticsCalloutTemplate" : "CloudToyCalloutTemplate"));

        /// <summary>
        /// The cloud itself serves as the tolerance deviation provider.
        /// </summary>
        public ISetToleranceDeviationProvider ToleranceProvider => Toy;
    }
}
