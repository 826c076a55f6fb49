using UI.Navigation.ViewModels;
using UI.Navigation.ViewModels.Dialog;
using UI.Settings.Base;

namespace UI.Navigation.Services;

/// <summary>
/// The task that helps show the Getting Started slideshow
/// </summary>
public class GettingStartedTask
{
    /// <summary>
    /// Shows the getting started slideshow
    /// </summary>
    public async Task Run()
    {
        // The slideshow and the graphics help are shown only when the profile marks this as the
        // first load; this method never clears that flag itself.
        if (OverwriteSettingsProfile<Settings.ApplicationSettings>.Instance.FirstTimeLoad)
        {
            // Getting started Slideshow
            var gettingStarted = new GettingStartedViewModel();
            // The slideshow is disposed only after it closes, and the graphics help is shown
            // afterwards, so the two never appear together.
            await gettingStarted.Show();
            gettingStarted.Dispose();
            // How to Manipulate the Graphics window
            await new ManipulateGraphicsHelpViewModel().Show();
        }
    }
}
