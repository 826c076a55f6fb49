/*
 * Sets one alignment active or inactive: the path is parsed into an Alignment and passed with the
 * Active flag to SetAlignmentActiveCommand. A static auto-complete helper suggests the path of
 * every alignment under the building's data node.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Alignments
{
    [Category("Alignment")]
    [ExposeToScripting(Description = "Set Alignment Active State.")]
    public class IN_SetActiveAlignment : ScriptingCommandWithFacade<SetAlignmentActiveCommand>
    {
        public IN_SetActiveAlignment()
        {
        }

        public IN_SetActiveAlignment(string alignment, bool setActive = true)
        {
            Alignment = alignment;
            Active = setActive;
        }

        [ToyInput("Alignment to set active/inactive.", typeof(Alignment), "Alignment \"{0}\" does not exist or is not an alignment.  Check path.", 0, true)]
        public string Alignment { get; set; }

        /// <summary>
        /// Maps to the command's IsActive argument, and defaults to true both here and in the
        /// constructor.
        /// </summary>
        [Input("Is active?", 1, false, "", MappedArgument = "IsActive")]
        public bool Active { get; set; } = true;

        protected override SetAlignmentActiveCommand OnGetCommandFromThis()
        {
            Alignment alignment;
            InputValidator.Parse(() => Alignment, out alignment);

            return new SetAlignmentActiveCommand(CurrentFacade, alignment, Active);
        }

        #region AutoCompleteHelpers

        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            // Only the Alignment property gets suggestions; any other property name yields null.
            if (propertyName == "Alignment")
            {
                var values = new AutoCompleteItem(typeof(string));

                // Each Alignment descendant of the building's data node contributes its path as
                // one suggestion.
                values.AddRange(from x in facade.Building.DataNode.GetDescendentToysOfType<Alignment>()
                                select new ValueDetail { Value = x.GetToy().GetPath() });

                return (new AutoCompleteItems
                {
                    values
                });
            }

            return null;
        }

        #endregion
    }
}
