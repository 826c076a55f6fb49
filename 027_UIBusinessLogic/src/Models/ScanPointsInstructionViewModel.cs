/*
 * Presents one ScanInstructionToy: a scan-type selector, area and line scan parameter panels, a
 * perimeter selection input and a delete button. Which panel is visible depends on the
 * instruction's ActiveScanType and on whether the enclosing ScanInstructionSetToy has a poly-lines
 * collection parameter. Without that parameter, the area panel is always shown and the scan-type
 * selector is hidden. An Rx subscription on ActiveScanType changes re-runs UpdateVisibility and
 * ProcessorRefresh, and OnDispose releases it. A new scan type is applied through a
 * SetPropertyOrFieldCommand rather than by writing the toy directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.Models
{
    public class ScanPointsInstructionViewModel : RefreshableVmBase
    {
        private readonly IFacade _facade;
        public ScanInstructionToy ScanInstruction { get; }
        private IScanAreaParameter AreaScanSettings => ScanInstruction.AreaScanSettings;
        private IScanLinesParameter LineScanSettings => ScanInstruction.LineScanSettings;
        /// <summary>
        /// Created in SetupVisibilityObservers and disposed in OnDispose.
        /// </summary>
        private IDisposable _visibilityObserver;

        public ScanPointsInstructionViewModel(IFacade facade, ScanInstructionToy scanPointsInstruction)
        {
            _facade = facade;
            ScanInstruction = scanPointsInstruction;

            // Both panels are built before UpdateVisibility, which sets their IsVisible, and
            // before the observer is subscribed and can fire.
            SetupAreaScanDisplayProperties(AreaScanSettings);
            SetupLineScanDisplayProperties(LineScanSettings);
            UpdateVisibility();
            SetupVisibilityObservers();

            ScanTypeDisplay = CreateScanTypeDisplay();
            SelectPerimeters = CreateSelectPerimeters(facade, ScanInstruction);
            DeleteThisInstruction = CreateDeleteThisInstructionSet(facade);
        }

        [Refreshable]
        public SelectableValue<ScanType> ScanTypeDisplay { get; }
        public bool IsScanTypeVisible => HasLineScanSupport;

        [Refreshable]
        public ActionParametersViewModel AreaScanDisplayProperties { get; private set; }
        [Refreshable]
        public ActionParametersViewModel LineScanDisplayProperties { get; private set; }
        /// <summary>
        /// True only when the first ScanInstructionSetToy on the path to the root has
        /// ScanParameters containing an IPolyLinesCollectionParameter. A missing set or null
        /// parameters give false.
        /// </summary>
        private bool HasLineScanSupport =>
            ScanInstruction.GetFirstInstanceOfTypeInFirstPathToRoot<ScanInstructionSetToy>()?.ScanParameters?.OfType<IPolyLinesCollectionParameter>().Any() ?? false;
        [Refreshable]
        public PromptInputsWrapper SelectPerimeters { get; }
        [Refreshable]
        public ButtonValue DeleteThisInstruction { get; }

        /// <summary>
        /// UpdateVisibility sets this without raising a notification; ProcessorRefresh raises
        /// PropertyChanged for it.
        /// </summary>
        public string ScanInstructionName { get; private set; }
        private void SetupAreaScanDisplayProperties(IScanAreaParameter p)
        {
            AreaScanDisplayProperties = InstrumentActionParameterBuilder.CreateDisplayProperties(_facade,
               new List<IActionParameter> { p.ptToPt, p.growShrinkWidth });
        }

        private void SetupLineScanDisplayProperties(IScanLinesParameter p)
        {
            LineScanDisplayProperties = InstrumentActionParameterBuilder.CreateDisplayProperties(_facade,
                new List<IActionParameter> { p.lineScanModes, p.ptToPt, p.lineToLine, p.lineWidth });
        }

        private void SetupVisibilityObservers()
        {
            // Only ActiveScanType changes pass the filter. The refresh that follows re-raises
            // ScanInstructionName and IsScanTypeVisible for the view.
            _visibilityObserver = ScanInstruction.ObservePropertyChanged()
                .Where(o => o.EventArgs.PropertyName == nameof(ScanInstructionToy.ActiveScanType))
                .Subscribe(_ =>
                {
                    UpdateVisibility();
                    ProcessorRefresh();
                });
        }

        private void UpdateVisibility()
        {
            ScanType activeScanType = ScanInstruction.ActiveScanType;
            // Area settings show for an Area scan, or whenever line scanning is unsupported.
            // Example: ActiveScanType Line with no poly-lines parameter shows the area panel,
            // hides the line panel and names the instruction Scan_Regions.
            bool showAreaSettings = activeScanType == ScanType.Area || !HasLineScanSupport;
            AreaScanDisplayProperties.IsVisible = showAreaSettings;
            LineScanDisplayProperties.IsVisible = HasLineScanSupport && activeScanType == ScanType.Line;
            ScanInstructionName = showAreaSettings ? Strings.Scan_Regions :PropertyStrings.Scan_Lines;
        }

        private SelectableValue<ScanType> CreateScanTypeDisplay()
        {
            // Offers every ScanType value and reads the current one from the toy on each call.
            // Names are localized through EnumHelper.GetLocalizationKey.
            return new SelectableValue<ScanType>(
                    false,
                    () => Enum.GetValues(typeof(ScanType)).Cast<ScanType>().ToList(),
                    () => ScanInstruction.ActiveScanType,
                    () => PropertyStrings.Scan_Type,
                    DisplayPropertyTooltip.None,
                    namer: (ScanType scanType) => EnumHelper.GetLocalizationKey(scanType))
            {
                CommandWhenChanged = newValue => ScanTypeChanged(newValue)
            };
        }

        private ICommandBase ScanTypeChanged(ScanType newValue)
        {
            // The change goes through a command instead of a direct assignment. Once
            // ActiveScanType changes, the observer above updates visibility.
            return new SetPropertyOrFieldCommand(_facade, ScanInstruction, nameof(ScanInstructionToy.ActiveScanType), newValue, ScanInstruction);
        }
        private ButtonValue CreateDeleteThisInstructionSet(IFacade facade)
        {
            return new ButtonValue(null, null, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
            {
                OnUserClicked = () =>
                {
                    // As with the set's delete button, the instruction's first holder is deleted,
                    // passed as a one-item sequence.
                    new DeleteCommand(facade, ScanInstruction.GetFirstHolderOfMe().Yield())
                        .Run();
                    return null;
                }
            };
        }

        private static PromptInputsWrapper CreateSelectPerimeters(IFacade facade, ScanInstructionToy instruction)
        {
            // The input source is the instruction alone, and its current content is its perimeter
            // bucket. Adding opens an AddPerimeterToInputBucketStep with no set holder, and
            // ValidChild accepts every child.
            return new PromptInputsWrapper(facade,
                    () => instruction.Yield(),
                    _ => instruction.GetPerimeterBucket().Yield(),
                    _ => new AddPerimeterToInputBucketStep(facade, null, () => instruction).YieldList(),
                    () => PromptingStrings.Select_Perimeters,
                    () => PromptingStrings.Select_Perimeters)
                {
                    ValidChild = _ => true
                };
        }
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(ScanInstructionName));
            RaisePropertyChanged(nameof(IsScanTypeVisible));
        }
        protected override void OnDispose()
        {
            // The subscription is released first, so a late ActiveScanType change cannot touch the
            // panels while they are being disposed.
            _visibilityObserver?.Dispose();
            AreaScanDisplayProperties.Dispose();
            LineScanDisplayProperties.Dispose();
            base.OnDispose();
        }
    }
}
