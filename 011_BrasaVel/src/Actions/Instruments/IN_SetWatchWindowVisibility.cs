/*
 * Script command that shows or closes a watch window named by the script, depending on Visible.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Scripting;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Displays Watch Window.")]
    public class IN_SetWatchWindowVisibility : ScriptingCommand
    {
        public IN_SetWatchWindowVisibility() { }

        public IN_SetWatchWindowVisibility(string watchWindowName, bool visible)
        {
            WatchWindow = watchWindowName;
            Visible = visible;
        }

        [ToyInput("Toggle Watch Window (Hide/Show)", valueType: typeof(WatchWindowToy), position: 0, isRequired: false)]
        public string WatchWindow { get; set; }

        [Input("Visibility of Watch Window.", 1, isRequired: false)]
        public bool Visible { get; set; }

        protected override async Task RunTask()
        {
            // Parse turns the name into a WatchWindowToy. Show also receives the facade, while
            // CloseWatchWindow takes only the toy.
            InputValidator.Parse(() => WatchWindow, out WatchWindowToy w);
            // Visible is a bool that is not required and starts false, so a script that omits it
            // closes the window instead of showing it.
            if (Visible)
            {
                WatchWindowManager.Show(w, CurrentFacade);
            }
            else
            {
                WatchWindowManager.CloseWatchWindow(w);
            }
        }
    }
}
