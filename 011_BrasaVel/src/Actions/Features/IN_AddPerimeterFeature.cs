/*
 * Exposes perimeter feature creation to scripting in two stages. The command is built with only
 * the parent and name, and HarvestResults then attaches each input by replaying a left-click
 * selection on the new feature. Inputs form a mixed list: an IN_NVector holds point coordinates,
 * and a string holds a tree path. OnSetThisFromCommand works in reverse, reading an existing
 * feature's input bucket back into that same mixed list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Prompting.Steps;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Scripting;
using GARSALIA.Graphics;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Creates a perimeter feature.")]
    public class IN_AddPerimeterFeature : ScriptingCommandWithFacade<CreatePerimeterFeatureCommand>
    {
        public IN_AddPerimeterFeature()
        {
        }

        public IN_AddPerimeterFeature(string name = null, List<object> inputFeatures = null, string parent = null)
        {
            CustomName = name;
            InputFeatures = inputFeatures;
            Parent = parent;
        }

        [Input("The name for the new perimeter feature.", 0, false, "")]
        [CanBeNull]
        public string CustomName { get; set; }

        /// <summary>
        /// Each element must be an IN_NVector or a string path, because HarvestResults casts every
        /// element that is not a vector to string.
        /// </summary>
        [ListInput("Point-reducible or length features or points for the perimeter feature.", typeof(string), typeof(Toy), null, 1, false, "None", ExcludeFromValidation = true)]
        [CanBeNull]
        public List<object> InputFeatures { get; set; }

        [CubbyInput("Parent for the feature.", "Parent \"{0}\" not found.", 2, false, "None", "ParentCubby")]
        [CanBeNull]
        public string Parent { get; set; }

        [Output("Newly-created perimeter feature.")]
        public IN_Data NewPerimeterFeature { get; private set; }

        /// <summary>
        /// Rebuilds the script inputs from a finished command. A command without a new toy changes
        /// nothing and also skips the base call.
        /// </summary>
        protected override void OnSetThisFromCommand(CreatePerimeterFeatureCommand cmd)
        {
            var perimeterFeature = cmd.NewToy;
            if (perimeterFeature == null)
                return;

            var inputs = perimeterFeature.GetInputsBucket().GetChildToysAndDrillContainersOrdered();

            // Set any inputs that can now be set from the command
            if (inputs.Any()) // repopulate input if it exists
            {
                // these will all be drill cores
                InputFeatures ??= new();

                // Entries are appended in the bucket's order after anything already in the list,
                // which keeps the feature's input order.
                foreach (var drillCoreCubby in inputs)
                {
                    var inputCore = drillCoreCubby.GetToy();
                    // A point toy with no MyComputable is recorded by its coordinates, and every
                    // other input toy by its tree path, matching the two forms HarvestResults
                    // accepts.
                    if (inputCore is PointToy point && point.MyComputable == null)
                    {
                        InputFeatures.Add(new IN_NVector(point.Point));
                    }
                    else
                    {
                        InputFeatures.Add(inputCore.GetPath(false));
                    }
                }
            }

            base.OnSetThisFromCommand(cmd);
        }

        protected override CreatePerimeterFeatureCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Parent, out Cubby parentCubby);

            // Inputs are passed as null here. Each one is added after creation in HarvestResults
            // through the perimeter selection step.
            var cmd = new CreatePerimeterFeatureCommand(CurrentFacade,
                null,
                parentCubby,
                CustomName);
            return cmd;
        }

        protected override void HarvestResults()
        {
            if (_command == null) return;

            _command.Facade.ViewModelManager.WaitForToyToBeWrapped(_command.NewToy);

            // Add selections to the new perimeter feature
            var perimeterFeature = _command.NewToy;
            if (InputFeatures != null && InputFeatures.Any())
            {
                // The list is walked by index so selections reach the feature in list order. For
                // example, [vector, "Edge1"] adds the point first and then the feature at that
                // path.
                for (var index = 0; index < InputFeatures.Count; index++)
                {
                    var f = InputFeatures[index];
                    if (f is IN_NVector v)
                    {
                        // The vector is converted to building coordinates before it is applied as
                        // a left-click selection.
                        var meshPoint = ConvertToBuildingCoordinate(v.GetVector());
                        SelectItemsForPerimeterStep.AddSelectionToPerimeterInput(CurrentFacade, perimeterFeature,
                            meshPoint, GraphicalSelectionMethod.LeftClick);
                    }
                    else
                    {
                        // Any element that is not a vector is cast to string, so an element of
                        // another type throws InvalidCastException here.
                        var placeholder = (string)f;

                        // The path is resolved to a cubby and then to the view model of its toy,
                        // which is the form the selection step takes for features.
                        var item = ScriptableObject.FindCubbyForFacade(CurrentFacade, placeholder);
                        var feature = CurrentFacade.ViewModelManager.ViewModelForToy(item.GetToy());

                        SelectItemsForPerimeterStep.AddSelectionToPerimeterInput(CurrentFacade, perimeterFeature, feature,
                                GraphicalSelectionMethod.LeftClick);
                    }
                }
            }
            
            // The output is set only after all selections, so it refers to the feature with its
            // inputs attached.
            NewPerimeterFeature = new IN_Data(_command.Facade, _command.NewToy.GetPath(false));
        }
    }
}
