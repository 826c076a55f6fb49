/*
 * Exposes cloud creation to scripting. The optional parent path is parsed into a cubby and passed
 * with the measurement-target flag to a CreateCloudCommand. The first cubby that command created
 * is then wrapped as the NewCloud output.
 */
using System.ComponentModel;
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Framework;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Create a cloud.")]
    public class IN_CreateCloud : ScriptingCommandWithFacade<CreateCloudCommand>
    {
        /// <summary>
        /// Defaults to true both here and in the parameterized constructor, so a script that omits
        /// it marks the new cloud as the measurement target.
        /// </summary>
        [Input("Set as measurement target.", 1, false, "True", MappedArgument = "SetMeasurementTarget")]
        public bool SetAsMeasurementTarget { get; set; } = true;

        public IN_CreateCloud()
        {

        }

        public IN_CreateCloud(string parent = null, bool setAsMeasurementTarget = true)
        {
            Parent = parent;
            SetAsMeasurementTarget = setAsMeasurementTarget;
        }

        [CubbyInput("Parent of Cloud.", null, 0, false, "None", MappedArgument = "ParentCubby")]
        [CanBeNull]
        public string Parent { get; set; }

        protected override CreateCloudCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Parent, out Cubby parentCubby);

            return new CreateCloudCommand(CurrentFacade, parentCubby, SetAsMeasurementTarget);
        }
        
        protected override void HarvestResults()
        {
            // When the command created no cubby, the null-conditional leaves NewCloud null instead
            // of throwing.
            var newCloud = _command.FirstNewCubbyCreated;
            NewCloud = newCloud?.GetToy().Wrap(CurrentFacade);
        }

        [Output("Resultant cloud feature in the tree.")]
        public IN_Data NewCloud { get; set; }
    }
}
