/*
 * Script action with no inputs that asks AddDrawingCommand for a quick three-dimensional drawing.
 */
using System.ComponentModel;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Reports;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Creates a quick drawing.
    /// </summary>
    [Category("Reporting")] [ExposeToScripting(Description = "Create Quick Drawing.")]
    public class IN_CreateQuickDrawing : ScriptingCommandWithFacade<AddDrawingCommand>
    {
        /// <inheritdoc />
        public IN_CreateQuickDrawing()
        {
        }

        /// <inheritdoc />
        protected override AddDrawingCommand OnGetCommandFromThis()
        {
            // The settings are fixed, DrawingType.ThreeD with QuickDrawing set, so every run
            // requests the same kind of drawing.
            return new AddDrawingCommand(CurrentFacade, new NewDrawingSettings { DrawingType = DrawingType.ThreeD, QuickDrawing = true });
        }
    }
}
