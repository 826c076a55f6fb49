/*
 * Exposes an AutoMeasurePoints toy's measurement settings to property panels and switches between
 * manual and multi-pass mode. The mode is never stored here: it is read from Toy.NumberOfPasses,
 * where zero means Manual and any other value means Multiple. Choosing a mode, editing the pass
 * count or editing the delay each write the toy through SetPropertyOrFieldCommand. The lazily
 * built display values re-read the toy through their DataSource and check Toy.Locked to decide
 * whether they are enabled. ProcessorRefresh re-raises the mode flags so that the controls tied to
 * each mode show or hide when the toy changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys {
    [Blur("AutoMeasurePointsViewModel", 1)]
    public class AutoMeasurePointsViewModel : PointGroupMeasurementViewModel<AutoMeasurePoints> {
        #region fields


        private ButtonValue _startMultiPass;

        private Bindables.TimeIterator _delayBetweenPassesDisplay;
        private Bindables.IntIterator _numberOfPassesDisplay;

        private ButtonValue _onAddCheck;

        private List<MeasurementMode> _availableModes;

        private ContainerDetail _measurementsContainer;
        private SelectableValue<MeasurementMode> _modes;


        #endregion

        #region Constructors

        public AutoMeasurePointsViewModel(AutoMeasurePoints points,IFacade facade) : base(points, facade) { }

        protected AutoMeasurePointsViewModel(BlurSerializer s) : base(s) {
            // Streams saved under a schema below 1 hold the pass count and delay in the view model
            // data, read as an int and then a double. They are moved onto the toy, so this read
            // order has to match such streams.
            if (s.GetSavedSchema<AutoMeasurePointsViewModel>(this) < 1) {
                var passes = s.ReadInt();
                var delay = s.ReadDouble();
                Toy.NumberOfPasses = passes;
                Toy.DelayBetweenPasses = delay;
            }
        }


        #endregion

        #region Common overrides

        public override string IconResource => "AutomeasureIcon";
        public override void ProcessorRefresh() {
            base.ProcessorRefresh();
            // The mode flags are computed from the toy and have no backing field, so raising them
            // here is the only way bound visibility learns of a changed pass count.
            RaisePropertyChanged(nameof(InMultiMode));
            RaisePropertyChanged(nameof(InManualMode));
        }

        #endregion


        /// <summary>
        /// The content lock is a lambda, so it follows Toy.Locked each time it is checked rather
        /// than being fixed when the container is built.
        /// </summary>
        [Container(Group.Measurements, Group.None, 1000, Order = 100)]
        public ContainerDetail MeasurementsContainer => _measurementsContainer ??= new ContainerDetail { IsExpanded = true, IsContentLocked =()=>Toy.Locked};

        #region Measurement Cycles

        [Property(Group.Measurements, order: 10, Composite = CompositeGroup.AutoMeasureMeasurementsBottom)]
        public Bindables.MeasurementCyclesBindable MeasurementCyclesBindable => MeasurementCycleViewModels;

        #endregion

        #region multi mode behaviors
        /// <summary>
        /// The order of this list sets the order of the choices in the Modes selector.
        /// </summary>
        private List<MeasurementMode> AvailableModes => _availableModes ??= new List<MeasurementMode>{ MeasurementMode.Manual, MeasurementMode.Multiple };

        /// <summary>
        /// Picking Multiple writes 2 to NumberOfPasses and picking Manual writes 0. For example, a
        /// toy at 0 passes switched to Multiple gets 2, and CurrentMode then reports Multiple.
        /// First always finds a match, because CurrentMode only yields these two values.
        /// </summary>
        [Property(Group.Measurements, Composite = CompositeGroup.AutoMeasureModeControl)]
        public SelectableValue<MeasurementMode> Modes => _modes ??= new SelectableValue<MeasurementMode>(false,
            () => AvailableModes,
            () => AvailableModes.First(i=>i== CurrentMode),
            () => Strings.Mode) {
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.NumberOfPasses), _modes.BuildingValue == MeasurementMode.Multiple?2:0, Toy) {
                Description = PropertyStrings.Set_Measurement_Mode
            },
            NamerFunc = type => type.GetLocalizationKey().Translate(), 
            EnabledCheck=()=>!Toy.Locked,
        };
        
        /// <summary>
        /// The sign of the count is not checked: any nonzero count, whatever its sign, counts as
        /// Multiple.
        /// </summary>
        public MeasurementMode CurrentMode => Toy.NumberOfPasses!=0 ? MeasurementMode.Multiple : MeasurementMode.Manual;

        [Property(Group.Measurements, Composite = CompositeGroup.AutoMeasureModeControl)]
        public bool InMultiMode => CurrentMode == MeasurementMode.Multiple;

        [Property(Group.Measurements, Composite = CompositeGroup.AutoMeasureModeControl)]
        public bool InManualMode => CurrentMode == MeasurementMode.Manual;

        /// <summary>
        /// The control has two write paths. CommandWhenChanged returns a command for the value
        /// editor, while the iterator callback builds the same command and runs Do at once. Because
        /// MinValue is 0, the user can step down to 0, which flips the mode to Manual and hides
        /// this control.
        /// </summary>
        [Property(Group.Measurements, Composite = CompositeGroup.AutoMeasureModeControl)]
        public Bindables.IntIterator NumberOfPassesDisplay => _numberOfPassesDisplay ??= new Bindables.IntIterator(() => Facade,
                new IntValue(() => Facade, () => PropertyStrings.Number_of_Passes) {
                    MinValue = 0,
                    DataSource = () => Toy.NumberOfPasses,
                    CommandWhenChanged = value => new SetPropertyOrFieldCommand(Facade, Toy,
                        nameof(Toy.NumberOfPasses), value, Toy) {
                        Description = PropertyStrings.Set_Number_of_Passes,
                    },
                    EnabledCheck = () => !Toy.Locked,
                    VisibilityCheck = () => InMultiMode
                },
                value => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.NumberOfPasses),
                        value, Toy)
                    .Do()
                );

        /// <summary>
        /// This mirrors the pass count control, but the CommandWhenChanged command here carries no
        /// Description.
        /// </summary>
        [Property(Group.Measurements, Composite = CompositeGroup.AutoMeasureModeControl)]
        public Bindables.TimeIterator DelayBetweenPassesDisplay => _delayBetweenPassesDisplay ??= new Bindables.TimeIterator(() => Facade,
                new TimeValue(() => Facade, () => Strings.Delay_Between_Passes) {
                    MinValue = 0d,
                    DataSource = () => Toy.DelayBetweenPasses,
                    CommandWhenChanged = value => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.DelayBetweenPasses), value,
                        Toy),
                    EnabledCheck = () => !Toy.Locked,
                    VisibilityCheck = () => InMultiMode
                },
                value => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.DelayBetweenPasses), value,
                    Toy).Do()
            );

        /// <summary>
        /// The button is disabled when the toy is locked while the SPC control node is active;
        /// otherwise CanMeasureMultipass decides.
        /// </summary>
        [Property(Group.Measurements, Composite = CompositeGroup.AutoMeasureModeControl)]
        public ButtonValue StartMultiPass => _startMultiPass ??=
            new ButtonValue(() => "Multi-Pass", () => PropertyStrings.Start) {
                VisibilityCheck = () => {  
                    // The start button is shown only in manual mode.
                    if (!InManualMode)
                    {
                        return false;
                    }
                  // The list must be non-empty, and every entry must have a toy. This toy's
                  // instrument must also match a connected instrument whose live view model
                  // exposes a drive-to-point binding. The instrument lookup does not depend on the
                  // entry, so it gives the same answer for each item.
                  return TouchstonePoints.TouchstonePointsDisplay.Items.Count > 0 && TouchstonePoints.TouchstonePointsDisplay.Items.All(ent=>
                  {
                      if(ent?.Toy == null) return false;
                      var instrument = Toy.GetInstrument();
                      // true when the connected instrument can drive to the touchstone point
                      return (this.Facade.InstManager.ConnectedInstruments.FirstOrDefault(i => i.GetToy() == instrument) as InstrumentToyViewModel)?.LiveInstrumentVM?.DriveToPointProfileBind != null;
                  });
                },
                EnabledCheck = () => Toy.Locked && Facade.SPCManager.ControlNodeIsActive
                    ? false
                    : CanMeasureMultipass(),
                OnUserClicked = () => {
                    // The command runs here with a one-element list holding this toy. Returning
                    // null hands no command back to the button.
                    new StartMultiPassMeasurementCommand(Facade, new List<AutoMeasurePoints>{Toy}).Run();
                    return null;

                }
            };
        #endregion
        /// <summary>
        /// The checks run in order, and the first failure returns false. The toy needs an
        /// instrument and a view model for it, the live instrument must be able to drive to a
        /// point, and the touchstone bucket must hold at least one PointToy, found through child
        /// containers too. The cast is a hard cast, so a view model of another type throws
        /// InvalidCastException instead of returning false.
        /// </summary>
        private bool CanMeasureMultipass() {
            var instrument = Toy.GetInstrument();
            if (instrument is null) return false;
            IInstrumentToyViewModel instrumentVm = (IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(instrument);
            if (instrumentVm is null) return false;
            if(!(instrumentVm.LiveInstrument?.CanDriveToPoint ?? false)) return false;
            if (Toy.GetTouchstoneBucket()?.GetChildToysOfTypeAndDrillContainers<PointToy>().Any() != true) return false;
            return true;
        }

        /// <summary>
        /// Enabled unless the toy is locked while the SPC control node is active. The click returns
        /// the command without running it, leaving execution to the button's handler.
        /// </summary>
        [Property(Group.Measurements, order: 10, Composite = CompositeGroup.AutoMeasureMeasurementsBottom)]
        public ButtonValue OnAddCheck => _onAddCheck ??= new ButtonValue(null, () => PropertyStrings.Add_Check) {
            VisibilityCheck = () => InManualMode,
            OnUserClicked = () => new AddMeasurementCycleCommand(Facade, Toy),
            EnabledCheck = () => !Toy.Locked || !Facade.SPCManager.ControlNodeIsActive
        };

        public override HashSet<Type> GetMenuItems() {
            HashSet<Type> menuItems = base.GetMenuItems();
            // Adds the play-points action to whatever the base class supplies.
            menuItems.Add(typeof(AddPlayAutoMeasurePointsFromAutoMeasurePoints));
            return menuItems;
        }

    }
}
