/*
 * Wraps DeleteCommand for scripts, with ToDelete holding tree paths. OnGetCommandFromThis resolves
 * those paths into cubbies to build the command. OnSetThisFromCommand does the reverse and turns a
 * recorded command back into paths. The static Helper suggests deletable paths when ToDelete is
 * being completed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.EditOperations
{
    [Category("Edit Operations")]
    [ExposeToScripting(Description = "Delete items.")]
    public class IN_Delete : ScriptingCommandWithFacade<DeleteCommand>
    {
        public IN_Delete()
        {
        }

        public IN_Delete(List<string>itemsToDelete)
        {
            ToDelete = itemsToDelete;
        }

        [ListInput("Items in the tree to delete.", typeof(string), typeof(string), ExcludeFromValidation = true)]
        public List<string> ToDelete { get; set; }

        protected override void OnSetThisFromCommand(DeleteCommand cmd)
        {
            // Stored paths are used when the command has any. Otherwise the paths are rebuilt from
            // the command's cubby objects with GetPath.
            ToDelete = cmd.CubbyPathsToDelete.Any() ? cmd.CubbyPathsToDelete.ToList() : cmd.CubbiesToDelete.Select(c => c.GetPath()).ToList();
        }

        protected override DeleteCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => ToDelete, out List<Cubby> cubbies);
            return new DeleteCommand(CurrentFacade, cubbies);
        }
        
        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            if (propertyName == nameof(ToDelete))
            {
                // Only view models that are in the tree and whose cubby reports CanDelete are
                // suggested. A null facade or view-model list gives null here, which leads to no
                // suggestions.
                var cubbies = facade?.ViewModelManager.AllCubbyViewModels()?.Where(cvm => cvm!= null && cvm.IsIncludedInTree && cvm.Cubby.CanBeDeleted() == DeleteQueryResultType.CanDelete).Select(cvm => cvm.Cubby).ToList();
                if (cubbies == null || !cubbies.Any())
                {
                    return null;
                }
                if (cubbies.Any())
                {
                    var item = new AutoCompleteItem(typeof(string));
                    item.AddRange(cubbies.Select(c => new ValueDetail() { Value = c.GetPath() }));
                    return new AutoCompleteItems
                           {item
                           };
                }
            }
            // Properties other than ToDelete get no suggestions.
            return null;
        }
    }
}
