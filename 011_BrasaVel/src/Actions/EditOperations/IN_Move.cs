/*
 * Wraps MoveCommand for scripts. Building a command resolves the Input paths to cubbies and
 * NewParent to a MetrologyBuildingToy. It also adds a warning for any item under the measurement
 * order. Reading a recorded command back has two paths. Moves that touch the measurement order are
 * turned into an IN_ChangeMeasurementOrder stored in MappedSetCommand. All other moves fill this
 * object's properties through the base class.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Actions.Instruments;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Localization;

namespace BrasaVel.Actions.EditOperations
{
    [Category("Edit Operations")]
    [ExposeToScripting(Description = "Moves an object from one location in the tree to another.")]
    public class IN_Move : ScriptingCommandWithFacade<MoveCommand>
    {
        public IN_Move()
        {
        }

        /// <summary>
        /// The default here is -1, while the parameterless constructor leaves InsertBeforeIndex at
        /// 0.
        /// </summary>
        public IN_Move(List<string> inputs,string newParent, bool clearDestination = false, int insertBeforeIndex = -1)
        {
            Input = inputs ?? new List<string>();
            NewParent = newParent;
            ClearDestination = clearDestination;
            InsertBeforeIndex = insertBeforeIndex;
        }

        [ListInput("Items to move.", typeof(string), typeof(Toy), mappedArgument: "CubbiesToMoveOrCopy")]
        public List<string> Input { get; set; }

        [ToyInput("Specifies the new parent for the moved items in the tree. Use 'None' to copy items to the root.", typeof(Toy), "Cannot find Parent \"{0}\" for move.", 1, false, MappedArgument = "NewParentToy")]
        [CanBeNull]
        public string NewParent
        {
            get;
            set;
        }

        [Input("Should move destination be emptied before move operation.", 2, false, "False")]
        public bool ClearDestination { get; set; }

        [Input("Moved items inserted before index position. Default moves items to beginning position of NewParent.  -1 moves items to end position of NewParent.", 3, false, "0", MappedArgument = "DestinationIndex")]
        public int InsertBeforeIndex { get; set; }

        [ScriptableMethod("Add a data location object to the Input list.")]
        public void AddInput(string obj)
        {
            // The parameterless constructor leaves Input null. Unlike the copy and duplicate
            // actions, null or empty strings are added as they are.
            if (Input == null)
            {
                Input = new List<string>();
            }
            Input.Add(obj);
        }

        protected override MoveCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Input, out List<Cubby> cubbies);
            // Items under the measurement-order prefix still move. They only get a warning that
            // points the script to IN_ChangeMeasurementOrder.
            foreach (var item in Input)
            {
                if (item.StartsWith(Strings.Measurement_Order ?? "")) 
                {
                    AddWarning($"Item \"{item}\" should be moved using the IN_ChangeMeasurementOrder command.  IN_Move will be deprecated for Actions items.");
                }
            }
            
            InputValidator.Parse(() => NewParent, out MetrologyBuildingToy mitm);
            return new MoveCommand(CurrentFacade, cubbies, mitm, ClearDestination, InsertBeforeIndex);
        }

        protected override void OnSetThisFromCommand(MoveCommand cmd)
        {
            var toMoveOrCopy = cmd.ToMoveOrCopy;
            if (toMoveOrCopy == null)
            {
                return;
            }
            // A recorded move is treated as a measurement-order change if any moved toy's path
            // contains the measurement-order name.
            if (toMoveOrCopy.Any(t => t.GetToy().GetPath().Contains(Strings.Measurement_Order)))
            {
                // Only PlayMeasurementTarget and Node toys can be mapped. If none are found, the
                // method returns without setting any properties.
                var items = toMoveOrCopy.Where(t => t.GetToy() is PlayMeasurementTarget || t.GetToy() is Node);
                if (!items.Any())
                {
                    return;
                }
                // When more than one such item is found, CommandResult is set to false, but
                // mapping still goes on with the first item.
                if (items.Count() != 1)
                {
                 CommandResult = false;
                }

                // A move into the active play list passes only the item path and destination
                // index.
                if (cmd.NewParentToy == cmd.Facade.PlayToysManager.ActivePlayList)
                {
                    MappedSetCommand = new IN_ChangeMeasurementOrder(items.First().GetPath(), cmd.DestinationIndex);
                }
                else
                {
                    // For any other parent, the measurement-order prefix and slash are removed
                    // from its path. For example, a parent at <Measurement_Order>/GroupA becomes
                    // GroupA, which is passed as the third argument.
                    var val = cmd.NewParentToy.GetPath().Replace($"{Strings.Measurement_Order}/", string.Empty);
                    MappedSetCommand =new IN_ChangeMeasurementOrder(items.First().GetPath(), cmd.DestinationIndex, val) ;
                }
            }
            else
            {
                // Ordinary moves fill the properties through the base mapping.
                base.OnSetThisFromCommand(cmd);
            }
        }
    }
}
