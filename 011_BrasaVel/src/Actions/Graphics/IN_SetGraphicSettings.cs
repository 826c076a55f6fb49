/*
 * Copies display flags and modes from an IN_GraphicSettings input onto a graphic settings object,
 * using the facade's main graphic settings when the input carries none; a missing input makes the
 * run report failure.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.ComponentModel;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Graphics
{
    [ExposeToScripting(Description = "Set Graphic Settings.", HideFromUI = true)]
    public class IN_SetGraphicSettings : ScriptingCommand
    {
        public IN_SetGraphicSettings()
        {

        }

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>The settings.</value>
        [Input("The settings.", 0, false)]
        public IN_GraphicSettings Settings { get; set; }

        #region Scripting

        /// <summary>
        ///     Runs this instance.
        /// </summary>
        /// <returns>Task.</returns>
        [UI.BusinessLogic.Scripting.Run("Push the graphic settings to the application")]
        protected override async Task RunTask()
        {
            // With no Settings input, the run ends without changing any graphic settings and
            // reports failure instead of throwing.
            if (Settings is null)
            {
                ExecutedSuccessfully = false;
                return;
            }

            if (Settings.GraphicSettings is null)
            {
                // Stores the facade's main settings on the input, so the writes below change them
                // and the input keeps that reference afterwards.
                Settings.GraphicSettings = CurrentFacade.MainGraphicSettings;
            }
            // Each listed value is overwritten unconditionally on every run; none is skipped.
            Settings.GraphicSettings.EyeDomeLightingEnabled = Settings.EyeDomeLighting;
            Settings.GraphicSettings.ShowProbes = Settings.ShowProbes;
            Settings.GraphicSettings.ShowFpsMeter = Settings.ShowFpsMeter;
            Settings.GraphicSettings.DrawNormals = Settings.DrawNormals;
            Settings.GraphicSettings.DrawPointLabels = Settings.DrawPointLabels;
            Settings.GraphicSettings.RelativeToWorkingFrame = Settings.RelativeToWorkingFrame;
            Settings.GraphicSettings.ShowNavAxis = Settings.NavAxisVisible;
            Settings.GraphicSettings.DisplayMode = Settings.GraphicDisplayMode;
            Settings.GraphicSettings.ProjectionMode = Settings.GraphicProjectionMode;
        }

        #endregion
    }

}
