/*
 * Lets a script copy tree items under a new parent. The script fills ItemsToCopy, NewParent,
 * ClearDestination and CopyIndex. OnGetCommandFromThis resolves these strings into Toy objects and
 * builds a CopyCommand from them. After the run, HarvestResults reads the command's new cubbies
 * and stores them in NewLocations as IN_Data placeholders.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.EditOperations
{
    [Category("Edit Operations")]
    [ExposeToScripting(Description = "Copies an object from one location in the tree to another.")]
    public class IN_Copy : ScriptingCommandWithFacade<CopyCommand>
    {
        [Input("Start index for copied items.  By default, places copies items at the end of NewParent's list of children.", 3, false, "0", "DestinationIndex")]
        public int CopyIndex { get; set; } = -1;
        public IN_Copy()
        {                       
        }

        /// <summary>
        /// A null list becomes an empty one, so AddItemToCopy and parsing always see a list. A null
        /// newParent is resolved to the current building's data node when the command is built.
        /// </summary>
        public IN_Copy(List<string> inputs, string newParent = null, bool clearDestination = false,int copyIndex = -1)
        {
            ItemsToCopy = inputs ?? new List<string>();
            NewParent = newParent;
            ClearDestination = clearDestination;
            CopyIndex = copyIndex;
        }

        [ListInput("Items to copy.", typeof(string), typeof(Toy), mappedArgument: "CubbiesToMoveOrCopy")]
        public List<string> ItemsToCopy { get; set; }
        
        [ToyInput("Specifies the new parent for the copied items in the tree. Use 'None' to copy items to the root.", typeof(Toy), "Cannot find Parent \"{0}\" for copy.", 1, true, "", "NewParentToy")]
        [CanBeNull]
        public string NewParent
        {
            get;
            set;
        }

        [Input("Indicates whether the destination container should be emptied before the copy operation.", 2, false, "False")]
        public bool ClearDestination { get; set; }
        
        [ScriptableMethod("Add an object to the Input list.")]
        public void AddItemToCopy(string objToCopy)
        {
            // Null or empty names are dropped without any warning.
            if (string.IsNullOrEmpty(objToCopy))
            {
                return;
            }

            // The parameterless constructor leaves the list null, so it is created on the first
            // add.
            if (ItemsToCopy == null)
            {
                ItemsToCopy = new List<string>();
            }
            ItemsToCopy.Add(objToCopy);
        }

        [Output("New location placeholders - set after Run().")]        
        public List<IN_Data> NewLocations { get; private set; }

        protected override void HarvestResults()
        {
            // WaitForChanges comes first, so NewCubbies is read only after pending changes have
            // finished.
            WaitForChanges();
            // If no command exists or NewCubbies is null, NewLocations stays null rather than
            // empty. Each placeholder pairs the command's facade with the path of the new cubby's
            // data.
            NewLocations = _command?.NewCubbies?.Select(c => new IN_Data((_command).Facade, c.Data.GetPath())).ToList();
        }

        protected override CopyCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => ItemsToCopy, out List<Toy> items);            
            InputValidator.Parse(() => NewParent, out Toy newparent);
            // If NewParent does not parse to a toy, the copies go under the current building's
            // data node.
            newparent = newparent ?? CurrentBuilding.DataNode;
            return new CopyCommand(CurrentFacade, items, newparent, ClearDestination, CopyIndex);
        }
    }
}
