using System.Drawing;
using UI.Interfaces;
using UI.Interfaces.Graphics;
using UI.Interfaces.UI;

namespace UI.Data.Data
{
    /// <summary>
    /// THe viewmodel that contains the main graphics pane and the toast overlay.  This class exists so that
    /// the graphics pane can be viewmodel bound with the toast overlay (as a sibling).  
    /// </summary>
    public interface IMainGraphicsViewModel : IDisposable
    {
        /// <summary>
        /// Captures the current graphics view as an image.
        /// </summary>
        Image TakeScreenshot();

        /// <summary>
        /// Augment and overlay for a new facade.  do not do it during construction because we won't have all
        /// of the toydata necessary for setting the overlay.
        /// </summary>        
        void InitializeGraphicsAndOverlyForNewContext();


        /// <summary>
        /// The graphics pane and the toast overlay are siblings inside this view model.
        /// </summary>
        IGraphicsPaneViewModel GraphicsPaneViewModel { get; }

        IToastOverlayViewModel ToastOverlayViewModel { get; }
    }
}
