/*
 * Presents a regional-value callout toy as a set of bindable display values: its error magnitude
 * and X/Y/Z components, per-axis statistics summaries, error colours, the sampling radius, and the
 * switches that choose which rows and columns the callout shows. The toy and copy constructors set
 * state and then call CommonInit, which builds all the bindables. The deserializing constructor
 * only restores state, and CommonInit runs again from OnFacadeAssigned. ShowRegion and the nine
 * row/column flags are written by Serialize in a fixed order that the deserializing constructor
 * reads back schema by schema. Any change to the colorizer settings triggers ProcessorRefresh
 * until OnDispose releases the subscription.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Graphics;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;


namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("CalloutRegionalValueToyViewModel", 2)]
    public class CalloutRegionalValueToyViewModel : CalloutToyViewModelBase, ICalloutProvider
    {
        /// <summary>
        /// Default layout shows the magnitude row and the error column. These initializers are also
        /// what a file saved at an older schema ends up with: schema 0 keeps all nine defaults, and
        /// schema 1 keeps the defaults for error, max, rms, avg and count.
        /// </summary>
        private bool _showMag = true;
        private bool _showDx;
        private bool _showDy;
        private bool _showDz;
        private bool _showError = true;
        private bool _showMax;
        private bool _showRms;
        private bool _showAvg;
        private bool _showCount;
        /// <summary>
        /// Created on first access by RowsLabel and ColumnsLabel, then reused.
        /// </summary>
        private LabelValue _rowsLabel;
        private LabelValue _columnsLabel;
        /// <summary>
        /// Set by CommonInit and disposed in OnDispose. It stays null when the toy's data has no
        /// colorizer settings view model.
        /// </summary>
        private IDisposable _subscribeToColorChanges;

        /// <summary>
        /// A callout built from a toy starts collapsed, and its bindables are built straight away
        /// against the given facade.
        /// </summary>
        public CalloutRegionalValueToyViewModel(CalloutRegionalValueToy toy, IFacade facade) : base(toy, facade)
        {
            ExpansionState = CalloutExpansionState.Collapsed;
            CommonInit();
        }

        /// <summary>
        /// ShowRegion and the flags are copied before CommonInit so the new bindables read the
        /// copied values. The bindables themselves are rebuilt for this instance, not taken over
        /// from the source.
        /// </summary>
        public CalloutRegionalValueToyViewModel(CalloutRegionalValueToyViewModel source) : base(source)
        {
            ShowRegion = source.ShowRegion;
            _showMag = source._showMag;
            _showDx = source._showDx;
            _showDy = source._showDy;
            _showDz = source._showDz;
            _showError = source._showError;
            _showMax = source._showMax;
            _showRms = source._showRms;
            _showAvg = source._showAvg;
            _showCount = source._showCount;

            CommonInit();
        }

        protected CalloutRegionalValueToyViewModel(BlurSerializer s) : base(s)
        {
            // Reads in exactly the order Serialize writes. For example, a schema 1 file supplies
            // ShowRegion plus the mag/dX/dY/dZ flags, while error, max, rms, avg and count keep
            // their field initializers.
            int schema = s.GetSavedSchema<CalloutRegionalValueToyViewModel>(this);
            ShowRegion = s.ReadBool();
            if (schema > 0)
            {
                _showMag = s.ReadBool();
                _showDx = s.ReadBool();
                _showDy = s.ReadBool();
                _showDz = s.ReadBool();
            }
            if (schema > 1)
            {
                _showError = s.ReadBool();
                _showMax = s.ReadBool();
                _showRms = s.ReadBool();
                _showAvg = s.ReadBool();
                _showCount = s.ReadBool();
            }
        }

        /// <summary>
        /// Rebuilds every bindable and the callout info before the base handler runs, because all
        /// of them reach the toy's data and commands through Facade.
        /// </summary>
        public override void OnFacadeAssigned()
        {
            CommonInit();
            base.OnFacadeAssigned();
        }

        /// <summary>
        /// Asks the facade for the view model of the toy's data and casts it to ICalloutProvider.
        /// The cast is explicit, so a view model that does not implement the interface throws here
        /// instead of yielding null.
        /// </summary>
        public void SetNewCalloutInfo()
        {
            CalloutInfo = new RegionalValuesCalloutInformation((ICalloutProvider)Facade.ViewModelManager.ViewModelForToy(RegionalToy.GetData()), RegionalToy);
        }

        /// <summary>
        /// Replaces every bindable on each call, so bindables held from an earlier call no longer
        /// receive updates from this view model.
        /// </summary>
        private void CommonInit()
        {
            SetNewCalloutInfo();

            // The four error displays have no change command, so they only show the toy's current
            // error values. They are greyed out while the toy is locked.
            ErrorMag = new LengthValue(() => Facade, () => "Error Mag", DisplayPropertyTooltip.None)
            {
                DataSource = () => RegionalToy.GetErrorMag(),
                EnabledCheck = () => !Toy.Locked,
            };
            ErrorDx = new LengthValue(() => Facade, () => "X", DisplayPropertyTooltip.None)
            {
                DataSource = () => RegionalToy.GetErrorX(),
                EnabledCheck = () => !Toy.Locked,
            };
            ErrorDy = new LengthValue(() => Facade, () => "Y", DisplayPropertyTooltip.None)
            {
                DataSource = () => RegionalToy.GetErrorY(),
                EnabledCheck = () => !Toy.Locked,
            };
            ErrorDz = new LengthValue(() => Facade, () => "Z", DisplayPropertyTooltip.None)
            {
                DataSource = () => RegionalToy.GetErrorZ(),
                EnabledCheck = () => !Toy.Locked,
            };

            // Inner value wrapped by the RegionRadius iterator. Edits made through it become a
            // SetRegionalCalloutSamplingRadiusCommand on this toy instead of writing RegionRadius
            // directly.
            var regionRadiusMeasValue = new LengthValue(
                () => Facade,
                () => PropertyStrings.Region_Radius,
                DisplayPropertyTooltip.None, 
                false)
            {
                DataSource = () => RegionalToy.RegionRadius,
                CommandWhenChanged = (value) => new SetRegionalCalloutSamplingRadiusCommand(Facade, RegionalToy.Yield(), value),

                // Enforce some sort of sane minimum value so this doesn't break
                MinValue = 0.001,
                
                EnabledCheck = () => !Toy.Locked
            };

            // The iterator's callback runs the radius command immediately with Do(). The step
            // follows the displayed value: at 2.0 one step is 0.1, and at 0.02 it is 0.001.
            RegionRadius = new LengthIterator(() => Facade, regionRadiusMeasValue, 
                (value) => new SetRegionalCalloutSamplingRadiusCommand(Facade, RegionalToy.Yield(), value).Do()
            )
            // Step by roughly 5% of the current value
            { StepSizeFunction = (displayValue) => displayValue * 0.05 };
                
            // Toggling goes through a visibility command instead of setting ShowRegion directly.
            ShowRegionDisplay = new BoolValue(() => PropertyStrings.ShowSamplingRegion, DisplayPropertyTooltip.None)
            {
                DataSource = () => ShowRegion,
                CommandWhenChanged = (val) => new SetCalloutSamplingRegionVisibilityCommand(Facade, RegionalToy.Yield(), val),
            };

            StatisticsMag = new FitSummaryBindable(Facade, Toy, () => RegionalToy.GetStatisticsMag(), IsOutsideTolerance);
            StatisticsDx = new FitSummaryBindable(Facade, Toy, () => RegionalToy.GetStatisticsX(), IsOutsideTolerance);
            StatisticsDy = new FitSummaryBindable(Facade, Toy, () => RegionalToy.GetStatisticsY(), IsOutsideTolerance);
            StatisticsDz = new FitSummaryBindable(Facade, Toy, () => RegionalToy.GetStatisticsZ(), IsOutsideTolerance);

            // Each colour maps the matching error through the colorizer via GetColorValue. It
            // becomes transparent when that error is null or no colorizer settings are found.
            ErrorColorMag = new ColorValue(false, () => PropertyStrings.Error_Color, DisplayPropertyTooltip.None) { DataSource = () => GetColorValue(RegionalToy.GetErrorMag()), EnabledCheck = () => !Toy.Locked };
            ErrorColorDx = new ColorValue(false, () => PropertyStrings.Error_Color, DisplayPropertyTooltip.None) { DataSource = () => GetColorValue(RegionalToy.GetErrorX()), EnabledCheck = () => !Toy.Locked };
            ErrorColorDy = new ColorValue(false, () => PropertyStrings.Error_Color, DisplayPropertyTooltip.None) { DataSource = () => GetColorValue(RegionalToy.GetErrorY()), EnabledCheck = () => !Toy.Locked };
            ErrorColorDz = new ColorValue(false, () => PropertyStrings.Error_Color, DisplayPropertyTooltip.None) { DataSource = () => GetColorValue(RegionalToy.GetErrorZ()), EnabledCheck = () => !Toy.Locked };

            // A row toggle reads as checked only when its flag is set and its statistics exist,
            // and it is hidden when the statistics are null. The change command locates the
            // private field by the name string, so that string must match the field name exactly.
            ShowMagDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, Strings.Mag), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showMag && RegionalToy.GetStatisticsMag() != null,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showMag"), Toy.YieldList<Toy>(), _ => this, val),
                VisibilityCheck = () => RegionalToy.GetStatisticsMag() != null,
                EnabledCheck = () => !Toy.Locked
            };
            ShowXDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, "dX"), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showDx && RegionalToy.GetStatisticsX() != null,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showDx"), Toy.YieldList<Toy>(), _ => this, val),
                VisibilityCheck = () => RegionalToy.GetStatisticsX() != null,
                EnabledCheck = () => !Toy.Locked
            };
            ShowYDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, "dY"), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showDy && RegionalToy.GetStatisticsY() != null,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showDy"), Toy.YieldList<Toy>(), _ => this, val),
                VisibilityCheck = () => RegionalToy.GetStatisticsY() != null,
                EnabledCheck = () => !Toy.Locked
            };
            ShowZDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, "dZ"), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showDz && RegionalToy.GetStatisticsZ() != null,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showDz"), Toy.YieldList<Toy>(), _ => this, val),
                VisibilityCheck = () => RegionalToy.GetStatisticsZ() != null,
                EnabledCheck = () => !Toy.Locked
            };
            // The column toggles (error, max, rms, avg, count) simply mirror their fields and have
            // no visibility check.
            ShowErrorDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, PropertyStrings.Error), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showError,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showError"), Toy.YieldList<Toy>(), vm => this, val),
                // Every entry has an error column so we just allow it to be hidden
                EnabledCheck = () => !Toy.Locked
            };
            ShowMaxDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, Strings.Max), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showMax,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showMax"), Toy.YieldList<Toy>(), vm => this, val),
                EnabledCheck = () => !Toy.Locked
            };
            ShowRmsDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, PropertyStrings.RMS), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showRms,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showRms"), Toy.YieldList<Toy>(), vm => this, val),
                EnabledCheck = () => !Toy.Locked
            };
            ShowAvgDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, PropertyStrings.Avg), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showAvg,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showAvg"), Toy.YieldList<Toy>(), vm => this, val),
                EnabledCheck = () => !Toy.Locked
            };
            ShowCountDisplay = new BoolValue(() => string.Format(Strings.Show_xxxx, PropertyStrings.Count), DisplayPropertyTooltip.None)
            {
                DataSource = () => _showCount,
                CommandWhenChanged = (val) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField("_showCount"), Toy.YieldList<Toy>(), vm => this, val),
                EnabledCheck = () => !Toy.Locked
            };

            // Any property change on the colorizer settings refreshes this view model so the error
            // colours are recomputed. The null-conditional skips Subscribe entirely when no
            // settings view model exists, leaving the field null.
            _subscribeToColorChanges = GetColorizerSettingsVm()
                ?.ObservePropertyChanged()
                .Subscribe(_ =>
                {
                    ProcessorRefresh();
                });
        }

        /// <summary>
        /// Write order must stay in step with the deserializing constructor, which reads the last
        /// five flags only for schema above 1. A field added later has to go at the end and be read
        /// under a new schema check.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(ShowRegion);
            s.Write(_showMag);
            s.Write(_showDx);
            s.Write(_showDy);
            s.Write(_showDz);
            s.Write(_showError);
            s.Write(_showMax);
            s.Write(_showRms);
            s.Write(_showAvg);
            s.Write(_showCount);
        }

        /// <summary>
        /// Cast from the base Toy. Every data source and command in this class goes through it, so
        /// it throws if the toy is of another type.
        /// </summary>
        public CalloutRegionalValueToy RegionalToy => (CalloutRegionalValueToy)Toy;
        public CalloutRegionalValueToyViewModel RegionalCalloutVm => this;

        public bool ShowRegion { get; set; }
        public override MetrologyBuildingToy DataToy => Toy;
        public ICalloutInformation CalloutInfo { get; private set; }
        public string ReportingFrame { get; }
        
		/// <summary>
		/// Refreshable error values exposed as dynamic data fields. All four share order priority
		/// 0.
		/// </summary>
		[Refreshable]
        [DynamicDataField("ErrorMag", DynamicDataFieldType.None, orderPriority: 0)]
        public LengthValue ErrorMag { get; private set; }

        [Refreshable]
        [DynamicDataField("ErrorDx", DynamicDataFieldType.None, orderPriority: 0)]
        public LengthValue ErrorDx { get; private set; }

        [Refreshable]
        [DynamicDataField("ErrorDy", DynamicDataFieldType.None, orderPriority: 0)]
        public LengthValue ErrorDy { get; private set; }

        [Refreshable]
        [DynamicDataField("ErrorDz", DynamicDataFieldType.None, orderPriority: 0)]
        public LengthValue ErrorDz { get; private set; }

        /// <summary>
        /// The sampling-radius up/down control in the property panel.
        /// </summary>
        [Property(Group.None, intersectable: true, order: 1000,
            Group = Group.None, Intersectable = true, Order = 2, PreferedTemplate = "UpDownLabelLeft")]
        public LengthIterator RegionRadius { get; private set; }

        [Property(Group.None, intersectable: true, order: 1000,
            Group = Group.None, Intersectable = true, Order = 4, PreferedTemplate = "BoolEntryNoLockLabelLeft")]
        public BoolValue ShowRegionDisplay { get; private set; }

        private bool IsOutsideTolerance(double val)
        {
            return false;
        }

        [Refreshable]
        public FitSummaryBindable StatisticsMag { get; private set; }

        [Refreshable]
        public FitSummaryBindable StatisticsDx { get; private set; }

        [Refreshable]
        public FitSummaryBindable StatisticsDy { get; private set; }

        [Refreshable]
        public FitSummaryBindable StatisticsDz { get; private set; }

        [Refreshable]
        public ColorValue ErrorColorMag { get; private set; }
        
		[Refreshable]
        public ColorValue ErrorColorDx { get; private set; }

        [Refreshable]
        public ColorValue ErrorColorDy { get; private set; }

        [Refreshable]
        public ColorValue ErrorColorDz { get; private set; }

        /// <summary>
        /// Shown only when at least one row toggle is visible, that is, when statistics exist for
        /// at least one of magnitude, X, Y or Z.
        /// </summary>
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public LabelValue RowsLabel => _rowsLabel ?? (_rowsLabel = new LabelValue(() => Strings.Rows)
        {
            EnabledCheck = () => !Toy.Locked,
            VisibilityCheck = () => ShowMagDisplay.IsVisible || ShowXDisplay.IsVisible || ShowYDisplay.IsVisible || ShowZDisplay.IsVisible
        });

        /// <summary>
        /// Has no visibility check, since every entry has the error column.
        /// </summary>
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public LabelValue ColumnsLabel => _columnsLabel ?? (_columnsLabel = new LabelValue(() => Strings.Columns)
        {
            EnabledCheck = () => !Toy.Locked,
        });

        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowMagDisplay { get; private set; }

        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowXDisplay { get; private set; }
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowYDisplay { get; private set; }
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowZDisplay { get; private set; }
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowErrorDisplay { get; private set; }
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowMaxDisplay { get; private set; }
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowRmsDisplay { get; private set; }
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowAvgDisplay { get; private set; }
        [Property(Group.None, Composite = CompositeGroup.CalloutRowColumnVisibility)]
        public BoolValue ShowCountDisplay { get; private set; }

        /// <summary>
        /// Null error gives transparent. Otherwise the value is looked up in the working
        /// colorizer's colour stops, so the same error always gets the colour the data view uses
        /// for that value.
        /// </summary>
        private Color GetColorValue(double? value)
        {
            if (value == null)
                return Color.Transparent;

            var colorSettingsVm = GetColorizerSettingsVm();
            if (colorSettingsVm == null)
                return Color.Transparent;

            // Explicit cast of the stops to IGetColors, which throws if the stops collection does
            // not implement it.
            return ((IGetColors)colorSettingsVm.WorkingColorizer.Stops).GetColor(value.Value);
        }

        [CanBeNull]
        private IWorkingColorizerSettingsViewModel GetColorizerSettingsVm()
        {
            // Finds the view model of the toy's data through Facade. The as-cast yields null when
            // that view model does not provide colorized-output values, so callers must handle a
            // null result.
            var colorProvider = RegionalToy.GetData().GetViewModel(Facade) as IProvideValuesForColorizedOutputVm;
            return colorProvider?.WorkingColorizerSettingsVm;
        }

        /// <summary>
        /// Plain pass-throughs to the toy's axis switches. They raise no change notification of
        /// their own and are re-announced by ProcessorRefresh.
        /// </summary>
        public bool UsingX => RegionalToy.UseX;
        public bool UsingY => RegionalToy.UseY;
        public bool UsingZ => RegionalToy.UseZ;

        /// <summary>
        /// Runs the base refresh first and then re-announces the three axis flags, which may have
        /// changed on the toy.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            RaisePropertyChanged(nameof(UsingX));
            RaisePropertyChanged(nameof(UsingY));
            RaisePropertyChanged(nameof(UsingZ));
        }

        /// <summary>
        /// Releases the colorizer subscription before base disposal so a later settings change no
        /// longer calls ProcessorRefresh on this instance.
        /// </summary>
        protected override void OnDispose()
        {
            _subscribeToColorChanges?.Dispose();

            base.OnDispose();
        }

    }
}
