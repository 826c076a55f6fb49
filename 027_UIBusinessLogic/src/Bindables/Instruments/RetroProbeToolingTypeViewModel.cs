/*
 * Presents a retro probe tooling type as two bindable yes/no choices, point or ball, for a
 * tip-type selector. Each choice reads the current RetroProbe value and, when the user turns it
 * on, builds a SetRetroProbeTypeCommand that writes that probe type and then asks the facade to
 * refresh the tooling definition bindable. The constructor watches the tooling type so any change
 * to RetroProbe, from either choice or elsewhere, runs ProcessorRefresh; OnDispose releases that
 * watch. Visibility comes from the caller's predicate on every read.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class RetroProbeToolingTypeViewModel : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly ToolingDefinitionBindable _toolingDefinitionBindable;
        private readonly Func<bool> _usingRetro;
        private BoolValue _usePoint;
        private BoolValue _useBall;
        private readonly Instrument _instrument;
        private readonly IDisposable _retroProbeTypeChangedToken;

        private RetroProbeToolingType RetroProbeToolingType { get; }

        public RetroProbeToolingTypeViewModel(IFacade facade,
            ToolingDefinitionBindable toolingDefinitionBindable,
            Instrument instrument,
            RetroProbeToolingType retroProbeTooling,
            Func<bool> usingRetro)
        {
            _facade = facade;
            _toolingDefinitionBindable = toolingDefinitionBindable;
            _instrument = instrument;
            _usingRetro = usingRetro;
            RetroProbeToolingType = retroProbeTooling;

            // Only changes to RetroProbe pass the filter; other property changes on the tooling
            // type cause no refresh. The token is kept so OnDispose can end the subscription.
            _retroProbeTypeChangedToken = RetroProbeToolingType
                .ObservePropertyChanged()
                .Where(args => args.EventArgs.PropertyName == nameof(RetroProbeToolingType.RetroProbe))
                .Subscribe(_ => ProcessorRefresh());
        }

        public string Label => Strings.TipType;

        [Refreshable]
        public BoolValue UsePoint
        {
            get
            {
                // Created once on first read. When BuildingValue is false, OnUserChanged returns
                // null instead of a command, so clearing Point does not change the probe type by
                // itself; only checking it sets RetroProbe.Point.
                _usePoint ??= new BoolValue(() => PropertyStrings.Point_Retro_Probe_End_Type)
                {
                    DataSource = () => RetroProbeToolingType.RetroProbe == RetroProbe.Point,
                    OnUserChanged = () => !_usePoint.BuildingValue
                        ? null
                        : new SetRetroProbeTypeCommand(_facade,
                            _instrument,
                            RetroProbeToolingType,
                            RetroProbe.Point,
                            () => _facade.RequestRefresh(_toolingDefinitionBindable))
                };
                return _usePoint;
            }
        }
        
        [Refreshable]
        public BoolValue UseBall
        {
            get
            {
                // Same pattern as UsePoint: checking Ball writes RetroProbe.Ball, and clearing it
                // yields no command.
                _useBall ??= new BoolValue(() => PropertyStrings.Ball_Retro_Probe_End_Type)
                {
                    DataSource = () => RetroProbeToolingType.RetroProbe == RetroProbe.Ball,
                    OnUserChanged = () => !_useBall.BuildingValue
                        ? null
                        : new SetRetroProbeTypeCommand(_facade,
                            _instrument,
                            RetroProbeToolingType,
                            RetroProbe.Ball,
                            () => _facade.RequestRefresh(_toolingDefinitionBindable))
                };
                return _useBall;
            }
        }

        /// <summary>
        /// Evaluated on every read, so the view only sees a new answer when ProcessorRefresh raises
        /// the change.
        /// </summary>
        public bool IsVisible => _usingRetro();

        /// <summary>
        /// IsVisible and Label are not marked Refreshable, so their change notifications are raised
        /// here after the base refresh.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(IsVisible));
            RaisePropertyChanged(nameof(Label));
        }

        protected override void OnDispose()
        {
            // Ends the RetroProbe subscription before base disposal, so a later change on the
            // tooling type no longer refreshes this object.
            _retroProbeTypeChangedToken.Dispose();
            base.OnDispose();
        }
    }
}
