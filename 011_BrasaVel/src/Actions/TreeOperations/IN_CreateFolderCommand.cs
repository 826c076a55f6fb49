/*
 * Creates a folder, through CreateGroupCommand, in the data tree or in the actions list. The
 * Parent path is resolved into a cubby one segment at a time, and the currently selected cubbies
 * are passed when they are to be moved in. After the command runs, the first new cubby is wrapped
 * as NewGroup. When a command is recorded, MoveSelectedToFolder is set from whether that command
 * had inputs.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace BrasaVel.Actions.TreeOperations
{
    [ExposeToScripting(Description = "Group selected items in the tree.")]
    [Category("Tree Operations")]
    public class IN_CreateFolderCommand : ScriptingCommandWithFacade<CreateGroupCommand>
    {
        [Input("Move currently-selected items into the folder.", 2, defaultBlankValue: "True", ExcludeFromValidation = true)]
        public bool MoveSelectedToFolder { get; set; } = true;

        [Input("Start index for the new folder.  Default creates folder at root level.", 3, defaultBlankValue: "0")]
        public int Index { get; set; } = -1;

        public IN_CreateFolderCommand() { }
        public IN_CreateFolderCommand(string folderName, string parent = null, bool moveSelectedToFolder = true, int index = -1)
        {
            FolderName = folderName;
            Parent = parent;
            MoveSelectedToFolder = moveSelectedToFolder;
            Index = index;
        }

        [Input("Name for the new folder. 'None' will create folder named 'New Folder'.", 0, defaultBlankValue: "None", MappedArgument = nameof(CreateGroupCommand.GroupName))]
        [CanBeNull]
        public string FolderName { get; set; }

        [CubbyInput("The parent for the new folder. 'None' will place the folder at the root.", null, 1, defaultBlankValue: "None", MappedArgument = nameof(CreateGroupCommand.ParentCubby))]
        [CanBeNull]
        public string Parent { get; set; }

        protected override CreateGroupCommand OnGetCommandFromThis()
        {
            Cubby parentCubby = null;
            if (Parent != null)
            {
                // A Parent that starts with Strings.Measurement_Order starts from the active play
                // list and skips its first segment. Any other path starts from the data node at
                // segment 0. For example, "A/B" in the tree looks up "A", then that cubby's path +
                // "/B".
                string[] paths = Parent.Split('/');
                parentCubby = Parent.StartsWith(Strings.Measurement_Order) ? CurrentFacade.ActivePlayList.Cubby : CurrentFacade.DataNode.Cubby; 
                int currDepth = Parent.StartsWith(Strings.Measurement_Order) ? 1 : 0;
                if (parentCubby != null)
                {
                    for (int i = currDepth; i < paths.Length; i++)
                    {
                        Cubby returnValue = null;
                        string strIdx = paths[i];
                        string fullPathString = string.Empty;
                        // The first segment under the tree root is looked up on its own, without a
                        // parent path in front of it.
                        if ((parentCubby == CurrentFacade.DataNode.Cubby) && i == 0) // check if its tree root
                        {
                            fullPathString = strIdx;
                        }
                        else
                        {
                            fullPathString = $"{parentCubby.GetPath()}{'/'}{strIdx}";
                        }
                        // Any segment that cannot be found stops the action. The message names the
                        // path built so far and says whether the Actions list or the Tree was
                        // searched.
                        returnValue = FindCubby(fullPathString);
                        if (returnValue != null)
                        {
                            parentCubby = returnValue;
                        }
                        else
                        {
                            throw new ScriptCommandException($"Cannot find item \"{fullPathString}\" in {(Parent.StartsWith(UI.Localization.Strings.Measurement_Order) ? "Actions list" : "Tree")}"
                            , ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                        }
                    }
                }
            }
            // Segment failures have already thrown, so this is reached only when the starting root
            // cubby is null. The folder is then created with a null parent.
            if (!string.IsNullOrWhiteSpace(Parent) && parentCubby == null)
            {
                AddWarning($"Parent \"{Parent}\" not found.  Folder will be created at the root of the Tree.");
            }

#pragma warning disable CS0618 // Type or member is obsolete
            // The selection is captured when the command is built. When nothing is to be moved,
            // null is passed instead of a list.
            List<Cubby> selectedItems = MoveSelectedToFolder ? this.CurrentFacade.SelectionManager.SelectedCubbies : null;

            return new CreateGroupCommand(this.CurrentFacade, parentCubby, selectedItems, Index, FolderName, SelectionSource.ScriptCommand);
#pragma warning restore CS0618 // Type or member is obsolete
        }

        protected override void OnSetThisFromCommand(CreateGroupCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);

            // Null or empty inputs give false.
            this.MoveSelectedToFolder = (cmd.Inputs?.Any()).GetValueOrDefault();
        }

        protected override void HarvestResults()
        {
            // If the command created no cubby, NewGroup stays null.
            Toy createdToy = this._command.FirstNewCubbyCreated?.GetToy();
            if (createdToy != null)
            {
                NewGroup = new IN_Data(createdToy.GetViewModel(this._command.Facade));
            }
        }

        [Output("New Folder")]
        public IN_Data NewGroup { get; private set; }

    }
}
