/*
 * Collects the children of one or more named parents and returns them three ways: as wrapped
 * items, as the same items typed as objects for selection, and as path strings. RunTask resolves
 * each parent to a cubby and gathers either its direct child cubbies or every child found by
 * drilling containers, optionally with the parent itself. It ensures each collected cubby has a
 * view model, then wraps them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using BrasaVel.Data.Base;
using BrasaVel.Data;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets children for specified object name.
    /// </summary>
    [ExposeToScripting(Description = "Gets the children of an object.")]
    public class IN_GetChildren : ScriptingCommand
    {

        public IN_GetChildren()
        {

        }

        /// <summary>
        /// Gets children for specified object name.
        /// </summary>
        /// <param name="parents"></param>
        /// <param name="recursive"></param>
        /// <param name="includeParent"></param>
        public IN_GetChildren(List<string> parents, bool recursive = false, bool includeParent = false)
        {
            Parents = parents;
            Recursive = recursive;
            IncludeParent = includeParent;
        }

        [Input(category: 0, description: "The parents containing the children of interest.")]
        public List<string> Parents { get; set; }

        [Input(category: 1, description: "If true, will recursively drill any child containers of the parent.", defaultValue: "False")]
        public bool Recursive { get; set; }

        [Input(category: 2, description: "If true, returns parent along with list of children.", defaultValue: "False")]
        public bool IncludeParent { get; set; }

        [Output(description: "Children as items.")]
        public List<IN_Data> ChildrenItemList { get; private set; }

        [Output(description: "Children as objects to be used for selection.")]
        public List<object> ChildrenSelectionList { get; private set; }

        [Output(description: "Children names as list of strings.")]
        public List<string> ChildrenNamesList { get; private set; } = new List<string>();

        protected override async Task RunTask()
        {
            // Both a null and an empty Parents list fail before any lookup.
            if(Parents == null || !Parents.Any())
            {
                throw new ScriptCommandException("No parents provided.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            var cubbies = new HashSet<Cubby>();
            foreach (var parent in Parents)
            {
                var part = FindCubby(parent);

                // The first parent that cannot be found, or has no Data, aborts the whole run.
                if(part?.Data == null)
                {
                    throw new ScriptCommandException("Could not find item \"" + parent + "\"", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                if (IncludeParent)
                    cubbies.Add(part);

                // Children are merged into one set, so a cubby reached from two parents, or a
                // parent that is also another parent's child, appears only once. Only Cubby
                // instances are kept from the drilled result.
                cubbies.UnionWith(!Recursive ? part.GetToy()!.GetChildCubbies() : part.GetChildrenAndDrillContainers().OfType<Cubby>());
            }

            // Each cubby must be wrapped before GetViewModel is called on its Data below.
            foreach (var cubby in cubbies)
                CurrentFacade!.ViewModelManager.WaitForCubbyToBeWrapped(cubby);

            // The order follows the HashSet's enumeration, not the order of Parents.
            ChildrenItemList = cubbies.Select(i => i.Data.GetViewModel(CurrentFacade).Wrap()).ToList();
            
            ChildrenSelectionList = ChildrenItemList?.Select(c => (object)c)?.ToList();
            if (ChildrenItemList.HasElements())
            {
                foreach(var child in ChildrenItemList)
                {
                    // Only children with a non-null path are named, so ChildrenNamesList can be
                    // shorter than ChildrenItemList and its indexes may not line up. Names are
                    // appended to the list the property starts with.
                    if ((child.Object as IExposeToy).GetToy()?.GetPath(false) != null)
                    {
                        ChildrenNamesList.Add((child.Object as IExposeToy).GetToy()?.GetPath(false));
                    }
                }
            }
        }
    }
}
