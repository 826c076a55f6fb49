/*
 * Exposes colored-cloud creation and removal to scripting. Alignment paths are parsed as Alignment
 * objects and passed with the CreateCloud flag to a single CreateColoredCloudCommand, so one call
 * covers every listed alignment. A static auto-complete helper suggests the alignments a script
 * can name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using BrasaVel.Actions.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Interfaces.Data;
using BrasaVel.Data.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting(Description = "Create/remove a colored cloud in the given alignment(s).")]
    public class IN_CreateColoredCloud : ScriptingCommandWithFacade<CreateColoredCloudCommand>
    {
        public IN_CreateColoredCloud()
        {

        }

        public IN_CreateColoredCloud(List<string> alignments, bool createCloud = true)
        {
            Alignments = alignments;
            CreateCloud = createCloud;
        }

        /// <summary>
        /// This is the only required input, and its type argument limits entries to alignments.
        /// </summary>
        [ListInput("Cloud to CAD/Mesh alignments used to create the colored clouds. ", typeof(string), typeof(Alignment), null, 0, true, "")]
        public List<string> Alignments { get; set; }

        /// <summary>
        /// The flag is passed straight into the command, with true to create and false to remove.
        /// </summary>
        [Input("True to create the colored cloud; false to remove it.", 1, false, "True")]
        public bool CreateCloud { get; set; } = true;

        protected override CreateColoredCloudCommand OnGetCommandFromThis()
        {
            InputValidator.Parse<Alignment>(() => Alignments, out var alignments);

            var cmd = new CreateColoredCloudCommand(CurrentFacade, alignments, CreateCloud);

            return cmd;
        }

        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            if (propertyName == nameof(Alignments))
            {
                // Keeps only alignment view models whose toy behavior is
                // AlignmentCloudToCADOrMesh, so other alignment kinds are never suggested.
                var alignmentViewModels = facade.ViewModelManager.AllToyViewModelsOfType<AlignmentToyViewModel>()
                    .Select(toyVm => new { toyVm, beh = toyVm.Toy.Behavior as AlignmentCloudToCADOrMesh }).Where(a => a.beh != null).Select(a => a.toyVm);
                
                var autosuggestItem = new AutoCompleteItem(typeof(string));
                // Suggestions are sorted by building name. Each value is the toy path a script
                // would pass, and each description is the SplitTitleCase parts of the name joined
                // with single spaces.
                autosuggestItem.AddRange(
                    alignmentViewModels.OrderBy(a => a.Name.BuildingValue).Select(a =>
                        new ValueDetail()
                        {
                            Value = a.GetToy().GetPath(false),
                            Description = string.Join(" ", a.Name.BuildingValue.SplitTitleCase()),
                        }));

                var result = new AutoCompleteItems
                {
                    autosuggestItem,
                };
                return result;
            }
            // Properties other than Alignments get no suggestions.
            return null;
        }
    }
}
