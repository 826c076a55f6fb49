/*
 * Reads a profile collection from a file, merges it into the current collection, reports the merge
 * count in a toast, and saves only when something was merged. The import is refused when the
 * file's active profile has a different runtime type than the current one, and the command cannot
 * be undone.
 */
using GARSALIA.Core;
using GARSALIA.Logging;
using System;
using System.IO;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Interfaces;

namespace UI.BusinessLogic.Commands.Settings
{
    public class ImportSettingsProfilesCommand : CommandBase
    {
        private readonly ICollectionNamedSettingsProfiles _profiles;
        private readonly string _fileName;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ImportSettingsProfilesCommand");

        public override Exception CanExecuteException => null;

        public ImportSettingsProfilesCommand(IFacade facade, ICollectionNamedSettingsProfiles profiles, string fileName) : base(facade)
        {
            _profiles = profiles;
            _fileName = fileName;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            try
            {
                // Opened read-only with FileShare.ReadWrite, so other handles on the file may stay
                // open while it is read.
                using (var fileStream = new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var newProfiles = (ICollectionNamedSettingsProfiles)BlurSerializer.Deserialize(fileStream);

                    // Comparing the runtime types of the two active profiles decides whether the
                    // file holds the same kind of settings; a mismatch aborts before MergeProfiles
                    // changes anything.
                    if (newProfiles.Active.GetType() != _profiles.Active.GetType())
                    {
                        throw new CommandFailureException("The Inspire Settings Profile file contains the wrong type of Settings; import failed");
                    }
                    var mergeCount = _profiles.MergeProfiles(newProfiles);
                    BusinessLogic.ViewModels.Toasts.ShowToastPayload showToast = new BusinessLogic.ViewModels.Toasts.ShowToastPayload(string.Format(Strings._0__SettingsProfilesMerged, mergeCount), ToastSeverity.Notice);

                    // The toast goes out whatever the count, including zero; only the save below
                    // depends on it.
                    ViewModels.Base.GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(showToast);
                    
                    if (mergeCount > 0)
                    {
                        _profiles.SaveChanges();
                    }
                }
            }
            catch (CommandFailureException){ throw; }
            catch (Exception ex)
            {
                logger.Warn("Failure attempting to read and deserialize profiles.", ex);
                throw new CommandFailureException(Strings.ImportSettingsFailedMessage);
            }
        }

        protected override bool Undoable => false;

        public override string Description
        {
            get => CommandStrings.ImportSettingsProfiles;
            set { }
        }
    }
}
