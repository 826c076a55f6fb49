using System;
using System.IO;
using System.Threading.Tasks;
using GARSALIA.Audio;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Enterprise;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;
using UI.Injection;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Commands
{
	public class CloseApplicationCommand : GarsaliaLightVmBase
	{
		/// <summary>
		/// Runs the shutdown on a worker thread so the UI can show progress. The static _executed
		/// flag makes repeated calls do nothing.
		/// </summary>
		public void CloseTheApp()
		{
			// don't have a way to cancel this command at this time. A better way would be to run the whole command through a central command manager.
			const bool appClosingCanNotBeCancelled = false;

			// The goal of this thread is to fire the application shutdown command on a background thread and show a wait spinner in the GUI.
			// I do not want to propogate the async down through all the layers so we are fireing this on its own.
			Task.Run(async () =>
			{
                // The flag is checked and set without a lock, so two calls racing at the same
                // moment could both get past this check.
                if (_executed || Globals.InUnitTest)
                    return;
                _executed = true;
                //We need to save the layout here else the layout manager would save it on its shutdown but by then the layout manger is shutting down and the current Layout does not get saved.
                Injector.GetInstance<IWorkspaceManager>().SaveCurrentLayout();

                // show process window
                ProgressDialogBehavior progressDialogBehavior = new()
                {
                    LocalizedHeader = CommandStrings.Inspire_Exiting, 
                    LocalizedMessage = CommandStrings.Inspire_is_shutting_down___,
                    IsModal = true
                };
                using (var startDialog = new StatusDialogViewModel(progressDialogBehavior.ShowsDialogImmediately()))
                {
                    FacadelessRunner.Runner.Dispose();

                    // All the things that need to be disposed Id like to have happen before closing the window (iHub, licensing, capture devices, network connections and files) and basically done in reverse order.
                    (Injector.GetInstance<IFacadeManager>() as IDisposable)?.Dispose();
                    Injector.GetInstance<IGraphicsPaneMgrController>().OnAppShutdown(appClosingCanNotBeCancelled);
                    (Injector.GetInstance<IExportData>() as IDisposable)?.Dispose();

                    // this should go before the iHub shutdown, because we might want to wait for iHub to connect again before we shutdown
                    Injector.GetInstance<IGarsaliaAnalytics>()?.ShutdownAnalytics();

                    Injector.GetInstance<ILicensingManager>().Dispose(); // must always be disposed

                    if (!Globals.InUnitTest && Directory.Exists(Globals.TemporaryFileDirectory))
                    {
                        // Scans only the program's own temporary folder, so other programs' files
                        // in the user temp directory are left alone. Files that are locked are
                        // skipped without notice.
                        var tempPassFiles = Directory.GetFiles(Globals.TemporaryFileDirectory, "*.pass");
                        foreach (var passFile in tempPassFiles)
                        {
                            try
                            {
                                File.Delete(passFile);
                            }
                            catch
                            {
                            }
                        }

                        var tempFiles = Directory.GetFiles(Globals.TemporaryFileDirectory, "*.temp");
                        foreach (var tempFile in tempFiles)
                        {
                            try
                            {
                                File.Delete(tempFile);
                            }
                            catch
                            {
                            }
                        }
                    }

                    var feedbackPlayer = Injector.GetInstance<ISoundFilePlayer>("WASAPI");
                    // The outer try covers a sound folder that is missing or unreadable, and the
                    // inner try covers files that are locked. Either way shutdown carries on.
                    if (!Globals.InUnitTest && feedbackPlayer.GetTemporarySoundFilePath() != null)
                    {
                        try
                        {
                            foreach (var tempFile in Directory.GetFiles(feedbackPlayer.GetTemporarySoundFilePath()))
                            {
                                try
                                {
                                    File.Delete(tempFile);
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    (feedbackPlayer as IDisposable)?.Dispose();
                    // Also close APR here in case someone clicked close on the UI. The App.Exit event will still close APR in the case where I pressed the escape key on a modal window and when we get this far its too late to show messageboxes, etc. 
                    Injector.GetInstance<ILicenseAndAnalyticsWrapper>()?.SignalFeatureEnd("App/Run");
                }
                // The pass folder is cleared only after KillApplication returns. If that call ends
                // the process first, the folder is left as it is.
                await IoC.GetInstance<IApplicationHelper>().KillApplication();
                if (Directory.Exists(ScanPassToy.PassFolder))
                {
                    string passFolder = ScanPassToy.PassFolder;
                    try
                    {
                        Array.ForEach(Directory.GetFiles(passFolder), File.Delete);
                    }
                    catch
                    {
                    }
                }
            });
		}

		private static bool _executed = false;
	}
}
