/*
 * Scripting command that adds a linear dimension over a list of input toys under an optional
 * parent. OnGetCommandFromThis parses Parent into a cubby and Input into toys and builds an
 * AddLinearDimensionFeatureCommand. After it runs, HarvestResults either applies CustomName to the
 * new toy or lets AddLinearDimensionUserAction rename it. It then waits for the wrapper and
 * exposes the result as DimensionFeature through its path. When a recorded command is turned back
 * into script, CustomName is cleared, so replays use automatic naming.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.DimensionUserActions;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.BusinessLogic;

namespace BrasaVel.Actions.Features
{
    [Category("Reporting")]
    [ExposeToScripting(Description = "Adds a linear dimension.")]
    public class IN_AddLinearDimension : ScriptingCommandWithFacade<AddLinearDimensionFeatureCommand>
    {
        public IN_AddLinearDimension()
        {
        }

        /// <summary>
        /// Stores the script arguments. CustomName is not sent to the engine command but is applied
        /// after it runs.
        /// </summary>
        public IN_AddLinearDimension([CanBeNull] string parent = null, [CanBeNull] List<string> inputs = null,
            string customName = null)
        {
            Parent = parent;
            Input = inputs;
            CustomName = customName;
        }

        #region Inputs

        [CanBeNull]
        [CubbyInput(
            "Path to the parent for the new feature. Use 'None' to create the feature at the root of the tree).",
            MappedArgument = "Parent")]
        public string Parent { get; set; }

        [CanBeNull]
        [BucketInput("A List of inputs for the new feature.", PrescribedChild.Actual, null, 1, MappedArgument = "ToysForInput")]
        public List<string> Input { get; set; }

        [Input("Custom name for linear dimension.  If 'None', automated name will be applied.", 2,
            defaultInput: "None", ExcludeFromValidation = true)]
        public string CustomName { get; set; }

        #endregion

        #region Outputs

        [Output("Resulting linear dimension feature")]
        public IN_LinearDimensionFeature DimensionFeature { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the input list on first use; repeated entries are kept.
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
        /// After the base copies the recorded command, CustomName is cleared so HarvestResults
        /// takes the automatic renaming branch.
        /// </summary>
        protected override void OnSetThisFromCommand(AddLinearDimensionFeatureCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);
            CustomName = null;
        }

        /// <summary>
        /// Input paths are parsed into toys rather than cubbies, unlike IN_AddFeature.
        /// </summary>
        protected override AddLinearDimensionFeatureCommand OnGetCommandFromThis()
        {
            Cubby parentCubby;
            InputValidator.Parse(() => Parent, out parentCubby);

            List<GARSALIA.Data.Framework.Toy> inputCubbies;
            InputValidator.Parse(() => Input, out inputCubbies);

            // No name is passed here; naming is handled in HarvestResults.
            return new AddLinearDimensionFeatureCommand(CurrentFacade, parentCubby, inputCubbies);
        }

        protected override void HarvestResults()
        {
            base.HarvestResults();

            IFacade facade = _command.Facade;

            // A null, empty or whitespace-only name counts as absent and leads to automatic
            // renaming.
            if (!string.IsNullOrWhiteSpace(CustomName))
            {
                _command.NewToy.Name = CustomName;
            }
            else
            {
                // The new toy is passed as a one-item sequence built by YieldList.
                AddLinearDimensionUserAction.RenameDimensionInputs(facade, _command.NewToy.YieldList());
            }

            // A missing toy leaves DimensionFeature null.
            IExposeToy<GARSALIA.Data.Framework.Toy> toy =
                _command.NewToy.WaitForToyToBeWrapped(facade);
            // If the wrapper exposes no toy, DimensionFeature stays null.
            if (toy.GetToy() == null) return;
            // The output is built from the toy's path in the facade rather than from the wrapper
            // object.
            DimensionFeature = new IN_LinearDimensionFeature(facade, toy.GetToy().GetPath());
        }

        #endregion
    }
}
