/*
 * Holds the settings of a play step that clears measurements, either all of them or only the
 * direct child toys of the toy's data. The clear-all flag is saved and restored with
 * BlurSerializer. CommonInit builds the measurements container and the flag's checkbox, and it
 * runs from the public constructor or from OnFacadeAssigned. MeasurementsToClear lets the user
 * pick the targets. ValidPlay and GetPlay both check that there is something to clear, and GetPlay
 * then hands the targets to a RemeasureCommand.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using System.Collections.Generic;
using System.Linq;
using System;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayClearMeasurementsToyViewModel")]
    public class PlayClearMeasurementsToyViewModel : PlayToyViewModel<PlayClearMeasurements>
    {
        /// <summary>
        /// When true, the play clears every measurement and the target list is hidden.
        /// </summary>
        private bool _clearAllMeasurements;

        private BoolValue? _clearAllMeasurementsValue;
        /// <summary>
        /// Built on first read of MeasurementsToClear and kept afterwards.
        /// </summary>
        private PromptInputsWrapper? measurementsToClear;

        public PlayClearMeasurementsToyViewModel(PlayClearMeasurements toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        protected PlayClearMeasurementsToyViewModel(BlurSerializer s) : base(s)
        {
            // Restores only the flag; the checkbox and container are not built here but by
            // CommonInit.
            _clearAllMeasurements = s.ReadBool();
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_clearAllMeasurements);
        }

        /// <summary>
        /// Example: with the flag false and no child toys under the data, this is false; adding one
        /// child makes it true.
        /// </summary>
        public override bool ValidPlay =>
            _clearAllMeasurements || Toy.GetData().GetDirectChildToys().Any();

        protected override ICommandBase GetPlay()
        {
            // Repeats the ValidPlay test, so playing with nothing to clear throws instead of
            // building a command.
            if (!_clearAllMeasurements && !Toy.GetData().GetDirectChildToys().Any())
                throw new ArgumentNullException();
            // A null list stands for every measurement; otherwise the current children are copied
            // with ToList when the play is built.
            return new RemeasureCommand(Facade,
                _clearAllMeasurements
                    ? null
                    : Toy.GetData().GetDirectChildToys().ToList(), true);
        }

        private void CommonInit()
        {
            // Each call replaces both objects, so any earlier instances bound to the view are
            // dropped.
            MeasurementsGroup = new ContainerDetail
            {
                IsExpanded = true,
                IsContentLocked = () => Toy.Locked
            };
            _clearAllMeasurementsValue = new BoolValue(() => PropertyStrings.ClearAll)
            {
                DataSource = () => _clearAllMeasurements,
                OnUserChanged = () => GetSetClearAllMeasurementsCommand(_clearAllMeasurementsValue!.BuildingValue),
                EnabledCheck = () => !Toy.Locked
            };
        }

        [Container(Group.Measurements, Group.None, 1000, Order = 999)]
        public ContainerDetail MeasurementsGroup { get; protected set; } = null!;

        [Property(Group.Measurements, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft", Order = 15)]
        public BoolValue ClearAllMeasurementsValue => _clearAllMeasurementsValue!;

        public SetPropertyOrFieldCommand GetSetClearAllMeasurementsCommand(bool newValue)
        {
            return new SetPropertyOrFieldCommand(Facade, this, nameof(_clearAllMeasurements),
                newValue, Toy);
        }

        [Property(Group.Measurements, false, 16, "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
        public PromptInputsWrapper MeasurementsToClear
        {
            get
            {
                if (measurementsToClear == null)
                {
                    // The holder captures the toy as it is on first access, for the
                    // target-selection step.
                    ToyHolder<PlayClearMeasurements> holder = new ToyHolder<PlayClearMeasurements> { Toy = Toy };
                    measurementsToClear = new PromptInputsWrapper(Facade,
                        () => new List<Toy> { Toy },
                        t => Toy.GetData().YieldList(),
                        t => new SelectTargetsForPlayClearMeasurementTargetsStep(Facade, holder).Yield(),
                        () => PropertyStrings.Measurements,
                        () => Strings.Clear_Measurements,
                        _ => !Toy.Locked)
                    {
                        // Every child is accepted, and the list is hidden while clear-all is set
                        // because GetPlay then ignores it.
                        ValidChild = cvm => true,
                        VisibilityCheck = () => !_clearAllMeasurements,
                    };
                }

                return measurementsToClear;
            }
        }
    }
}
