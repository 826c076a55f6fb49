/*
 * Presents one VectorGroupSettings object as a set of display properties covering labels,
 * background, magnification, offsets, graphic type, spike radius, line thickness and negative
 * vector handling. Each property reads its value from the settings and, on change, builds a
 * ModifyVectorSettingsCommand that targets just these settings. The constructor subscribes to the
 * settings' property changes and calls a supplied callback with this bindable. Create supplies a
 * callback that notifies the building of the colorized toy's update and then requests a refresh.
 * Disposing ends that subscription.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class VectorGroupBindable : RefreshableVmBase, IVectorGroupBindable
    {
        private readonly IFacade _facade;
        private readonly VectorGroupSettings _settings;
        /// <summary>
        /// Subscription handle for settings change notifications; it is released in OnDispose.
        /// </summary>
        private readonly IDisposable _listenForVectorSettingsChanged;
        /// <summary>
        /// This field and the ones below cache their display property, which is built by ??= on the
        /// first read and then reused.
        /// </summary>
        private BoolValue _showLabelsDisplay;
        private ScaleIterator _labelMagnificationDisplay;
        private ScaleIterator _labelDensityDisplay;
        private BoolValue _showBackgroundDisplay;
        private ScaleIterator _vectorMagnificationDisplay;
        private LengthIterator _lengthOffsetDisplay;
        private LengthIterator _positionOffsetDisplay;
        private SelectableValue<VectorGraphicType> _graphicTypeDisplay;
        private LengthIterator _spikeRadiusDisplay;
        private IntIterator _lineThickness;
        private IIterativeValue? _parameterDp;
        private BoolValue? _negVectorsAlwaysOnTopDp;
        /// <summary>
        /// GraphicTypeDisplay's VisibilityCheck reads this flag each time it runs, so setting it to
        /// false hides the type chooser without rebuilding anything.
        /// </summary>
        public bool ShowVectorTypeDisplayProperty { get; set; } = true;

        public VectorGroupBindable(IFacade facade, VectorGroupSettings settings, 
            Action<IVectorGroupBindable> onVectorSettingsChanged)
        {
            _facade = facade;
            _settings = settings;
            // Every property change on the settings calls the callback with this bindable, until
            // the subscription is disposed.
            _listenForVectorSettingsChanged = _settings.ObservePropertyChanged()
                .Subscribe(_ => onVectorSettingsChanged(this));
        }

        public static VectorGroupBindable Create<TToyVm>(IFacade facade, TToyVm provider, PrescribedChild role) 
            where TToyVm : IVectorGroupSettingsProvider, IProvideColorizationSettingsViewModel
        {
            // The settings are chosen by role, so one provider can yield different vector groups
            // for different prescribed children.
            var vectorSettings = provider.GetVectorGroupSettings(role);
            
            // The colorizing toy is captured now, but its output for the role is looked up again
            // on every change inside the callback.
            var onVectorSettingsChanged = OnVectorSettingsChanged(facade, provider.GetToyThatCreatesColorizedOutput(), role);
            
            return new VectorGroupBindable(facade, vectorSettings, onVectorSettingsChanged);
        }

        private static Action<IVectorGroupBindable> OnVectorSettingsChanged(IFacade facade, IHaveColorizedOutput toyThatCreatesColorizedOutput, 
            PrescribedChild role)
        {
            return vectorGroupBindable =>
            {
                // When no colorizable output exists for the role, the building update is skipped
                // and only the refresh is requested.
                var colorizedToy = toyThatCreatesColorizedOutput.GetColorizableOutput(role);
                if (colorizedToy != null)
                {
                    // The toy update comes before the refresh request, so the refresh follows the
                    // rebuilt output.
                    facade.Building.OnToyUpdate(colorizedToy.GetToy());
                }
                facade.RequestRefresh(vectorGroupBindable);
            };
        }

        /// <summary>
        /// The third attribute argument differs between properties (1, 5, 10, 15, 17, 18, 20, 25,
        /// 30), and SpikeRadius and LineThickness reuse 1.
        /// </summary>
        [Property(Mapping.Group.None, true, 1, null, CompositeGroup.VectorGroup)]
        public BoolValue ShowLabelsDisplay =>
            _showLabelsDisplay ??= new BoolValue(() => Strings.Show_Labels, DisplayPropertyTooltip.None)
            {
                DataSource = () => _settings.ShowLabels,
                CommandWhenChanged = CreateModifyShowLabelCommand,
            };

        [Property(Mapping.Group.None, true, 5, null, CompositeGroup.VectorGroup)]
        public IIterativeValue LabelMagnificationDisplay =>
            _labelMagnificationDisplay ??= new ScaleIterator(() => _facade,
                new ScaleValue(() => _facade, () => PropertyStrings.LabelMagnification, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings.LabelMagnification,
                    MinValue = .001,
                    CommandWhenChanged = CreateModifyLabelMagnificationCommand,
                    EnabledCheck = () => _settings.ShowLabels,
                },
                value => { _settings.LabelMagnification = value; })
            {
                // The step is one fifth of the current value, so it scales with magnitude: at 2.0
                // one step is 0.4, and at 0.01 it is 0.002. MinValue keeps the value above zero,
                // so the step stays positive.
                StepSizeFunction = displayValue => displayValue * 1.0 / 5.0
            };

        [Property(Mapping.Group.None, true, 5, null, CompositeGroup.VectorGroup)]
        public IIterativeValue LabelDensityDisplay =>
            _labelDensityDisplay ??= new ScaleIterator(() => _facade,
                new ScaleValue(() => _facade, () => PropertyStrings.LabelDensity, DisplayPropertyTooltip.VectorLabelDensity, false)
                {
                    DataSource = () => _settings.LabelDensity,
                    MinValue = .001,
                    MaxValue = 1,
                    CommandWhenChanged = CreateModifyLabelDensityCommand,
                    EnabledCheck = () => _settings.ShowLabels,
                },
                value => { _settings.LabelDensity = value; })
            {
                StepSizeFunction = displayValue => displayValue * 1.0 / 5.0
            };

        [Property(Mapping.Group.None, true, 10, null, CompositeGroup.VectorGroup)]
        public BoolValue ShowBackgroundDisplay =>
            _showBackgroundDisplay ??= new BoolValue(() => XamlStrings.ShowBackground, DisplayPropertyTooltip.None)
            {
                DataSource = () => _settings.ShowBackground,
                CommandWhenChanged = CreateModifyShowBackgroundCommand,
                EnabledCheck = () => _settings.ShowLabels,
            };

        [Property(Mapping.Group.None, true, 15, null, CompositeGroup.VectorGroup)]
        public IIterativeValue VectorMagnificationDisplay =>
            _vectorMagnificationDisplay ??= new ScaleIterator(() => _facade,
                new ScaleValue(() => _facade, () => Strings.Magnification, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings.Magnification,
                    MinValue = 0.001,
                    CommandWhenChanged = CreateModifyMagnificationCommand,
                },
                value => { _settings.Magnification = value; })
            {
                // This uses the same proportional one-fifth stepping as label magnification: at
                // 0.5 one step is 0.1.
                StepSizeFunction = displayValue => displayValue * 1.0/5.0
            };

        [Property(Mapping.Group.None, true, 17, null, CompositeGroup.VectorGroup)]
        public LengthIterator LengthOffsetDisplay =>
            _lengthOffsetDisplay ??= new LengthIterator(() => _facade,
                new LengthValue(() => _facade, () => PropertyStrings.LengthOffset, DisplayPropertyTooltip.VectorLengthOffset, false)
                {
                    DataSource = () => _settings.LengthOffset,
                    CommandWhenChanged = CreateModifyLengthOffsetCommand,
                },
                value => { _settings.LengthOffset = value; });

        [Property(Mapping.Group.None, true, 18, null, CompositeGroup.VectorGroup)]
        public LengthIterator PositionOffsetDisplay =>
            _positionOffsetDisplay ??= new LengthIterator(() => _facade,
                new LengthValue(() => _facade, () => PropertyStrings.PositionOffset, DisplayPropertyTooltip.VectorPositionOffset, false)
                {
                    DataSource = () => _settings.PositionOffset,
                    CommandWhenChanged = CreateModifyPositionOffsetCommand,
                },
                value => { _settings.PositionOffset = value; });

        [Property(Mapping.Group.None, true, 20, null, CompositeGroup.VectorGroup)]
        public SelectableValue<VectorGraphicType> GraphicTypeDisplay =>
            _graphicTypeDisplay ??= new SelectableValue<VectorGraphicType>(false,
                () => Enum.GetValues(typeof(VectorGraphicType)).OfType<VectorGraphicType>().ToList(),
                () => _settings.GraphicType,
                () => Strings.Type)
            {
                CommandWhenChanged = CreateModifyGraphicTypeCommand,
                NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(),
                VisibilityCheck = () => ShowVectorTypeDisplayProperty
            };

        [Property(Mapping.Group.None, true, 1, null, CompositeGroup.VectorGroup)]
        public LengthIterator SpikeRadiusDisplay =>
            _spikeRadiusDisplay ??= new LengthIterator(() => _facade,
                new LengthValue(() => _facade, () => PropertyStrings.Radius, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings.SpikeRadius,
                    MinValue = 0.001,
                    VisibilityCheck = () => _settings.GraphicType == VectorGraphicType.Spike,
                    CommandWhenChanged = CreateModifySpikeRadiusCommand,
                },
                value => { _settings.SpikeRadius = value; })
            {
                // The step is one twentieth of the current radius: at 0.5 one step is 0.025. This
                // is finer than the one-fifth step used elsewhere.
                StepSizeFunction = displayValue => displayValue * 1.0/20.0
            };

        [Property(Mapping.Group.None, true, 1, null, CompositeGroup.VectorGroup)]
        public IIterativeValue LineThicknessDisplay => _lineThickness ??=
            new IntIterator(() => _facade,
                new IntValue(() => _facade, () => Strings.Thickness, DisplayPropertyTooltip.None, false)
                {
                    MinValue = 1,
                    MaxValue = 20,
                    DataSource = () => _settings.LineThickness,
                    VisibilityCheck = () => _settings.GraphicType == VectorGraphicType.Line,
                    CommandWhenChanged = CreateModifyLineThicknessCommand,
                },
                value => { _settings.LineThickness = value; });
        
        /// <summary>
        /// Negative vector transparency is an integer from 0 to 255, edited through a drag dialog
        /// variant of the int iterator.
        /// </summary>
        [Property(Mapping.Group.None, true, 25, null, CompositeGroup.VectorGroup)]
        public IIterativeValue NegVectorTransparency => _parameterDp ??=
            new IntIteratorDialogSimpleDrag(() => _facade,
                new IntValue(() => _facade, () => PropertyStrings.Threshold, DisplayPropertyTooltip.None, false)
                {
                    DataSource = () => _settings.NegativeVectorTransparency,
                    MinValue = 0,
                    MaxValue = 255,
                    CommandWhenChanged = CreateModifyNegativeTransparencyValueCommand,
                },
                value => { _settings.NegativeVectorTransparency = value; })
            {
                // With the range 0 to 255, a tick step of 40 gives ticks at 0, 40, 80 and so on up
                // to 240.
                TickStep = 40
            };

        [Property(Mapping.Group.None, true, 30, null, CompositeGroup.VectorGroup)]
        public BoolValue NegVectorsAlwaysOnTop =>
            _negVectorsAlwaysOnTopDp ??= new BoolValue(() => PropertyStrings.Always_On_Top, DisplayPropertyTooltip.None)
            {
                DataSource = () => _settings.NegativeVectorsAlwaysOnTop,
                CommandWhenChanged = CreateModifyNegativeVectorsAlwaysOnTopCommand
            };

        /// <summary>
        /// Each factory wraps the single settings object in a one-item sequence through Yield and
        /// returns the command without running it. Running is left to the display property that
        /// received it.
        /// </summary>
        public ICommandBase CreateModifyShowLabelCommand(bool val) =>
            ModifyVectorSettingsCommand.ModifyShowLabel(_facade, _settings.Yield(), val);
        
        public ICommandBase CreateModifyMagnificationCommand(double newValue) => 
            ModifyVectorSettingsCommand.ModifyMagnification(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyLengthOffsetCommand(double newValue) =>
            ModifyVectorSettingsCommand.ModifyLengthOffset(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyPositionOffsetCommand(double newValue) =>
            ModifyVectorSettingsCommand.ModifyPositionOffset(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyGraphicTypeCommand(VectorGraphicType newValue) => 
            ModifyVectorSettingsCommand.ModifyGraphicType(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifySpikeRadiusCommand(double newValue) =>
            ModifyVectorSettingsCommand.ModifySpikeRadius(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyLineThicknessCommand(int newValue) =>
            ModifyVectorSettingsCommand.ModifyLineThickness(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyLabelMagnificationCommand(double newValue) =>
            ModifyVectorSettingsCommand.ModifyLabelMagnification(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyLabelDensityCommand(double newValue) =>
            ModifyVectorSettingsCommand.ModifyLabelDensity(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyShowBackgroundCommand(bool newValue) =>
            ModifyVectorSettingsCommand.ModifyShowBackground(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyNegativeTransparencyValueCommand(int newValue) =>
            ModifyVectorSettingsCommand.ModifyNegativeVectorTransparency(_facade, _settings.Yield(), newValue);

        public ICommandBase CreateModifyNegativeVectorsAlwaysOnTopCommand(bool newValue) =>
            ModifyVectorSettingsCommand.ModifyNegativeVectorsAlwaysOnTop(_facade, _settings.Yield(), newValue);

        protected override void OnDispose()
        {
            // The subscription is released before base disposal, so later settings changes no
            // longer call back into this bindable.
            _listenForVectorSettingsChanged.Dispose();
            base.OnDispose();
        }
    }
}
