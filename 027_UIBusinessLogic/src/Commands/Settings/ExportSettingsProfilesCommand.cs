/*
 * Writes a whole profile collection to a file through BlurSerializer, as a command that cannot be
 * undone. Any failure while opening or writing is logged as a warning and surfaced as a
 * CommandFailureException carrying a localized message, so callers see one exception type.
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

namespace UI.BusinessLogic.Commands.Settings
{
    public class ExportSettingsProfilesCommand : CommandBase
    {
        private readonly ICollectionNamedSettingsProfiles _profiles;
        private readonly string _fileName;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ExportSettingsProfilesCommand");
		
        public override Exception CanExecuteException => null;

        public ExportSettingsProfilesCommand() : base(null)
        {
            
        }
        
        public ExportSettingsProfilesCommand(IFacade facade, ICollectionNamedSettingsProfiles profiles, string fileName) : base(facade)
        {
            _profiles = profiles;
            _fileName = fileName;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            try
            {
                // FileMode.Create overwrites an existing file, and FileShare.None keeps other
                // handles off it until the stream is disposed.
                using (var fileStream = new FileStream(_fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    BlurSerializer.Serialize(fileStream, _profiles);
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Failure attempting to serialize and write profiles to disk.", ex);
                throw new CommandFailureException(Strings.ExportSettingsFailedMessage);
            }
        }

        /// <summary>
        /// Export is marked non-undoable; the written file stays on disk.
        /// </summary>
        protected override bool Undoable => false;

        public override string Description
        {
            get => CommandStrings.ExportSettingsProfiles;
            set { }
        }
    }
}
