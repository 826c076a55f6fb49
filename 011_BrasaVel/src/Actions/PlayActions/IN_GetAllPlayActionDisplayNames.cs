/*
 * Returns the display name of every play action in the active play list, in the order GetPlayToys
 * gives them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using UI.BusinessLogic.Scripting;
using UI.Localization;

#nullable enable

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Get the Display Name of all play actions.")]
    public class IN_GetAllPlayActionDisplayNames : ScriptingCommand
    {
        public IN_GetAllPlayActionDisplayNames() : base ()
        {
             
        }

        [Output("List of all play action display names.")]
        public List<string>? PlayListDisplayNames { get; private set; }
        /// <summary>
        /// Nothing is awaited, so this completes synchronously. Duplicate display names are kept,
        /// which is why IN_SetActiveAction needs an index to tell them apart.
        /// </summary>
        protected override async Task RunTask()
        {
            var playToys = CurrentFacade.PlayToysManager.ActivePlayList.GetPlayToys();
            PlayListDisplayNames = playToys.Select(pt => pt.DisplayName).ToList();
        }

        public override string Description => CommandStrings.All_PlayAction_Display_Names;
    }
}
