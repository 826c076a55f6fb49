/*
 * Periodically writes a backup copy of the current project into a rotating set of numbered backup
 * files. The constructor hooks the application settings, so toggling backups, changing the
 * interval or reloading the settings calls UpdateAutosave. UpdateAutosave creates, retunes or
 * disposes one repeating timer. Each tick checks the facade, license and change state, picks a
 * slot with AutosaveBackupPath, ensures its folder exists, runs a save command and reports the
 * outcome through toasts. OnDispose unhooks the settings and stops the timer.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Timers;
using Timer = System.Timers.Timer;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Settings;
using GARSALIA.Logging;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Localization;
using UI.Settings.Base;
using UI.Interfaces.Dialogs;

namespace UI.BusinessLogic
{
    public class FacadeAutoSaver : GarsaliaLightVmBase
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("FacadeAutoSaver");
        private Timer _autosavetimer;
        private readonly Func<IFacade> _facadeGetter;
        public FacadeAutoSaver(Func<IFacade> facadeGetter)
        {
            _facadeGetter = facadeGetter;
            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged += SettingsPropertyChanged;
            OverwriteSettingsProfile<ApplicationSettings>.Reloaded += SettingsReloaded;
        }

        /// <summary>
        /// Moves the subscription from the dropped settings to the reloaded ones and applies their
        /// backup settings.
        /// </summary>
        private void SettingsReloaded(object sender, EventArgs e)
        {
            if (sender is ApplicationSettings dropped)
                dropped.PropertyChanged -= SettingsPropertyChanged;
            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged += SettingsPropertyChanged;
            UpdateAutosave();
        }

        private void SettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the enabled flag and the interval matter; any other setting change is ignored.
            if (e.PropertyName != nameof(ApplicationSettings.AutomaticBackupsEnabled))
                if (e.PropertyName != nameof(ApplicationSettings.AutomaticBackupInterval))
                    return;

            UpdateAutosave();
        }

        public void UpdateAutosave()
        {
            // The lock keeps timer creation, restart and disposal here from interleaving with
            // OnDispose or another settings callback.
            lock (this)
            {
                // With backups off, the timer is torn down completely, and a later enable builds a
                // fresh one.
                if (!OverwriteSettingsProfile<ApplicationSettings>.Instance.AutomaticBackupsEnabled)
                {
                    if (_autosavetimer != null)
                    {
                        //Avoid race condition where this could be disposed elsewhere
                        _autosavetimer.Stop();
                        _autosavetimer.Dispose();
                        _autosavetimer = null;
                    }
                    return;
                }

                // The timer and its handler are made once and reused, so repeated calls only
                // retune and restart it instead of stacking handlers.
                if (_autosavetimer == null)
                {
                    _autosavetimer = new Timer();
                    _autosavetimer.Elapsed += AutoSaveTimerOnElapsed;
                    _autosavetimer.AutoReset = true;
                }

                // The setting is in minutes and the timer wants milliseconds: 5 minutes gives 5 ×
                // 60 × 1000 = 300000 ms, and the countdown starts over from the new value.
                _autosavetimer.Interval = OverwriteSettingsProfile<ApplicationSettings>.Instance.AutomaticBackupInterval * 60 * 1000;
                _autosavetimer.Start();
            }
        }

        /// <summary>
        /// Runs on each tick. None of the early returns set the backed-up flag, so the next tick
        /// tries again.
        /// </summary>
        private async void AutoSaveTimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            logger.Debug("AutoSaveTimerOnElapsed() has fired!");
            var facade = _facadeGetter?.Invoke();
            if (facade == null || !Inspire.IsLicensed)
                return;
            
            if (facade.DocumentChangeCount == 0 || facade.CurrentDocumentHasAlreadyBeenBackedUp)
                return; //Don't back up a document that hasn't changed, or has already been backed up

            //didn't save, so don't bother letting the user know
            var savePath = AutosaveBackupPath(facade);
            // A facade without a file path has no name to base the backup on, so this case returns
            // silently.
            if (savePath == null)
                return;

           
            // Empty comes back when no slot could be chosen, for example with a maximum of zero
            // backups or when every existing slot fails the timestamp read.
            if (savePath == string.Empty) //Can't write to that place!                 
            {
                var toastArgs = new ShowToastPayload(Strings.AutosaveError, PropertyStrings.NoWritePermissionsForAutobackupError, ToastSeverity.Error);
                Aggregator.GetEvent<ShowToastEvent>().Publish(toastArgs);
                return;
            }
            try
            {
                // Creates the backup folder and any parents if needed; any exception is reported
                // as a failed save of that path.
                Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            }
            catch
            {
                var toastArgs = new ShowToastPayload(Strings.AutosaveError, string.Format(Strings.Unable_to_Save___0__, savePath), ToastSeverity.Error);
                Aggregator.GetEvent<ShowToastEvent>().Publish(toastArgs);
                return;
            }

            
            var saveCmd = new SaveProjectFileCommand(facade, savePath, true, ViewModels.Toys.PlayToys.SaveBehaviorOption.Overwrite);

            await saveCmd.Run();
            if (saveCmd.SaveState == SaveState.Success)
            {
                // Marking the document as backed up makes later ticks skip it while the flag stays
                // set.
                facade.CurrentDocumentHasAlreadyBeenBackedUp = true;
                var toastArgs = new ShowToastPayload(PropertyStrings.ProjectAutobackupTitle, string.Format(PropertyStrings.ProjectAutobackupMessage, savePath), ToastSeverity.Info);
                Aggregator.GetEvent<ShowToastEvent>().Publish(toastArgs);
            }
            else
            {
                SaveProjectFileCommand.ShowSaveErrors(saveCmd.SaveState, savePath, true);
            }
        }
        /// <summary>
        /// A configured folder is used whenever it is non-null, even if empty; only null falls back
        /// to a fixed subfolder of the user's Documents folder.
        /// </summary>
        public static string AutomaticBackupFolderPath
        {
            get
            {
                if (OverwriteSettingsProfile<ApplicationSettings>.Instance.AutomaticBackupPath != null)
                {
                    return OverwriteSettingsProfile<ApplicationSettings>.Instance.AutomaticBackupPath;
                }

                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "Inspire");
            }
        }

        /// <summary>
        /// Tries the numbered names 1 to MaxAutomaticBackups in the backup folder and returns the
        /// first one that doesn't exist; if all exist, it returns the one with the oldest
        /// last-write time. For example, with a maximum of 3, slots 1 and 3 present and slot 2
        /// missing, slot 2 is returned. With all three present, the least recently written slot is
        /// overwritten, and on equal times the lower number wins.
        /// </summary>
        public static string AutosaveBackupPath(IFacade facade)
        {
            string fp = facade.FilePath;
            if(fp == null)
                return null;
            
            string firstPart = Path.GetFileNameWithoutExtension(fp);
            string savePath = string.Empty;
            var leastRecent = DateTime.MaxValue;
            for (int index = 1; index <= OverwriteSettingsProfile<ApplicationSettings>.Instance.MaxAutomaticBackups; index++)
            {
                string path = Path.Combine(AutomaticBackupFolderPath, $"{firstPart}_{PropertyStrings.Backup}{index}.sai");
                if (!File.Exists(path))
                {
                    savePath = path;
                    break;
                }
                DateTime changedTime;
                try
                {
                    changedTime = File.GetLastWriteTime(path);
                }
                catch
                {
                    // A slot whose timestamp can't be read is never chosen for overwriting.
                    continue;
                }
                if (changedTime < leastRecent)
                {
                    leastRecent = changedTime;
                    savePath = path;
                }
            }

            return savePath;
        }

        #region Dispose
        protected override void OnDispose()
        {
            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged -= SettingsPropertyChanged;
            OverwriteSettingsProfile<ApplicationSettings>.Reloaded -= SettingsReloaded;
            lock (this)
            {
                if (_autosavetimer != null)
                {
                    //Avoid race condition where this could be disposed elsewhere
                    _autosavetimer.Stop();
                    _autosavetimer.Dispose();
                }
            }
            base.OnDispose();
        }
        #endregion
    }
}
