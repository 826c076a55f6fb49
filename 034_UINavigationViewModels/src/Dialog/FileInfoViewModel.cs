/*
 * Shows details of a saved document: its file name, the version read from the file's contents, and
 * its creation and last-write times. The user can also pick another file to inspect. The
 * constructor fills this state from the facade's path. When there is no path, it uses a
 * not-yet-saved placeholder and the running application's version instead. Picking a file calls
 * VersionAndDateModified, which rewrites the shared fields, and then ProcessorRefresh, which tells
 * the view to re-read every computed property. A date equal to DateTime.MinValue means that no
 * time is known.
 */
using GARSALIA.Data.Metrology;
using Prism.Commands;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Injection.Services.Interfaces;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;

namespace UI.Navigation.ViewModels.Dialog
{
	public class FileInfoViewModel : ViewBoss
	{
		private string _savedVersion;
		private DateTime _savedCreatedDate = DateTime.MinValue;
		private DateTime _savedLastModifiedDate = DateTime.MinValue;
		public string SelectedFile { get; set; }

		public FileInfoViewModel(IFacade facade): base(new WindowParameters(null, true, null, true, true), facade: facade)
		{
			// Shows only the name part of the path, or the placeholder in angle brackets; the date
			// getters compare against this exact placeholder string.
			SelectedFile = string.IsNullOrEmpty(facade.FilePath)
				? "<" + PropertyStrings.Not_Yet_Saved + ">"
				: Path.GetFileName(facade.FilePath);

			if (!string.IsNullOrEmpty(facade.FilePath))
			{
				// If the file's contents cannot be read as a version, SelectedFile is cleared to
				// null and the version stays null.
				VersionAndDateModified(facade.FilePath);
			}
			else
			{
				// An unsaved document reports the running application's version, so
				// IsInvalidVersion is false for it.
				_savedVersion = GetAppVersion();
			}
			
			SelectedFilenameDisplay = new ButtonValue(() => null, () => CommandStrings.Select_File__)
			{
				OnUserClicked = () =>
				{
#pragma warning disable CS0436 // Type conflicts with imported type
					var ofd = Injector.GetInstance<IOpenFileService>();
#pragma warning restore CS0436 // Type conflicts with imported type
                    ofd.Filter = "Inspire files (*.sai)|*.sai";
					ofd.Title = CommandStrings.Select_File__;

					var result = ofd.ShowDialog();
					// A null dialog result counts as cancelled. Picking a file with the same name
					// as the current one does nothing, because only names are compared, not full
					// paths.
					if (result.GetValueOrDefault() && !ofd.SafeFileName.Equals(SelectedFile))
					{
						SelectedFile = ofd.SafeFileName;
						VersionAndDateModified(ofd.FileName);

						// The properties are computed and raise no notifications of their own, so
						// the view only updates through this refresh.
						ProcessorRefresh();
					}
					
					return null;
				}
			};

			// Reads the times from the file system for any non-blank path, after the version read
			// above.
			if (!string.IsNullOrWhiteSpace(facade.FilePath))
			{
				FileInfo file = new FileInfo(facade.FilePath);
				_savedCreatedDate = file.CreationTime;
				_savedLastModifiedDate = file.LastWriteTime;
			}
		}

		public string FileVersion
		{
			get
			{
				// The placeholder appears only when both the version and the file name are empty,
				// which is the state a failed read leaves behind.
				if (string.IsNullOrEmpty(_savedVersion) && string.IsNullOrEmpty(SelectedFile))
				{
					return "<" + PropertyStrings.Unsupported_Version + ">";
				}
				return _savedVersion;
			}
		}
		
		public bool IsInvalidVersion => _savedVersion == null;

		
		public string InvalidVersionText =>
			string.Format(UI.Localization.Strings.CannotReadFileMustBeUpdated, SelectedFile);

		public string FileCreatedOn
		{
			get
			{
				// With no known time and no file name, the result is blank. Otherwise the time is
				// formatted as the culture settings' short date and short time joined by one
				// space.
				if (_savedCreatedDate == DateTime.MinValue && string.IsNullOrEmpty(SelectedFile))
				{
					return string.Empty;
				}
				// Here SelectedFile cannot be null, because the check above has already returned
				// for that case.
				if (_savedCreatedDate == DateTime.MinValue && SelectedFile.Equals("<" + PropertyStrings.Not_Yet_Saved + ">"))
				{
					return "<" + PropertyStrings.Not_Yet_Saved + ">";
				}

				return _savedCreatedDate.ToString(Settings.Base.OverwriteSettingsProfile<Settings.CultureSettings>.Instance.Current.DateTimeFormat.ShortDatePattern)
					+ " " + _savedCreatedDate.ToString(Settings.Base.OverwriteSettingsProfile<Settings.CultureSettings>.Instance.Current.DateTimeFormat.ShortTimePattern);
			}
		}

		public string FileLastModified
		{
			get
			{
				if (_savedLastModifiedDate == DateTime.MinValue && string.IsNullOrEmpty(SelectedFile))
				{
					return string.Empty;
				}

				if (_savedLastModifiedDate == DateTime.MinValue && SelectedFile.Equals("<" + PropertyStrings.Not_Yet_Saved + ">"))
				{
					return "<" + PropertyStrings.Not_Yet_Saved + ">";
				}

				return _savedLastModifiedDate.ToString(
					Settings.Base.OverwriteSettingsProfile<Settings.CultureSettings>.Instance.Current.DateTimeFormat.ShortDatePattern)
					+ " "
					+ _savedLastModifiedDate.ToString(Settings.Base.OverwriteSettingsProfile<Settings.CultureSettings>.Instance.Current.DateTimeFormat.ShortTimePattern);
			}
		}
		
		private string GetAppVersion()
		{
			var att = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>();
			return att.Version;
		}

		private void VersionAndDateModified(string filePath)
		{
			// The version is cleared before reading so that a thrown exception leaves it null.
			// FileShare.ReadWrite lets the file be read while another handle has it open.
			_savedVersion = null;
			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			if (MetrologyBuilding.GetFileVersionAndSavedDate(stream, out Version version, out DateTime _))
			{
				_savedVersion = version.ToString();

				FileInfo file = new FileInfo(filePath);
				_savedCreatedDate = file.CreationTime;
				_savedLastModifiedDate = file.LastWriteTime;
			}
			else
			{
				SelectedFile = null;
				_savedVersion = null;

				_savedCreatedDate = DateTime.MinValue;
				_savedLastModifiedDate = DateTime.MinValue;
			}
		}

		[Refreshable]
		public ButtonValue SelectedFilenameDisplay { get; }

		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			// Every computed property that the view binds must be listed here, or it will show
			// stale values after a new file is picked.
			RaisePropertyChanged(nameof(SelectedFile));
			RaisePropertyChanged(nameof(FileVersion));
			RaisePropertyChanged(nameof(IsInvalidVersion));
			RaisePropertyChanged(nameof(InvalidVersionText));
			RaisePropertyChanged(nameof(FileCreatedOn));
			RaisePropertyChanged(nameof(FileLastModified));
		}

		/// <summary>
		/// Each access builds a new command that closes the dialog.
		/// </summary>
		public ICommand Ok => new DelegateCommand(ForceClose);

		public override string Title => XamlStrings.File_Info_Title;
	}
}
