/*
 * Keeps two most-recent-first lists, opened job files and imported files, each capped at 20
 * entries and persisted through Blur serialization. Adding a file goes through AddtoList, which
 * moves or inserts it at the front, trims the tail and saves. The two commands act on a chosen
 * entry: if its path no longer exists, the user sees an error and the entry is removed and saved;
 * otherwise the file is opened as a project or imported through the project-file service taken
 * from the container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using Prism.Commands;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings.Base;

namespace UI.Settings
{
    [Blur("RecentFilesSettings")]
    public class RecentFilesSettings : OverwriteSettingsProfile<RecentFilesSettings>, IBlurSerializable
    {
        /// <summary>
        /// AddtoList applies this cap after each insert; entries beyond it are dropped from the
        /// end.
        /// </summary>
        private const int MaxNumberOfRecentFiles = 20;

        public SafeObservableCollection<FileInfo> RecentJobFiles { get; private set; } = new SafeObservableCollection<FileInfo>()
        {
            NeverOnUiThread = false,
        };

        private ICommand _openRecentFile;
        private ICommand _importRecentFile;
        private SafeObservableCollection<FileInfo> _recentImportFiles = new SafeObservableCollection<FileInfo>()
        {
            NeverOnUiThread = false,
        };

        public RecentFilesSettings()
        {
        }

        #region Blur Serialization

        /// <summary>
        /// Import list first, then job list; the reading constructor expects this order.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.WriteObjects(_recentImportFiles);
            s.WriteObjects(RecentJobFiles);
        }

        protected RecentFilesSettings(BlurSerializer s)
        {
            var recentImportFiles = s.ReadObjectArray<FileInfo>();
            // A null array leaves the empty collection from the field initializer in place, so the
            // list is not null after loading.
            if (recentImportFiles != null) _recentImportFiles = new SafeObservableCollection<FileInfo>(recentImportFiles)
            {
                NeverOnUiThread = false,
            };

            var recentJobFiles = s.ReadObjectArray<FileInfo>();
            if (recentJobFiles != null) RecentJobFiles = new SafeObservableCollection<FileInfo>(recentJobFiles)
            {
                NeverOnUiThread = false,
            };
        }
        #endregion

        /// <summary>
        /// Computed from the collection; the AddToListOf methods raise its change notification
        /// explicitly after adding.
        /// </summary>
        public bool HasRecentJobFiles => RecentJobFiles.Any();

        public SafeObservableCollection<FileInfo> RecentImportFiles
        {
            get { return _recentImportFiles; }
            private set { _recentImportFiles = value; }
        }

        public bool HasRecentImportFiles => RecentImportFiles.Any();

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand OpenRecentFile => _openRecentFile ?? (_openRecentFile = new DelegateCommand<FileInfo>(file =>
                                              {
                                                  if (!System.IO.File.Exists(file.Path))
                                                  {
                                                      NotifyRecentFileNotFound(file.Path);
                                                      RecentJobFiles.Remove(file);
                                                      Save();
                                                      return;
                                                  }

                                                  // Resolved from the container when the command runs,
                                                  // not held by the settings.
                                                  IoC.Current.Container.GetInstance<IManageProjectFiles>()
                                                      .PromptToLoadProject(file.Path);
                                              }));

        private void NotifyRecentFileNotFound(string path)
        {
            IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().
                ShowError(Strings.File_Not_Found, PropertyStrings.Recent_file_not_found_, string.Format(PropertyStrings.The_File__0__could_not_be_found_, path));
        }

        public ICommand ImportRecentFile => _importRecentFile ?? (_importRecentFile = new DelegateCommand<FileInfo>(file =>
                                              {
                                                  if (!System.IO.File.Exists(file.Path))
                                                  {
                                                      NotifyRecentFileNotFound(file.Path);
                                                      RecentImportFiles.Remove(file);
                                                      Save();
                                                      return;
                                                  }

                                                  IoC.Current
                                                      .Container
                                                      .GetInstance<IManageProjectFiles>()
                                                      .ImportFiles(file.Path.Yield());
                                              }));
        #region private methods

        public void AddToListOfRecentFiles(FileInfo fileInfo)
        {
            AddtoList(RecentJobFiles, fileInfo);

            RaisePropertyChanged("HasRecentJobFiles");
        }

        private static void AddtoList(IList<FileInfo> list, FileInfo fileInfo)
        {
            // Matching is by path only, so re-adding a file already listed replaces the old entry
            // instead of duplicating it.
            var existingListFilePath = list.FirstOrDefault(f => f.Path == fileInfo.Path);
            if (existingListFilePath != null)
                list.Remove(existingListFilePath);

            // Example: with 20 entries and a new path, the insert makes 21 and the loop removes
            // the oldest at the end; re-adding the fifth entry only moves it to the front, leaving
            // 20.
            list.Insert(0, fileInfo);

            while (list.Count > MaxNumberOfRecentFiles)
                list.RemoveAt(list.Count - 1);

            // Persists after every add, so the lists are stored without a separate save call.
            Save(); 
        }
        #endregion
        public void AddToListOfRecentImportFiles(FileInfo fileInfo)
        {
            AddtoList(RecentImportFiles, fileInfo);

            RaisePropertyChanged("HasRecentImportFiles");
        }

       
    }
}
