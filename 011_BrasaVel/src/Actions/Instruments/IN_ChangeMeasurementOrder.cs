/*
 * Moves an item in the Measurement Order part of the Actions list to a new position, optionally
 * under a different parent. It resolves names to cubbies and runs a single MoveCommand. The item
 * name is a slash-separated path whose list-prefix segments are dropped; the rest is walked
 * segment by segment from the list root, checking each step with FindCubby. When the walk meets a
 * measurement target, that target is what moves rather than anything below it. The command-mapping
 * members do nothing: GetCommandFromThis yields null and SetThisFromCommand is empty.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;

namespace BrasaVel.Actions.Instruments
{
    [ExposeToScripting(Description = "Changes the measurement order of a measurement target in the Actions list.")]
    [Category("Instruments")]
    public class IN_ChangeMeasurementOrder : ScriptingCommand, IScriptingCommand
    {
        public IN_ChangeMeasurementOrder()
        {
        }

        /// <summary>
        /// newOrderIndex 0 puts the item first, and a null actionParent keeps the item under its
        /// current parent.
        /// </summary>
        public IN_ChangeMeasurementOrder(string actionItemName, int newOrderIndex = 0, string actionParent = null)
        {
            ActionItemName = actionItemName;
            NewOrderInsertBeforeIndex = newOrderIndex;
            Parent = actionParent;
        }

        public bool CommandResult { get; set; } = true;

        public override string Description { get; protected set; } = "Change Measurement Order";

        [Input("Play action item unique name", 0, true)]
        public string ActionItemName { get; set; }

        [Input("Action items inserted before index position. Default moves items to beginning position of Parent.  -1 moves items to end position of NewParent.", 1, false, "0")]
        public int NewOrderInsertBeforeIndex { get; set; }

        [Input("Action item parent.  'None' maintains hierarchy parent.", 2, false, "None")]
        public string Parent { get; set; }

        protected override async Task RunTask()
        {
            // Only a null name is rejected here; an empty name still goes on to the path walk.
            if (ActionItemName == null) throw new ScriptCommandException($@"No objects for measurement re-order.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);


            Cubby parentCubby = null;
            if (!string.IsNullOrEmpty(Parent))
            {
                // Parent may be given with or without the list prefix, because the prefix is
                // stripped here and added back in the lookup below.
                Parent = Parent.Replace($@"{Strings.Measurement_Order}/", string.Empty);

                parentCubby = FindCubby(Strings.Measurement_Order + "/" + Parent);
                if (parentCubby == null) throw new ScriptCommandException($@"Cannot find Parent ""{Parent}"" in Actions list.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            Cubby playCubby = null;
            // Example: "A/B/C" becomes [A, B, C], with any segment equal to the list prefix
            // removed. A is looked up directly under the list, then B and C below it.
            string[] fullChain = ActionItemName.Split('/').Where(p => p != Strings.Measurement_Order).ToArray();
            Cubby potentialCubby = FindCubby(Strings.Measurement_Order + "/" + fullChain[0]);
            if (potentialCubby != null)
            {
                playCubby = potentialCubby;
                // playCubby starts as the top-level segment and is replaced only by measurement
                // targets met on the way. Example: for "A/T/X" with T a target, i=1 sets playCubby
                // to T; at i=2, T is the parent of the last entry, so T is moved and the loop
                // stops. For a path without targets, A itself is moved.
                for (int i = 1; i < fullChain.Length; i++)
                {
                    string item = fullChain[i];
                    // Every later segment must exist under the previous one; a missing segment
                    // fails with its full path.
                    Cubby child = FindCubby($"{potentialCubby.GetPath(false)}/{item}");
                    if (child == null)
                        throw new ScriptCommandException($@"Cannot find item ""{potentialCubby.GetPath(false)}/{item}"" in Actions list.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                    //If second to last entry and last entry is a measurement target, then set playCubby to measurement target.
                    //Movement is determined by the measurement target's parent.
                    if (potentialCubby.GetToy() is PlayMeasurementTarget && i == fullChain.Length - 1)
                    {
                        playCubby = potentialCubby;
                        break;
                    }

                    //If child is a measurement target, then set playCubby to new measurement target
                    //Movement is determined by new measurement target's parent.
                    if (child.GetToy() is PlayMeasurementTarget)
                    {
                        playCubby = child;
                    }
                    
                    potentialCubby = child;
                }
            }

            // Null here means the first segment was not found directly under the list.
            if (playCubby == null) throw new ScriptCommandException($@"Cannot find item ""{ActionItemName}"" in Actions list. Must use unique Name for play list item.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // Without a Parent the item stays under its current parent; an index of -1 means
            // the end position.
            if (parentCubby == null)
            {
                // The parent is the item's path up to its last slash. With no slash, or only a
                // leading one, parentCubby stays null and the active play list's cubby is used
                // instead.
                string playPath = playCubby.GetPath(false);
                int lastSeparator = playPath.LastIndexOf('/');
                if (lastSeparator > 0) parentCubby = FindCubby(playPath.Substring(0, lastSeparator));
            }
            // MoveCommand receives the single item as a list, the target parent and the
            // insert-before index, which is passed unchanged, including -1.
            RunSync(new MoveCommand(CurrentFacade, playCubby.YieldList(), parentCubby ?? CurrentFacade.ActivePlayList.Cubby, false, NewOrderInsertBeforeIndex));
        }
        
        public ICommandBase GetCommandFromThis()
        {
            return null;
        }

        public void SetThisFromCommand(ICommandBase cmd, Dictionary<string, object> cmdValues = null)
        {
        }

        public IScriptingCommand MappedSetCommand { get; set; }
        
        public bool IgnoreCommand { get; set; }
    }
}
