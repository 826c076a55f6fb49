/*
 * Wraps one selectable target of a live instrument for menus and editors. It exposes the name,
 * planar offset and radial offset as editable values, plus menu text, an active flag and a command
 * that makes the target active. The target is fetched through a supplied function on each access
 * rather than stored, so edits and refreshes use whatever that function returns at the time. Each
 * editable value writes back through SetPropertyOrFieldCommand, naming the target's field and
 * passing the instrument. The display unit is picked once in the constructor from the target's
 * name. ProcessorRefresh re-raises the derived properties that are not marked Refreshable.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Interface;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Settings.Instruments;
using UI.Localization;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Bindables.Instruments
{
    [DebuggerDisplay("{SelectableTarget}")]
    public class SelectableTargetViewModel : RefreshableVmBase, IHudTargetAndToolingMenuItemProps
    {
        private readonly IFacade _facade;
        public LiveInstrumentViewModel LiveInstrumentVm { get; }
        private readonly Func<bool> _hideTarget;
        private TextValue _name;
        private LengthValue _planarOffset;
        private LengthValue _radialOffset;
        private bool _isSetInProgress;

        private readonly Func<SelectableTarget> _selectableTargetFunc;
        /// <summary>
        /// Re-invokes the supplied function on every read; no target instance is cached here.
        /// </summary>
        public SelectableTarget SelectableTarget => _selectableTargetFunc?.Invoke();

        public Instrument Instrument => LiveInstrumentVm.InstrumentToy;

        public LiveInstrumentInterface LiveInstrument => LiveInstrumentVm.LiveInstrument;

        public SelectableTargetViewModel(IFacade facade,
            LiveInstrumentViewModel liveInstrument,
            Func<SelectableTarget> selectableTarget,
            Func<bool> hideTarget)
        {
            _facade = facade;
            _hideTarget = hideTarget;
            LiveInstrumentVm = liveInstrument;
            _selectableTargetFunc = selectableTarget;

            // Case-insensitive test on the name: "Tip 5mm" becomes "TIP 5MM" and selects
            // Millimeters, while "Ball 0.25in" or a name with no unit at all selects Inches. The
            // choice is made only here, so renaming the target later does not change DisplayAs.
            if (SelectableTarget.name.ToUpper().Contains("MM"))
            {
                DisplayAs = UnitOfLength.UnitType.Millimeters;
            }
            else
            {
                DisplayAs = UnitOfLength.UnitType.Inches;
            }
        }

        [Refreshable]
        public TextValue Name
        {
            get
            {
                // Built on first read. A user edit produces a command that writes BuildingValue
                // into the field "name" of the target, passed as a one-item sequence through
                // Yield.
                if (_name == null)
                {
                    _name = new TextValue(() => _facade, () => Strings.Name)
                    {
                        DataSource = () => SelectableTarget.name
                    };
                    _name.OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, SelectableTarget.Yield(), nameof(SelectableTarget.name), _name.BuildingValue, Instrument);
                }
                return _name;
            }
        }

        [Refreshable]
        public LengthValue PlanarOffset
        {
            get
            {
                // Same pattern as Name, writing the user's value into the target's planarOffset
                // field.
                if (_planarOffset == null)
                {
                    _planarOffset = new LengthValue(() => _facade, () => Strings.Planar_Offset)
                    {
                        DataSource = () => SelectableTarget.planarOffset
                    };
                    _planarOffset.OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, SelectableTarget.Yield(), nameof(SelectableTarget.planarOffset), _planarOffset.BuildingValue, Instrument);
                }
                return _planarOffset;
            }
        }

        [Refreshable]
        public LengthValue RadialOffset
        {
            get
            {
                // Same pattern as Name, writing the user's value into the target's radialOffset
                // field.
                if (_radialOffset == null)
                {
                    _radialOffset = new LengthValue(() => _facade, () => Strings.Radial_Offset)
                    {
                        DataSource = () => SelectableTarget.radialOffset
                    };
                    _radialOffset.OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, SelectableTarget.Yield(), nameof(SelectableTarget.radialOffset), _radialOffset.BuildingValue, Instrument);
                }
                return _radialOffset;
            }
        }

        /// <summary>
        /// Set by the constructor from the target's name; it can be overwritten afterwards and is
        /// used by MenuDescription.
        /// </summary>
        public UnitOfLength.UnitType DisplayAs { get; set; }

        public string MenuHeader => SelectableTarget.name;
        /// <summary>
        /// Passes an empty name, so the description carries only the radial offset formatted from
        /// the instrument's length units into DisplayAs.
        /// </summary>
        public string MenuDescription => ToolingDefinition.BuildNameDiameterAndUnitString("", SelectableTarget.radialOffset, LiveInstrumentVm.InstUnits.LengthUnits, DisplayAs);

        public bool Active
        {
            get
            {
                // LastSelectableTarget takes priority and CurrentSelectedTarget is used only when
                // it is null. Targets are matched by name, so two targets with the same name both
                // report active, and with neither target set a named target is not active.
                var current = LiveInstrument.LastSelectableTarget ?? LiveInstrument.CurrentSelectedTarget;
                return SelectableTarget.name == current?.name;
            }
        }

        /// <summary>
        /// A new command object is returned on each read. IsSetInProgress stays true while the
        /// selection command runs, and Active is raised afterwards because it depends on the
        /// instrument's selection rather than on this object.
        /// </summary>
        public ICommand SetAsActive => new DelegateCommand(async () =>
        {
            IsSetInProgress = true;
            await new SetSelectableTargetCommand(_facade, Instrument, SelectableTarget).Run();
            IsSetInProgress = false;
            RaisePropertyChanged(nameof(Active));
        });

        public bool Enabled => true;

        /// <summary>
        /// Raises the change on every assignment, even when the value is the same.
        /// </summary>
        public bool IsSetInProgress
        {
            get { return _isSetInProgress; }
            set
            {
                _isSetInProgress = value;
                RaisePropertyChanged(nameof(IsSetInProgress));
            }
        }

        /// <summary>
        /// Inverts the caller's predicate, which answers whether the target should be hidden.
        /// </summary>
        public bool IsVisible => !_hideTarget();

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(MenuDescription));
            RaisePropertyChanged(nameof(Active));
            RaisePropertyChanged(nameof(SetAsActive));
            RaisePropertyChanged(nameof(IsVisible));
        }
    }
}
