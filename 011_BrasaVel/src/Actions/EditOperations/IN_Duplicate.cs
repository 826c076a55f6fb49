/*
 * Lets a script duplicate objects in the tree. OnGetCommandFromThis resolves ItemsToDuplicate into
 * MetrologyBuildingToy objects and replaces each one with the first cubby that holds it. It then
 * builds a DuplicateToyAndViewModelCommand from those cubbies. After the run, HarvestResults
 * exposes the created cubbies as IN_Data placeholders in NewObjects.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.EditOperations
{
    [Category("Edit Operations")]
    [ExposeToScripting(Description = "Duplicates an object in the tree.")]
    public class IN_Duplicate : ScriptingCommandWithFacade<DuplicateToyAndViewModelCommand>
    {
        public IN_Duplicate()
        {
        }

        public IN_Duplicate(List<string> itemsToDuplicate)
        {
            ItemsToDuplicate = itemsToDuplicate;
        }

        [ListInput("Items to duplicate.", typeof(string), typeof(MetrologyBuildingToy), mappedArgument: "ItemsToDuplicate")]
        public List<string> ItemsToDuplicate { get; set; } = new List<string>();
       
        [ScriptableMethod("Add an object to the Input list.")]
        public void AddItemToDuplicate(string objToDuplicate)
        {
            // Null or empty names are ignored.
            if (string.IsNullOrEmpty(objToDuplicate))
            {
                return;
            }
            ItemsToDuplicate.Add(objToDuplicate);

        }

        [Output("New object placeholders - set after Run().")]
        public List<IN_Data> NewObjects { get; private set; }

        protected override DuplicateToyAndViewModelCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => ItemsToDuplicate, out List<MetrologyBuildingToy> items);
            // If nothing resolves, an exception is thrown before any command is built, for example
            // when the list is empty.
            if (!items.Any())
            {
                throw new ScriptCommandException("No objects found to duplicate.");

            }

            var cubbiesForItems = new List<Cubby>();
             
            // The command works on cubbies rather than toys. Each item adds one entry, its first
            // holder, in the same order as the items.
            items.ForEach(i => cubbiesForItems.Add(i.GetFirstHolderOfMe()));

            return new DuplicateToyAndViewModelCommand(CurrentFacade, cubbiesForItems);
        }

        protected override void HarvestResults()
        {
            // Waits for pending changes before reading the cubbies the command created.
            WaitForChanges();
            // NewObjects stays null when there is no command or NewCubbiesCreated is null.
            NewObjects = _command?.NewCubbiesCreated?.Select(c => new IN_Data(_command.Facade, c.Data.GetPath())).ToList();
        }
    }
}
