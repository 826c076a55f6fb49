/*
 * Generic scripting command for creating a construction feature, where a ConstructionBehavior
 * selects the kind of feature. From script to engine, OnGetCommandFromThis parses Parent and Input
 * into cubbies and builds a CreateConstructionCommand. HarvestResults then waits for changes and
 * wraps the new toy as NewFeature. From a recorded command back to script, OnSetThisFromCommand
 * reads the behavior, creates the matching IN_Add... subclass and stores it as MappedSetCommand.
 * It falls back to IN_UnknownBehaviorFeature when no case matches. Subclasses only fix the
 * behavior and add typed outputs.
 */
using System.Collections.Generic;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;
using UI.BusinessLogic;
using IExposeToy = GARSALIA.Data.Framework.IExposeToy;
using Task = System.Threading.Tasks.Task;

namespace BrasaVel.Actions.Features
{
    [ExposeToScripting(Description = "Generic AddFeature command.  Hide from UI Script Editor.", HideFromUI = true)]
    public class IN_AddFeature : ScriptingCommandWithFacade<CreateConstructionCommand>
    {
        /// <summary>
        /// Selects what kind of feature is built. Subclass constructors set it, or it is copied
        /// from a recorded command. OnGetCommandFromThis requires it to be non-null.
        /// </summary>
        protected ConstructionBehavior _behavior;

        public IN_AddFeature()
        {
        }

        /// <summary>
        /// Stores the script arguments. UseProjectionPlane defaults to true here and on its
        /// property, so both construction paths agree.
        /// </summary>
        protected IN_AddFeature(ConstructionBehavior behavior, [CanBeNull] string parent = null,
            [CanBeNull] List<string> inputs = null, string customName = null, bool setMeasurementTarget = false,
            bool useProjectionPlane = true)
        {
            _behavior = behavior;
            Parent = parent;
            Input = inputs;
            CustomName = customName;
            SetMeasurementTarget = setMeasurementTarget;
            UseProjectionPlane = useProjectionPlane;
        }

        #region Inputs

        [CanBeNull]
        [CubbyInput(
            "Path to the parent for the new feature. Use 'None' to create the feature at the root of the tree).",
            MappedArgument = "ParentCubby")]
        public string Parent { get; set; }

        [CanBeNull]
        [ListInput("A List of inputs for the new feature.", typeof(string), typeof(Cubby), null, 1,
            MappedArgument = "InputCubbies")]
        public List<string> Input { get; set; }

        [Input("The name for the new feature.", 2)]
        public string CustomName { get; set; }

        [Input("Set to 'True' to automatically attempt to set the new feature as the measurement target.", 3, defaultInput: "False")]
        public bool SetMeasurementTarget { get; set; }

        [Input("Set to 'True' to automatically use the active projection plane for the new feature (if applicable).", 4, defaultInput: "True", MappedArgument = "UseProjectionPlane")]
        public bool UseProjectionPlane { get; set; } = true;
        #endregion

        #region Outputs

        [Output("The newly-created feature.")]
        public virtual IN_Feature NewFeature { get; protected set;}

        #endregion

        #region Methods

        /// <summary>
        /// Creates the list on first use, so a script can add inputs one by one without setting
        /// Input first. Duplicates are kept.
        /// </summary>
        [ScriptableMethod("Add an object to the Input list.")]
        public void AddInput(string obj)
        {
            if (Input == null)
            {
                Input = new List<string>();
            }

            Input.Add(obj);
        }

        #endregion

        #region ScriptingCommand stuff

        /// <summary>
        /// Maps a recorded command to the script command of the matching feature type. The cases
        /// are tested in order, so a behavior matching several listed types takes the first one.
        /// </summary>
        protected override void OnSetThisFromCommand(CreateConstructionCommand cmd)
        {
            _behavior = cmd.Behavior;

            IN_AddFeature cmdToSet = null;
            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (_behavior)
            {
                case CircleBehavior _:
                    cmdToSet = new IN_AddCircleFeature();
                    break;
                case LineBehavior _:
                    cmdToSet = new IN_AddLineFeature();
                    break;
                case PlaneBehavior _:
                    cmdToSet = new IN_AddPlaneFeature();
                    break;
                case PointBehavior _:
                    cmdToSet = new IN_AddPointFeature();
                    break;
                case CylinderBehavior _:
                    cmdToSet = new IN_AddCylinderFeature();
                    break;
                case SphereBehavior _:
                    cmdToSet = new IN_AddSphereFeature();
                    break;
                // Slot is the only simple case that also runs the new command's own
                // OnSetThisFromCommand before falling through to the shared tail below.
                case SlotBehavior _:
                    cmdToSet = new IN_AddSlotFeature();
                    cmdToSet.OnSetThisFromCommand(cmd);
                    break;
                case EllipseBehavior _:
                    cmdToSet = new IN_AddEllipseFeature();
                    break;
                case TorusBehavior _:
                    cmdToSet = new IN_AddTorusFeature();
                    break;
                case ConeBehavior _:
                    cmdToSet = new IN_AddConeFeature();
                    break;
                case ParaboloidBehavior _:
                    cmdToSet = new IN_AddParaboloidFeature();
                    break;
                // The frame, intersector and projector cases copy the behavior at creation time.
                // They run the base set logic on this instance and the set logic on the new
                // command, then return early and skip the shared tail.
                case FrameWizardBehavior _:
                    cmdToSet = new IN_AddCoordinateFrame {_behavior = cmd.Behavior};
                    base.OnSetThisFromCommand(cmd);
                    cmdToSet.OnSetThisFromCommand(cmd);
                    MappedSetCommand = cmdToSet;
                    return;
                case IntersectorBehavior _:
                    cmdToSet = new IN_AddIntersectorFeature {_behavior = cmd.Behavior};
                    base.OnSetThisFromCommand(cmd);
                    cmdToSet.OnSetThisFromCommand(cmd);
                    MappedSetCommand = cmdToSet;
                    return;
                case PointProjectorBehavior _:
                    cmdToSet = new IN_AddPointProjector {_behavior = cmd.Behavior};
                    base.OnSetThisFromCommand(cmd);
                    cmdToSet.OnSetThisFromCommand(cmd);
                    MappedSetCommand = cmdToSet;
                    return;
            }

            // Reached when no case matched, including a null behavior. The placeholder carries an
            // UnknownBehavior, so OnGetCommandFromThis returns null for it. The base set logic is
            // not run on this path.
            if (cmdToSet == null)
            {
                MappedSetCommand = new IN_UnknownBehaviorFeature();
                return;
            }

            // The subclass constructor has set a fresh behavior of the same kind; replacing it
            // with the recorded behavior keeps the recorded settings.
            cmdToSet._behavior = cmd.Behavior;
            MappedSetCommand = cmdToSet;

            base.OnSetThisFromCommand(cmd);
        }

        /// <summary>
        /// Builds the engine command from the script inputs. For example, a circle command with
        /// Parent "None" and two input paths yields a CreateConstructionCommand with a circle
        /// behavior, the parsed parent and two input cubbies.
        /// </summary>
        protected override CreateConstructionCommand OnGetCommandFromThis()
        {
            // An unknown behavior produces no command rather than an error.
            if (_behavior is UnknownBehavior) return null;

            // A bare IN_AddFeature made with the parameterless constructor has no behavior, so it
            // cannot tell what to create and fails here.
            if (_behavior == null)
            {
                throw new ScriptCommandException(
                    "No type of feature specified.  Generic creation of feature not supported.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // InputValidator turns the Parent path into a cubby and the Input paths into cubbies.
            Cubby parentCubby;
            InputValidator.Parse(() => Parent, out parentCubby);

            List<Cubby> inputCubbies;
            InputValidator.Parse(() => Input, out inputCubbies);
            
            // CustomName, SetMeasurementTarget and UseProjectionPlane are passed through
            // unchanged.
            return new CreateConstructionCommand(CurrentFacade, _behavior, true,
                parentCubby, inputCubbies, SetMeasurementTarget, CustomName, UseProjectionPlane);
        }

        protected override void HarvestResults()
        {
            // Waiting first means NewToy is read only after the command's changes have been waited
            // for.
            WaitForChanges();

            Construction toy = _command?.NewToy;
            // With no new toy, NewFeature keeps whatever value it had before.
            if (toy == null) return;

            // Blocks until the toy has a wrapper in this facade. The as cast gives null if that
            // wrapper is not an IN_Feature.
            toy.WaitForToyToBeWrapped(_command.Facade);
            NewFeature = _command.NewToy.Wrap(_command.Facade) as IN_Feature;
        }

        #endregion
    }

    /// <summary>
    /// Placeholder chosen for behaviors the switch does not recognise; its UnknownBehavior makes
    /// OnGetCommandFromThis return null.
    /// </summary>
    public class IN_UnknownBehaviorFeature : IN_AddFeature
    {
        public IN_UnknownBehaviorFeature()
        {
            _behavior = new UnknownBehavior();
        }
    }
}
