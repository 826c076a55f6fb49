/*
 * Drives the dialog that names and creates a new settings profile. The constructor picks a
 * starting name that the profile collection accepts. NewName exposes that name for editing and
 * re-validates each change, and Apply runs AddNewSettingsProfileCommand with the current
 * _nameValue. ValidName is state shared by the name check, Apply and Cancel. After the dialog
 * closes, it decides whether the optional edit-dialog command runs with the new profile's Id.
 */
using UI.BusinessLogic.Commands.Settings;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Core.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Interfaces.Attributes;

using System;
using Prism.Commands;

namespace UI.BusinessLogic.ViewModels.Dialogs
{
    public class AddNewSettingsProfileViewModel:ViewBoss
    {
        /// <summary>
        /// Optional; when null, Apply only closes the dialog and opens no edit dialog.
        /// </summary>
        private readonly DelegateCommand<Guid?> _openEditDialogForNewProfile;
        private bool _validName;
        /// <summary>
        /// Current candidate name: set by InitializeName, replaced by user edits through
        /// OnUserChanged, and passed to the command in Apply.
        /// </summary>
        private string _nameValue;
        private readonly ICollectionNamedSettingsProfiles _profiles;
        private ITextValue _newName;
        
        /// <summary>
        /// Holds the settings passed in until Apply succeeds, then the profile the command created.
        /// </summary>
        public ISettingsProfile NewObject { get; private set; }
        
        public override string Title => PropertyStrings.NewSettingProfile;

        public AddNewSettingsProfileViewModel(IFacade facade, ISettingsProfile settings,
            ICollectionNamedSettingsProfiles profiles,
            string newName = null,
            DelegateCommand<Guid?> openDialogCommand = null) 
            : base(new WindowParameters(), facade: facade)
        {
            NewObject = settings;
            _profiles = profiles;
            _nameValue = newName;
            _openEditDialogForNewProfile = openDialogCommand;
            InitializeName();
        }

        /// <summary>
        /// Appends ".1", ".2" and so on until the collection accepts the name; if "X" and "X.1" are
        /// taken, the result is "X.2". The suffix always goes on the base name, never on the
        /// previous candidate.
        /// </summary>
        private void InitializeName()
        {
            if (_nameValue == null)
            {
                _nameValue = PropertyStrings.NewSettingProfile;
            }

            var i = 0;
            var chkName = _nameValue;
            while (!IsNameValid(chkName))
            {
                i++;
                chkName = _nameValue + "." + i.ToString();
            }

            _nameValue = chkName;
            // The chosen name passed IsNameValid, so the dialog starts out valid.
            ValidName = true;
        }

        private bool IsNameValid(string chk)
        {
            return _profiles.IsNewNameForProfileValid(chk);
        }

        public bool ValidName
        {
            get => _validName;
            set
            {
                if (_validName == value)
                {
                    return;
                }
                _validName = value;
                RaisePropertyChanged();
            }
        }

        [Refreshable]
        public ITextValue NewName
        {
            get
            {
                if (_newName == null)
                {
                    // Built once on first read; DataSource reads _nameValue lazily, so the box
                    // shows whichever name is current.
                    _newName = new TextValue(() => Facade, () => Strings.ProfileName, 
                                    DisplayPropertyTooltip.None)
                    {
                        DataSource = () => _nameValue,
                        ValidChange = input =>
                        {
                            // Blank or whitespace-only input is rejected before the collection is
                            // asked; a returned string is shown as the error, and null accepts the
                            // input.
                            if (string.IsNullOrWhiteSpace(input))
                            {
                                ValidName = false;
                                return Strings.Name_cannot_be_empty_;
                            }
                                
                            ValidName = IsNameValid(input);

                            if (!ValidName)
                            {
                                return string.Format(Strings.The_name___0___is_already_in_use_, input);
                            }

                            return null;
                        },
                        OnUserChanged = () =>
                        {
                            // Copies the edited text back so Apply creates the profile under the
                            // name the user typed.
                            _nameValue = _newName.BuildingValue;
                            return null;
                        }
                    };
                }

                return _newName;
            }
        }

        public System.Windows.Input.ICommand Apply => new AsyncDelegateCommand(async _ =>
            {
                var cmd = new AddNewSettingsProfileCommand(Facade, NewObject, _nameValue,
                    _profiles, false);
                await cmd.Run();
                // NewObject is replaced with the created profile only when the run ended without
                // an exception.
                if (cmd.LastException == null)
                {
                    NewObject = cmd.NewSettingsProfile;
                    ValidName = true;
                }

                ForceClose();
                
                // Checked after ForceClose, so the edit dialog is opened once this one is gone.
                if (ValidName)
                {
                    _openEditDialogForNewProfile?.Execute(NewObject.Id);
                }
            });

        public System.Windows.Input.ICommand Cancel => new AsyncDelegateCommand(async _ =>
        {
            // Leaves ValidName false, so code reading it after the dialog closes can tell that it
            // was cancelled.
            ValidName = false;
            ForceClose();

        });
    }
}
