/*
 * Exposes pattern creation to scripting. The input feature paths are parsed into toys and the
 * parent path into a cubby, and both go to a CreatePatternCommand along with the custom name. Once
 * that command holds a new toy, its path is wrapped as the NewPattern output.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Create a pattern feature.")]
    public class IN_AddPatternFeature : ScriptingCommandWithFacade<CreatePatternCommand>
    {
        public IN_AddPatternFeature()
        {
        }

        /// <summary>
        /// Every argument is optional, and a null argument leaves its input unset, exactly as the
        /// parameterless constructor does.
        /// </summary>
        public IN_AddPatternFeature(List<string> inputFeatures = null, string parent = null, string customName = null)
        {
            PatternFeatures = inputFeatures;
            Parent = parent;
            CustomName = customName;
        }

        [BucketInput("Input features for patterns.", PrescribedChild.InputFeatures, null, 0, false, "None")]
        [CanBeNull]
        public List<string> PatternFeatures { get; set; }

        [CubbyInput("Parent of pattern.", "Parent \"{0}\" not found.", 1, false, "None", "ParentCubby")]
        [CanBeNull]
        public string Parent { get; set; }

        [Input("The name for the new pattern.", 2, false, "")]
        public string CustomName { get; set; }

        [Output("Newly created pattern.")]
        public IN_Data NewPattern { get; private set; }

        protected override CreatePatternCommand OnGetCommandFromThis()
        {
            // Parsing happens only when the command is requested, so the paths are resolved
            // against the current facade at that moment rather than at construction.
            InputValidator.Parse(() => PatternFeatures, out List<Toy> patternFeatures);
            InputValidator.Parse(() => Parent, out Cubby parent);

            var cmd = new CreatePatternCommand(CurrentFacade, patternFeatures, parent)
            {
                CustomName = CustomName
            };

            return cmd;
        }

        protected override void HarvestResults()
        {
            // No command means nothing to harvest, and NewPattern stays null.
            if (_command == null) return;

            // The new toy is wrapped by the view-model manager before its path becomes an IN_Data,
            // so the output is built only after wrapping has finished.
            _command.Facade.ViewModelManager.WaitForToyToBeWrapped(_command.NewToy);

            NewPattern = new IN_Data(_command.Facade, _command.NewToy.GetPath(false));
        }
    }
}
