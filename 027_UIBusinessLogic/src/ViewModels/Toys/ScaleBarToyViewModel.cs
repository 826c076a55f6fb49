/*
 * Presents a scale bar toy's nominal length, measured length and their ratio, together with a
 * frozen-display flag and an Apply Scale button. The frozen-display property is built by
 * CommonInit, both when the view model is constructed with a facade and when a facade is assigned
 * later. The deserializing constructor does not build it. Graphic-dependency tracking reports the
 * physical instrument and everything the input bucket affects, and renames carry through to the
 * prescribed input bucket child. Applying the scale is allowed only when the lengths differ and
 * the only contributor is an unlocked Instrument.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;
using Templates = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("ScaleBarToyViewModel", 0)]
    public class ScaleBarToyViewModel : MeasurementTargetViewModel<ScaleBarToy>, IRespondToRename
    {
        // ========== Public constructors ==========
        public ScaleBarToyViewModel(ScaleBarToy toy, IFacade facade) : base(toy, facade)
        {
            // The deserializing constructor skips this step, so on that path IsFrozenDisplay stays
            // unset until OnFacadeAssigned runs.
            CommonInit();
        }

        // ========== Protected constructors ==========
        protected ScaleBarToyViewModel(BlurSerializer s) : base(s) { }

        // ========== Public methods ==========
        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        /// <summary>
        /// Collects the view models whose graphics depend on this scale bar: the base set, the view
        /// model of the actual physical toy, and whatever the input bucket affects.
        /// </summary>
        public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {
            // A null argument marks the outermost call and creates a fresh guard. A later call
            // that receives a guard already containing this view model returns an empty set, which
            // ends the cycle.
            if (safety == null)
            {
                safety = new RecursionSafety();
            }
            else if (safety.HaveBeenHereBefore(this))
            {
                return new HashSet<IToyViewModel>();
            }

            var ret = base.GraphicItemsIAffect(safety);

            // Either view-model lookup can return null, and that case is skipped rather than
            // adding null to the set.
            var instrument = Facade.ViewModelManager.ViewModelForToy(Toy.GetActualPhysicalToy());
            if (instrument != null)
            {
                ret.Add(instrument);
            }

            var inputGr = Facade.ViewModelManager.ViewModelForToy(Toy.GetInputBucket());
            if (inputGr != null)
            {
                // This view model is pushed only around the input bucket's call and popped right
                // after it, so the mark does not outlive this call.
                safety.Push(this);

                ret.UnionWith(inputGr.GraphicItemsIAffect());

                safety.Pop();
            }

            return ret;
        }

        public override void OnToyRenamed(List<Toy> runningListOfRenamedToys)
        {
            base.OnToyRenamed(runningListOfRenamedToys);

            // When the scale bar is renamed, its input bucket child is renamed along with it, if
            // the rule for that child applies.
            RenamePrescribedChildIfApplicable(PrescribedChild.InputBucket, runningListOfRenamedToys);
        }

        // ========== Private methods ==========
        private void CommonInit()
        {
            IsFrozenDisplay = GetFrozenDisplayProperty();
        }

        // ========== Public Properties ==========
        public override string IconResource => "ScaleBarIcon";

        // ========== Members ==========
        private ContainerDetail _geomContainer;
        /// <summary>
        /// Starts expanded, and its content is locked whenever the user has locked the toy.
        /// </summary>
        [Container(Group.Details, Group.None, 1000, null, false, Order = 10)]
        public ContainerDetail GeometryContainer => _geomContainer ??= new ContainerDetail {IsExpanded = true, IsContentLocked = () => LockedByUser};

        [Property(Group.None, true, 5, null, CompositeGroup.None, false, false, PreferedTemplate = Templates.BoolEntryLabelLeft)]
        public BoolValue IsFrozenDisplay { get; private set; }

        private LengthValue _nominalLength = null;
        [Property(Group.Details, true, 0, Templates.TextEntryLabelLeft)]
        public LengthValue NominalLength
        {
            get
            {
                if (_nominalLength == null)
                {
                    _nominalLength = new LengthValue(() => Facade, () => PropertyStrings.Nominal_Length, DisplayPropertyTooltip.None);
                    _nominalLength.DataSource = () => Toy.NominalLength;
                    // The command is built from the control's BuildingValue when the user changes
                    // the text, so the toy's NominalLength changes only through that command.
                    _nominalLength.OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.NominalLength), _nominalLength.BuildingValue, Toy);
                    _nominalLength.EnabledCheck = () => !LockedByUser;
                }

                return _nominalLength;
            }
        }

        private LengthValue _measuredLength = null;
        [Property(Group.Details, true, 10, Templates.TextEntryLabelLeft)]
        public LengthValue MeasuredLength
        {
            get
            {
                if (_measuredLength == null)
                {
                    // Shows the toy's MeasuredLength under the compensated-length label. It has no
                    // change handler, so user input is never written back.
                    _measuredLength = new LengthValue(() => Facade, () => PropertyStrings.Compensated_Length, DisplayPropertyTooltip.None, true);
                    _measuredLength.DataSource = () => Toy.MeasuredLength;
                    _measuredLength.EnabledCheck = () => !LockedByUser;
                }

                return _measuredLength;
            }
        }

        private UnitlessValue _ratioMeasuredToNominal;
        [Property(Group.Details, true, 20, Templates.TextEntryLabelLeft)]
        public UnitlessValue RatioMeasuredToNominal
        {
            get
            {
                if (_ratioMeasuredToNominal == null)
                {
                    // This value is display-only, reading the toy's ratio with no change handler.
                    _ratioMeasuredToNominal = new UnitlessValue(() => Facade, () => PropertyStrings.Ratio_Measured_to_Nominal, DisplayPropertyTooltip.None, true, -1);
                    _ratioMeasuredToNominal.DataSource = () => Toy.RatioMeasuredToNominal;
                    _ratioMeasuredToNominal.EnabledCheck = () => !LockedByUser;
                }

                return _ratioMeasuredToNominal;
            }
        }

        private ButtonValue _applyScale;
        [Property(Group.Details, true, 30, Templates.ButtonNoLabelIgnoreLock)]
        public ButtonValue ApplyScale
        {
            get
            {
                return _applyScale ??= new ButtonValue(() => Strings.Apply_Scale, () => Strings.Apply_Scale, DisplayPropertyTooltip.None)
                {
                    OnUserClicked = () => new ApplyScaleBarCommand(Facade, Toy.YieldList()),
                    EnabledCheck = () =>
                    {
                        // The button is disabled while the toy reports a reason its computation is
                        // invalid.
                        if (Toy.InvalidComputationReason != null)
                        {
                            return false;
                        }

                        // If nominal and measured lengths agree to within 1e-14, there is nothing
                        // to scale, so the button is disabled.
                        if (Toy.NominalLength.IsEqualWithinTolerance(Toy.MeasuredLength, 1e-14, false))
                        {
                            return false;
                        }

                        var contributors = Toy.GetActualPhysicalToy().GetContributors();
                        // The scale is applied only when exactly one contributor exists and it is
                        // an Instrument. The button is then enabled only if that instrument is
                        // unlocked, and two contributors, or one that is not an Instrument,
                        // disable it.
                        if (contributors.Count == 1 && contributors.First() is Instrument instrument)
                        {
                            return !instrument.Locked;
                        }

                        return false;
                    }
                };
            }
        }

        public override HashSet<System.Type> GetMenuItems()
        {
            // Adds the apply-scale action to the base menu set. Because it is a set, adding it
            // more than once has no effect.
            var ret = base.GetMenuItems();
            ret.Add(typeof(Commands.ApplyScaleBarUserAction));
            return ret;
        }
    }
}
