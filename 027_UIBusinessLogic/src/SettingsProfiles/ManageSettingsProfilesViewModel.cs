/*
 * Base view model for editing the stored profiles of one settings type. It takes the profile
 * collection from the repository, rebuilds a list of named wrappers on every refresh, and tracks
 * one selected profile by id. Managed settings objects and views to refresh come from the
 * constructor or are merged from other managers. The commands apply, copy, delete, rename, import,
 * export and reset profiles by running command objects. The collection's changed event and each
 * edit lead back to ProcessorRefresh, which reloads the list and raises the change notifications.
 */
using System.Windows.Input;
using Prism.Commands;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Settings;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Injection.Services.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Settings.Base;

namespace UI.BusinessLogic.SettingsProfiles
{
    /// <summary>
    /// Base of the settings profile editors: lists the stored profiles of one settings type, edits
    /// the selected one and applies profiles to the managed settings objects.
    /// </summary>
    public abstract class ManageSettingsProfilesViewModel : ViewModelBase, IManageSettingsProfilesViewModel
    {
        /// <summary>
        /// Shared by the import and export dialogs; the export file name built from TypeName uses
        /// the same extension.
        /// </summary>
        private const string FileFilter = "Settings profiles (*.isp)|*.isp";

        private readonly ICollectionNamedSettingsProfiles _profiles;
        /// <summary>
        /// The settings objects that profiles are applied to and compared with. The list is empty
        /// when only the type and facade are given, which disables adding the current settings as a
        /// profile.
        /// </summary>
        private readonly List<ISettingsProfile> _managedObjects = new List<ISettingsProfile>();
        /// <summary>
        /// Handed to the apply commands along with the managed objects.
        /// </summary>
        private readonly List<IRefreshable> _toRefresh = new List<IRefreshable>();
        private INamedSettingsProfile _selectedProfile;
        private List<INamedSettingsProfile> _availableProfiles;
        private TextValue _editableProfileName;
        private SelectableValue<INamedSettingsProfile> _selectedProfileProperty;

        protected ManageSettingsProfilesViewModel(Type settingsType, IFacade facade)
            : base(facade: facade)
        {
            SettingsType = settingsType;
            _profiles = SettingsProfilesRepository.Instance.GetAvailableProfiles(settingsType);
            _profiles.ProfilesChangedEvent += OnProfilesChanged;
            // Loading here means AvailableProfiles is set once construction ends. The chained
            // constructors load again after adding managed objects, because IsEqualToManagedObject
            // and the default selection depend on them.
            LoadProfiles();
        }

        protected ManageSettingsProfilesViewModel(Type settingsType, ISettingsProfile managedSettingsObject, IRefreshable toRefresh, IFacade facade)
            : this(settingsType, facade)
        {
            if (managedSettingsObject != null)
                _managedObjects.Add(managedSettingsObject);
            if (toRefresh != null)
                _toRefresh.Add(toRefresh);
            LoadProfiles();
        }

        /// <summary>
        /// Merges the managed objects and refreshables of the given managers. OpenFullManageDialog
        /// reaches this constructor through Activator with a one-element array. The facade comes
        /// from the first view model and is null when none is given.
        /// </summary>
        protected ManageSettingsProfilesViewModel(Type settingsType, IEnumerable<IManageSettingsProfilesViewModel> viewModels)
            : this(settingsType, (viewModels?.OfType<ViewModelBase>().FirstOrDefault())?.Facade)
        {
            foreach (var vm in viewModels?.OfType<ManageSettingsProfilesViewModel>() ?? Enumerable.Empty<ManageSettingsProfilesViewModel>())
            {
                _managedObjects.AddRange(vm._managedObjects);
                _toRefresh.AddRange(vm._toRefresh);
            }
            LoadProfiles();
        }

        /// <summary>The settings class whose profiles are managed.</summary>
        protected Type SettingsType { get; }

        /// <summary>Localized name of the settings type.</summary>
        protected abstract string TypeName { get; }

        /// <summary>Whether applying a profile dirties and re-sweeps the owners of the settings.</summary>
        protected virtual bool ChangesRequireDirtSweep => true;

        protected IReadOnlyList<ISettingsProfile> ManagedObjects => _managedObjects;

        protected ICollectionNamedSettingsProfiles Profiles => _profiles;

        public INamedSettingsProfile SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                // Profiles are compared by id, so a fresh wrapper for the same profile after a
                // reload is not a change. Null is ignored, so the selection cannot be cleared
                // here.
                if (value == null || _selectedProfile?.Profile.Id == value.Profile.Id)
                    return;
                _selectedProfile = value;
                RaisePropertyChanged();
                // The refresh reloads the list, and LoadProfiles keeps this selection because it
                // matches by id first.
                ProcessorRefresh();
            }
        }

        #region IManageSettingsProfilesViewModel

        /// <summary>
        /// Only profiles with role None can be renamed or deleted, through the checks on
        /// EditableProfileName and DeleteProfile.
        /// </summary>
        public bool UserDefinedProfileSelected => SelectedProfile?.Profile.ProfileRole == SettingsProfileRole.None;

        public bool SingleManagedObject => _managedObjects.Count == 1;

        public string SettingsTypeName => TypeName;

        public string DefaultProfileHeader => $"{Strings.Default} {TypeName}";

        public string ManageProfileDialogTitle => $"{TypeName} - {Strings.ProfileName}";

        /// <summary>
        /// Builds a separate manager of the same runtime type, so each derived type needs a public
        /// constructor taking the view model array or CreateInstance throws. The copy shares this
        /// instance's managed objects but has its own selection and subscription. An unknown id
        /// keeps the copy's default selection. After the dialog closes, the copy is disposed and
        /// this instance refreshes.
        /// </summary>
        public DelegateCommand<Guid?> OpenFullManageDialog => new DelegateCommand<Guid?>(async id =>
        {
            var dialog = Injector.GetInstance<IManageProfilesDialogViewModel>();
            var manager = (ManageSettingsProfilesViewModel)Activator.CreateInstance(GetType(), new object[] { new IManageSettingsProfilesViewModel[] { this } });
            manager.SelectedProfile = manager.AvailableProfiles.FirstOrDefault(p => p.Profile.Id == id) ?? manager.SelectedProfile;
            dialog.SettingsProfiles = manager;
            await dialog.Show();
            manager.Dispose();
            ProcessorRefresh();
        });

        /// <summary>
        /// The can-execute guard is needed because First throws on an empty list.
        /// </summary>
        public ICommand AddSettingsAsNewProfile => new DelegateCommand(async () =>
        {
            // The name prompt adds the profile on Apply; Cancel clears ValidName, a failed add keeps the managed object.
            var prompt = new AddNewSettingsProfileViewModel(Facade, _managedObjects.First(), _profiles);
            await prompt.Show();
            // A NewObject equal to the managed object means nothing new was stored, so the
            // selection stays where it was.
            if (prompt.ValidName && prompt.NewObject != _managedObjects.First())
                SelectById(prompt.NewObject.Id);
        }, () => _managedObjects.Count > 0);

        /// <summary>
        /// A null parameter applies the selected profile. Dirty sweeping is skipped when
        /// ChangesRequireDirtSweep is false.
        /// </summary>
        public ICommand ApplyProfileToManagedObjects => new DelegateCommand<ISettingsProfile>(profile =>
            new ApplyProfileToSettingsObjectsCommand(Facade, _managedObjects, profile ?? SelectedProfile.Profile, _toRefresh, !ChangesRequireDirtSweep).Run());

        public ICommand DeleteProfile => new DelegateCommand(() =>
            new DeleteSettingsProfileCommand(Facade, SelectedProfile.Profile, _profiles).Run(), () => UserDefinedProfileSelected);

        public ICommand CreateEditableCopyOfProfile => new DelegateCommand(() =>
        {
            // The copy gets the first free name. For a profile named Fine, that is Fine if it is
            // still valid, otherwise Fine (1), Fine (2) and so on.
            var cmd = new AddNewSettingsProfileCommand(Facade, SelectedProfile.Profile, NextFreeName(SelectedProfile.Name), _profiles, false);
            cmd.Run();
            SelectById(cmd.NewSettingsProfile.Id);
        });

        public ICommand ImportProfiles => new DelegateCommand(() =>
        {
            var dlg = Injector.GetInstance<IOpenFileService>();
            dlg.Filter = FileFilter;
            dlg.InitialDirectory = SettingsProfilesRepository.ProfilesFilePath;
            if (dlg.ShowDialog() == true)
                new ImportSettingsProfilesCommand(Facade, _profiles, dlg.FileName).Run();
        });

        public ICommand ExportProfiles => new DelegateCommand(() =>
        {
            var dlg = Injector.GetInstance<ISaveFileService>();
            dlg.Filter = FileFilter;
            dlg.FileName = TypeName + ".isp";
            if (dlg.ShowDialog() == true)
                new ExportSettingsProfilesCommand(Facade, _profiles, dlg.FileName).Run();
        });

        public ICommand RestoreFactory => new DelegateCommand(() =>
            new ReinitializeSettingsProfilesCommand(Facade, _profiles, DefaultProfileHeader).Run());

        /// <summary>
        /// Created once. The lambdas read SelectedProfile on every evaluation, so this single
        /// instance follows the current selection.
        /// </summary>
        [Refreshable]
        public ITextValue EditableProfileName => _editableProfileName ??= new TextValue(() => Facade, () => Strings.ProfileName, DisplayPropertyTooltip.None)
        {
            DataSource = () => SelectedProfile?.Name,
            EnabledCheck = () => UserDefinedProfileSelected,
            CommandWhenChanged = name => new RenameSettingsProfileCommand(Facade, SelectedProfile, name, _profiles, this)
        };

        /// <summary>
        /// Equality by id lets reloaded wrappers still match the selected one.
        /// </summary>
        [Refreshable]
        public ISelectableValue SelectedProfileProperty => _selectedProfileProperty ??= new SelectableValue<INamedSettingsProfile>(
            true, () => AvailableProfiles, () => SelectedProfile, () => TypeName, DisplayPropertyTooltip.None,
            namer: p => p.Name, equality: (a, b) => a?.Profile.Id == b?.Profile.Id)
        {
            CommandWhenChanged = p =>
            {
                // The selection is set directly, and no command is returned.
                SelectedProfile = p;
                return null;
            }
        };

        public INamedSettingsProfile ActiveDefaultProfile
        {
            get => AvailableProfiles.FirstOrDefault(p => p.IsActive);
            set
            {
                // Setting null or an already active profile does nothing.
                if (value != null && !value.IsActive)
                    new SetSettingsProfileActiveCommand(Facade, value.Profile.Id, _profiles).Run();
            }
        }

        public List<INamedSettingsProfile> AvailableProfiles => _availableProfiles;

        #endregion

        /// <summary>
        /// Command that sets one value of the selected profile (or of a settings object nested in
        /// it) and, when the managed objects follow that profile, applies it to them as well.
        /// </summary>
        protected ICommandBase CommandToChangeSettingProfileValue(string propertyName, object value, object nestedSettingsObject = null)
        {
            var profile = SelectedProfile;
            var modify = new ModifySettingsProfileValueCommand(Facade, propertyName, value, profile, _profiles, nestedSettingsObject);
            // Decided when the command is built, from whether the managed objects matched the
            // profile at that moment, not when it is done or redone.
            var follow = _managedObjects.Count > 0 && profile.IsEqualToManagedObject;
            ApplyProfileToSettingsObjectsCommand apply = null;
            return new GenericCommand(Facade)
            {
                Description = CommandStrings.ModifySettingsProfileValue,
                OnDo = () =>
                {
                    modify.Do();
                    if (follow)
                    {
                        // A new apply command is created on each Do, so a redo applies the
                        // profile's values as they are after the modify.
                        apply = new ApplyProfileToSettingsObjectsCommand(Facade, _managedObjects, profile.Profile, _toRefresh, !ChangesRequireDirtSweep);
                        apply.Do();
                    }
                    ProcessorRefresh();
                },
                OnUndo = () =>
                {
                    // Undone in reverse order: the managed objects are reverted first, then the
                    // profile value.
                    apply?.Undo();
                    modify.Undo();
                    ProcessorRefresh();
                }
            };
        }

        /// <summary>Stores edits made directly on the selected profile object.</summary>
        protected void SaveChangesToSelectedProfile()
        {
            // The collection is saved only when SaveChangesToProfile reports a change; the view
            // refreshes either way.
            if (_profiles.SaveChangesToProfile(SelectedProfile.Profile))
                _profiles.SaveChanges(Facade);
            ProcessorRefresh();
        }

        public override void ProcessorRefresh()
        {
            // Loading before the base refresh means refreshable properties read the rebuilt list
            // and selection.
            LoadProfiles();
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(SelectedProfile));
            RaisePropertyChanged(nameof(AvailableProfiles));
            RaisePropertyChanged(nameof(ActiveDefaultProfile));
            RaisePropertyChanged(nameof(UserDefinedProfileSelected));
            RaisePropertyChanged(nameof(SingleManagedObject));
        }

        protected override void OnDispose()
        {
            _profiles.ProfilesChangedEvent -= OnProfilesChanged;
            base.OnDispose();
        }

        private void OnProfilesChanged(object sender, ISettingsProfilesChangedArgs e) => ProcessorRefresh();

        /// <summary>
        /// Rebuilds the profile list; keeps the selection by id, else selects the profile equal to
        /// the managed objects, else the active one.
        /// </summary>
        private void LoadProfiles()
        {
            // Each wrapper carries its own activate command, which captures that profile's id.
            _availableProfiles = _profiles.AvailableProfileDetails.Select(d => (INamedSettingsProfile)new NamedSettingsProfile(d.name, d.value, d.isActive,
                new DelegateCommand(() => new SetSettingsProfileActiveCommand(Facade, d.value.Id, _profiles).Run()))
            {
                // True only when every managed object equals the profile, and false when there are
                // none.
                IsEqualToManagedObject = _managedObjects.Count > 0 && _managedObjects.All(m => m.IsProfileEqual(d.value))
            }).ToList();
            // Fallback chain: the same id as before, else the first profile matching the managed
            // objects, else the active one, else the first one. An empty list gives null.
            _selectedProfile = _availableProfiles.FirstOrDefault(p => p.Profile.Id == _selectedProfile?.Profile.Id)
                ?? _availableProfiles.FirstOrDefault(p => p.IsEqualToManagedObject)
                ?? _availableProfiles.FirstOrDefault(p => p.IsActive)
                ?? _availableProfiles.FirstOrDefault();
        }

        private void SelectById(Guid id)
        {
            LoadProfiles();
            SelectedProfile = _availableProfiles.FirstOrDefault(p => p.Profile.Id == id);
        }

        private string NextFreeName(string baseName)
        {
            var name = baseName;
            // The loop ends only when the collection accepts the name, trying the base name first
            // and then numbered suffixes starting at 1.
            for (var i = 1; !_profiles.IsNewNameForProfileValid(name); i++)
                name = $"{baseName} ({i})";
            return name;
        }
    }
}
