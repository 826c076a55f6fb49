/*
 * Script command that recomputes either all objects or a named set of them. With no names,
 * OnGetCommandFromThis returns a RecomputeCommand built with a null target. With names, it
 * resolves each name to a cubby and collects the wrapped view models. It then runs a
 * RecomputeUserAction on them directly, waits for the resulting changes and returns null instead
 * of a command.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Core.Annotations;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Framework;
using BrasaVel.Data;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Force recompute of all or selected objects.
    /// </summary>
    [ExposeToScripting(description: "Force recompute of all or selected objects.")]
    public class IN_ForceRecompute : ScriptingCommandWithFacade<RecomputeCommand>
    {
        public IN_ForceRecompute()
        {

        }

        public IN_ForceRecompute(List<string> objectsToRecompute = null)
        {
            ObjectsToRecompute = objectsToRecompute;
        }

        [ListInput("Objects to recompute.  \'None\' will recompute all objects.", typeof(string), typeof(IComputable), null, 0, false, "", "ComputableToys", -1, false, "")]
        [CanBeNull]
        public List<string> ObjectsToRecompute { get; set; }

        protected override RecomputeCommand OnGetCommandFromThis()
        {
            // A null list and an empty list are treated alike.
            if (ObjectsToRecompute is null || !ObjectsToRecompute.Any())
            {
                return new RecomputeCommand(CurrentFacade, null);
            }
            else
            {
                List<ICubbyViewModel> vmsToRecompute = new List<ICubbyViewModel>();
                foreach(var objToRec in ObjectsToRecompute)
                {
                    var cubby = FindCubby(objToRec);
                    
                    // A name fails if it is not found, has no toy, or is the root. The first bad
                    // name throws before anything is recomputed.
                    if(cubby?.GetToy() == null || cubby is RootCubby)
                    {
                        throw new ScriptCommandException("Item \"" + objToRec + "\" not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                    }

                    // This waits until the cubby has a view model, since the user action works on
                    // view models rather than cubbies.
                    vmsToRecompute.Add(CurrentFacade.ViewModelManager.WaitForCubbyToBeWrapped(cubby));
                }
                if (vmsToRecompute.Any())
                {
                    IUserAction action = new RecomputeUserAction(CurrentFacade);
                    action.OverrideSelection = vmsToRecompute;
                    //Recompute single objects
                    Task.Run(async () => await action.ExecuteAsync(null)).Wait();
                    WaitForChanges();
                }
            }
            // For named objects the work is already finished above, so no command is returned.
            return null;
        }
    }
}
