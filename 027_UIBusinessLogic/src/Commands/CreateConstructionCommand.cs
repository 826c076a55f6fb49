/*
 * Two undoable commands that add items to the metrology data tree. CreateConstructionCommand
 * records analytics and may update the instrument's last sticky feature. It works out a projection
 * plane from the measurement manager's projection settings and adds the construction under a
 * parent cubby. It then runs nested commands that move the inputs in, update the projection
 * settings, and add or activate a play toy. CreateCrossSectionCommand adds a cross-section
 * analysis under a given parent or the data root. Each command registers what it adds for undo and
 * ends by requesting a dirt sweep.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.Interface;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreateConstructionCommand : CommandWithToyResult<Construction>
    {
        private readonly bool _addPlayToy;
        private readonly bool _updateLastStickyFeature;

        /// <inheritdoc />
        public override Exception CanExecuteException
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Insertion position handed to Building.AddConstruction; stays -1 unless a caller sets it
        /// before Do.
        /// </summary>
        public int Index { get; set; } = -1;

        public CreateConstructionCommand(
            IFacade facade, 
            ConstructionBehavior behavior,
            bool createPlayToy,
            GARSALIA.Data.Framework.Thing parentCubby = null, 
            List<Cubby> inputCubbies = null, 
            bool setMeasurementTarget = false,
            string customName = null, 
            bool useProjPlane = true,
            bool updateLastStickyFeature = true,
            bool checkNameUniqueness = true,
            string playToyName = null)
            : base(facade)
        {
            UseProjectionPlane = useProjPlane;
            CustomName = customName;
            // Accepts a cubby directly, or any thing whose toy is held by a cubby, in which case
            // the toy's first holder is used; null stays null and is resolved in Do.
            ParentCubby = parentCubby as Cubby ?? parentCubby?.GetToy().GetFirstHolderOfMe();
            InputCubbies = inputCubbies;
            Behavior = behavior;
            SetMeasurementTarget = setMeasurementTarget;
            _addPlayToy = createPlayToy;
            _updateLastStickyFeature = updateLastStickyFeature;
            CheckNameUniqueness = checkNameUniqueness;
            PlayToyName = playToyName;
        }

        public Cubby ParentCubby { get; private set; }

        public List<Cubby> InputCubbies { get; }

        public ConstructionBehavior Behavior { get; }

        public bool SetMeasurementTarget { get; }

        public bool UseProjectionPlane { get; private set; }

        public string CustomName { get; }

        public bool CheckNameUniqueness { get; }

        public string PlayToyName { get; }

        public override string Description
        {
            get
            {
                return string.Format(CommandStrings.Create__0_, Behavior.DescriptiveName);
            }
            set { }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // The analytics key is looked up by the behavior's runtime type name, not its
            // descriptive name; with no analytics service the key is null.
            var featureName = Behavior.GetType().Name;

            var featureKey = Analytics?.GetFeatureAnalyticsKey(featureName);

            SignalAnalytics(featureKey);

            // With no parent given or resolved, the holder of the data root's toy is used.
            ParentCubby ??= Building.DataNode.GetToy().GetFirstHolderOfMe();
            var measurementManagerToUse = this.Facade.InstManager.PrimaryHudModel;
            // Prefers the primary HUD's measurement controller and falls back to the facade's
            // manager when there is no HUD or no controller; every projection setting read below
            // comes from this manager.
            IMeasurementManager measurementManager = measurementManagerToUse?.MeasurementController ?? this.Facade.MeasurementManager;

            // Only sticky geometry behaviors update the last sticky thing, and only when a primary
            // HUD exists to supply the instrument.
            if (_updateLastStickyFeature && measurementManagerToUse != null && Behavior is GeometryBehavior { IsSticky: true } gb)
            {
                //update the instrument.last sticky thing
                var instrument = measurementManagerToUse.Toy;
                DoNestedCommand<SetLastStickyThingCommand>(new SetLastStickyThingCommand(Facade, instrument, gb), cancelToken);
            }

            PlaneToy projectionPlane = null; //the projection plane (be it our input, created, or manually chosen)
            IMeasurementTarget inputTarget = null; //the thing to measure on (the projection plane, our input, or nothing)
            // Point constructions never use a projection plane, whatever the constructor was
            // given.
            if (Behavior is PointBehavior)
                UseProjectionPlane = false;

            if (UseProjectionPlane && Behavior is ISingleInputPlanable)
            {
                //if we don't have inputs, handle the projection plane here
                if (InputCubbies == null || !InputCubbies.Any())
                {
                    // In PlanePerFeature mode a separate plane construction is created first and becomes the
                    // measurement target. Its own nested command passes useProjPlane false, so it
                    // cannot recurse into creating another plane.
                    if (measurementManager.ProjectionSettings.SelectedProjectionMode == ProjectionMode.PlanePerFeature)
                    {
                        //create faux plane
                        var cmd = new CreateConstructionCommand(Facade, new PlaneBehavior(), true, ParentCubby, null, false,
                            Strings.ProjectionPlane + "1", false, false);
                        DoNestedCommand<CreateConstructionCommand>(cmd, cancelToken);
                        // The nested plane construction becomes the measurement target, and its
                        // actual plane toy becomes the single input plane of the construction
                        // added below.
                        inputTarget = (Construction)cmd.FirstNewCubbyCreated.GetToy();
                        projectionPlane = (PlaneToy)((Construction)inputTarget).GetActual();
                    }
                    else if (measurementManager.ProjectionSettings.ProjectionPlane != null)
                    {
                        // In other modes, a plane already chosen in the settings is reused; if
                        // none is set, projectionPlane stays null and no input plane is applied.
                        projectionPlane = measurementManager.ProjectionSettings.ProjectionPlane;
                    }
                }
            }

            // Without a custom name, the name is the behavior's descriptive name with 1 appended;
            // name uniqueness is checked only if the constructor asked for it.
            var child = Building.AddConstruction(ParentCubby, CustomName ?? Behavior.DescriptiveName + "1", Behavior, Index, CheckNameUniqueness);
            AddToUndo(child, cancelToken);

            var construction = (Construction)child.GetToy();

            //handle input plane
            inputTarget ??= construction; //use supplied input if we have it, else use the construction object

            if (projectionPlane != null)
            {
                construction.SetSingleInputPlane(projectionPlane);
            }

            // Input cubbies are passed to the helper, which decides whether they belong in the new
            // construction.
            if (InputCubbies?.Any() == true)
                ConstructionHelper.PutSelectedItemsInNewConstructionIfApplicable(InputCubbies, construction, Facade);


            // In Project mode a newly created plane's actual toy is handed to the settings command
            // together with the current settings, so the projection settings refer to the new
            // plane.
            if (UseProjectionPlane && measurementManager.ProjectionSettings.SelectedProjectionMode == ProjectionMode.Project)
            {
                //if we're projecting we need to set the projection settings to the new object (in the case extend, draft, ...)
                if (Behavior is PlaneBehavior)
                {
                    var actual = (PlaneToy)construction.GetActual();
                    var settingsCmd = new SetProjectionModeSettingsCommand(Facade, ProjectionMode.Project, actual, measurementManager.ProjectionSettings);
                    DoNestedCommand<SetProjectionModeSettingsCommand>(settingsCmd, cancelToken);
                }
            }

            //create play toy for construction
            if (_addPlayToy && ProvidesValidMeasurementTarget(Behavior))
            {
                // The play toy is added for the construction itself, with the optional name and
                // the same uniqueness check as the construction.
                var playCmd = new AddPlayMeasurementTargetCommand(Facade, construction, null, -1, PlayToyName, CheckNameUniqueness);
                DoNestedCommand<AddPlayMeasurementTargetCommand>(playCmd, cancelToken);

                //don't set play toy when plane comes from item selection, allows chaining
                if (SetMeasurementTarget && (InputCubbies == null || InputCubbies.Count == 0))
                {
                    // Activation needs a live instrument on the primary HUD. The next play toy is
                    // looked up for inputTarget, which is the plane-per-feature plane when one was
                    // made and the new construction otherwise.
                    if(measurementManagerToUse?.LiveInstrument != null)
                    {
                        var newPlayToy = Facade.PlayToysManager.GetNextPlayToyForData((MetrologyBuildingToy)inputTarget);
                        var setPlayCmd = new SetActivePlayToyCommand(Facade, newPlayToy, true);
                        DoNestedCommand<SetActivePlayToyCommand>(setPlayCmd, cancelToken);
                    }
                }
            }

            RequestDirtSweep();
        }

        /// <summary>
        /// Frame wizard constructions get no play measurement target; every other behavior does.
        /// </summary>
        private bool ProvidesValidMeasurementTarget(ConstructionBehavior behavior)
        {
            if (behavior is FrameWizardBehavior)
                return false;

            return true;
        }
    }

    public class CreateCrossSectionCommand : CommandWithToyResult<CrossSectionAnalysis>
    {
        /// <inheritdoc />
        public override Exception CanExecuteException
        {
            get
            {
                return null;
            }
        }

        public CreateCrossSectionCommand(IFacade facade) : base(facade)
        {
        }

        public override string Description
        {
            get
            {
                return CommandStrings.Create_Cross_Section_Analysis;
            }
            set { }
        }

        public Toy Parent { get; set; }

        public override void Do(CancellationToken cancelToken = default)
        {
            SignalAnalytics("CrossSectionAnalysis");

            // Defaults to the data root when no parent was set before Do.
            Parent ??= Building.DataNode;

            // The fixed description is replaced by one that names the parent, which is why the
            // parent is resolved first.
            Description = string.Format(CommandStrings.Create_Cross_Section_for__0_, Parent.Name);

            var child = Building.AddCrossSectionAnalysis(Parent, Strings.Cross_Section);
            AddToUndo(child, cancelToken);

            RequestDirtSweep();
        }
    }
}
