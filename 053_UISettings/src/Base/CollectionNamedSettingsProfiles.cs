/*
 * Holds every saved settings profile of one settings type, keyed by Guid, and tracks which one is
 * active. Three stores must stay in step: _profileIds gives the order, _profiles holds the objects
 * and _profileNames holds a name function for each id. Every add, remove and clear touches all
 * three. Role-based profiles resolve their names from localized strings each time they are asked,
 * while custom profiles keep a fixed string. Changing methods raise ProfilesChangedEvent, and
 * SaveChanges writes the whole collection through Serialize, which the serializer constructor
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;

namespace UI.Settings.Base
{
    /// <summary>
    /// Schema 1 stores the active profile by Guid; the reading constructor treats a saved schema of
    /// 0 as the older layout that stored the active name instead.
    /// </summary>
    [Blur("CollectionNamedSettingsProfiles", 1)]
    public class CollectionNamedSettingsProfiles : Interfaces.Settings.ICollectionNamedSettingsProfiles, IBlurSerializable
    {
        /// <summary>
        /// Active indexes _profiles with this id, so it must name a profile that is present or
        /// Active throws KeyNotFoundException.
        /// </summary>
        private Guid _activeProfileId;
        public event EventHandler<Interfaces.Settings.ISettingsProfilesChangedArgs> ProfilesChangedEvent;
        /// <summary>
        /// Raises the change event. The args say whether the active profile changed (NewActive),
        /// whether one profile's values changed (ProfileValuesChanged) or whether the set of
        /// profiles changed (RepositoryChanged).
        /// </summary>
        private void OnRepositoryChanged(SettingsProfilesChangedArgs args)
        {
            ProfilesChangedEvent?.Invoke(this, args);
        }

        /// <summary>
        /// Writes the active id as 16 bytes, then a name-to-profile map. Names are resolved now, so
        /// role profiles are stored under their current translated text. Two profiles resolving to
        /// the same name would make Dictionary.Add throw.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write<byte[]>(_activeProfileId.ToByteArray());
            var namedProfiles = new Dictionary<string, ISettingsProfile>();
            foreach (var profileId in _profileIds)
            {
                namedProfiles.Add(_profileNames[profileId](), _profiles[profileId]);
            }

            s.WriteDictionaryStringOb<ISettingsProfile>(namedProfiles);
        }

        /// <summary>
        /// Keeps insertion order, which the dictionaries do not promise; every loop over profiles
        /// walks this list.
        /// </summary>
        private readonly List<Guid> _profileIds = new List<Guid>();

        //We want translated names to the View, but we want to access internally with the untranslated name, so we will store a Dictionary of Profile ID to Name Fuc<string> that must return the right name.
        private readonly Dictionary<Guid, Func<string>> _profileNames = new Dictionary<Guid, Func<string>>();

        //Internally keep a collection of profiles; this way we have full control on how/when/where these things get saved more precisely.
        private readonly Dictionary<Guid,ISettingsProfile> _profiles = new Dictionary<Guid, ISettingsProfile>();

        protected CollectionNamedSettingsProfiles(BlurSerializer s)
        {
            string activeName = null;

            // A saved schema above 0 means the active Guid was written; otherwise the active name
            // was written and is matched below as profiles are read.
            if (s.GetSavedSchema<CollectionNamedSettingsProfiles>(this) > 0)
            {
                _activeProfileId = new Guid(s.ReadArray<byte>());
            }
            else
            {
                activeName = s.ReadString();
            }

            foreach (var (name,settings) in s.ReadDictionaryStringOb<ISettingsProfile>())
            {
                // The id comes from the profile itself, not from the dictionary key, which is only
                // its name.
                var profileId = settings.Id;
                _profileIds.Add(profileId);
                _profiles.Add(profileId, settings);
                
                // The closure captures this iteration's profileId, so each role profile looks up
                // its own role.
                Func<string> profileName = () => GetTranslatedProfileName(profileId);
                if (settings.ProfileRole == SettingsProfileRole.None)
                {
                    //If we could not find a role, then we may have a custom user profile that should have those special properties, so use the serialized name.
                    profileName = () => name;
                }

                _profileNames.Add(profileId, profileName);

                // Only used for schema 0 data: the first profile whose resolved name equals the
                // saved active name becomes active.
                if (activeName!=null && profileName() == activeName)
                {
                    _activeProfileId = settings.Id;
                }
            }

        }


        /// <summary>
        /// Rejects null or whitespace, then compares upper-cased names, skipping the profile being
        /// renamed. Example: with "Mine" present, "MINE" is rejected, but renaming "Mine" itself to
        /// "mine" is allowed.
        /// </summary>
        public bool IsNewNameForProfileValid(string name, ISettingsProfile profile = null)
        {
            if (String.IsNullOrWhiteSpace(name))
                return false;
            var upperCaseExistingNames = new List<string>();
            foreach (var id in _profileIds)
            {
                if (profile != null && profile.Id == id)
                    continue;
                if (_profileNames.TryGetValue(id, out var namedItem))
                {
                    upperCaseExistingNames.Add(namedItem().ToUpper());
                }
            }

            //Only add if this is not a name in our list.
            return !(upperCaseExistingNames.Contains(name.ToUpper()));
        }
        
        public CollectionNamedSettingsProfiles(Type type)
        {
            FillWithFactoryDefaults(type);
        }

        /// <summary>
        /// The nonpublic-constructor flag lets types without a public parameterless constructor be
        /// created. The instance is used only to read its FactoryDefaults list. Active works
        /// afterwards only if one of those profiles carries the FactoryDefaults role id.
        /// </summary>
        private void FillWithFactoryDefaults(Type type)
        {
            if (!(Activator.CreateInstance(type, true) is ISettingsProfile settings))
            {
                throw new InvalidOperationException("Cannot create Settings Profiles for object type " + type + "; does not implement ISettingsProfiles.");
            }

            foreach (var factoryDefaultSettings in settings.FactoryDefaults)
            {
                var profileId = factoryDefaultSettings.Id;
                _profileIds.Add(profileId);
                _profiles.Add(profileId, factoryDefaultSettings);
                _profileNames.Add(profileId, () => GetTranslatedProfileName(profileId));
            }

            //The active profile has to be one that came from the Factory Standard profiles. Tell the profile that it is the active one.
            _activeProfileId = SettingsProfiles.RoleId(SettingsProfileRole.FactoryDefaults);
        }

        /// <summary>
        /// Builds (name, profile, isActive) for each id, then sorts by role number with custom
        /// (None) profiles forced last by int.MaxValue, and by name within a role. A new list is
        /// built on every read.
        /// </summary>
        public List<(string, ISettingsProfile, bool)> AvailableProfileDetails {
            get
            {
                var profileDetails = new List<(string name, ISettingsProfile profile, bool isActive)>();
                foreach (var profileId in _profileIds)
                {
                    profileDetails.Add((_profileNames[profileId](), _profiles[profileId], profileId == _activeProfileId));
                }

                //Custom Profiles have a role of None, define the order so Factory Default are first, Context Ones are next and user defined are at the end.
                return profileDetails.OrderBy(p=>p.profile.ProfileRole == SettingsProfileRole.None ? int.MaxValue : (int) p.profile.ProfileRole).ThenBy(p => p.name).ToList();
            }

        }

        /// <summary>
        /// The new collection starts with its own factory defaults. Each old profile is converted
        /// and added as an edit copy under its old name. AddNewProfile rejects names already
        /// present, so a converted role profile whose name matches a new factory profile is not
        /// added. A profile that is not TSettingsType throws InvalidCastException.
        /// </summary>
        public Interfaces.Settings.ICollectionNamedSettingsProfiles Convert<TSettingsType, TNewSettingsType>(Func<TSettingsType, TNewSettingsType> convertToNewType) where TSettingsType : ISettingsProfile where TNewSettingsType : ISettingsProfile
        {

            CollectionNamedSettingsProfiles newProfileCollection = new CollectionNamedSettingsProfiles(typeof(TNewSettingsType));
            foreach (var profile in AvailableProfileDetails)
            {
                var newType = convertToNewType((TSettingsType) profile.Item2);

                newProfileCollection.AddNewProfile(newType, profile.Item1, profile.Item3, true);
            }

            return newProfileCollection;
        }

        //When a client asks for the ACTIVE settings, they don't care what they are, just return whichever one is marked as active.
        public ISettingsProfile Active => _profiles[_activeProfileId];

        public ISettingsProfile GetCopyOfProfile(Guid id)
        {
            // An unknown id leaves original null, so the method returns null instead of throwing.
            _profiles.TryGetValue(id, out var original);
            return original?.MakeCopy();
        }

        /// <summary>
        /// An unknown id throws and raises no event; the event is raised only after the id has been
        /// switched.
        /// </summary>
        public void MakeActive(Guid id)
        {
            if (_profileIds.Contains(id))
            {
                _activeProfileId = id;
            }
            else
            {
                throw new ArgumentException($"Attempted to make profile {id} of type {Active.GetType()} active, but ID is not in repository.");
            }

            OnRepositoryChanged(new SettingsProfilesChangedArgs {NewActive = id});
        }

        /// <summary>
        /// Strings are read at call time, so a change of language shows on the next read. Custom
        /// profiles and unknown ids get an empty string.
        /// </summary>
        private string GetTranslatedProfileName(Guid id)
        {
            if (!_profiles.TryGetValue(id, out var profile))
                return string.Empty;

            switch (profile.ProfileRole)
            {
                case SettingsProfileRole.FactoryDefaults:
                    return Localization.PropertyStrings.FactoryDefaults;
                case SettingsProfileRole.Speedy:
                    return Localization.Strings.FastAndSmoothed;
                case SettingsProfileRole.Detailed:
                    return Localization.Strings.Detailed;
                case SettingsProfileRole.BuildingView:
                    return Localization.BuildingStrings.Minimal;
                case SettingsProfileRole.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only custom profiles may change. An id not in the collection returns false without an
        /// event. Otherwise the values are applied onto the stored instance, which stays in place.
        /// </summary>
        public bool SaveChangesToProfile(ISettingsProfile newSettings)
        {
            if (newSettings.ProfileRole != SettingsProfileRole.None)
            {
                throw new InvalidOperationException($"Attempting to change a Factory Default profile is not allowed; Profile Type: {newSettings.GetType()}, Role + {newSettings.ProfileRole}" );
            }

            if (!_profiles.TryGetValue(newSettings.Id, out var savedSettings))
            {
                return false;
            }

            savedSettings.Apply(newSettings);
            OnRepositoryChanged(new SettingsProfilesChangedArgs { ProfileValuesChanged = savedSettings.Id });
            return true;
        }

        /// <summary>
        /// Custom profiles only. An invalid name returns false and raises no event. The name
        /// function is swapped for a fixed string.
        /// </summary>
        public bool RenameProfile(ISettingsProfile profile, string newName)
        {
            if (profile.ProfileRole != SettingsProfileRole.None)
            {
                throw new InvalidOperationException($"Attempting to rename a Factory Default profile is not allowed; Profile Type: {profile.GetType()}");
            }
            
            if (!IsNewNameForProfileValid(newName, profile))
            {
                return false;
            }

            _profileNames[profile.Id] = () => newName;
            OnRepositoryChanged(new SettingsProfilesChangedArgs { RepositoryChanged = true });
            return true;
        }

        public void RestoreFactoryDefaults()
        {
            // The caller is told of a new active profile only if the factory default was not
            // active; otherwise NewActive is null.
            var resetActiveProfileId = Active.ProfileRole != SettingsProfileRole.FactoryDefaults;
            // Must be read before the clears below, because Active looks up _profiles and fails
            // once it is empty.
            var type = Active.GetType();
            _profiles.Clear();
            _profileNames.Clear();
            _profileIds.Clear();
            // Every custom profile is discarded; only the type's factory profiles come back.
            FillWithFactoryDefaults(type);
            OnRepositoryChanged(new SettingsProfilesChangedArgs { RepositoryChanged = true, NewActive = resetActiveProfileId ? _activeProfileId : null});
        }

        /// <summary>
        /// Role profiles are left alone and an empty string is returned. A non-blank name is
        /// searched for with an exact, case-sensitive match and overrides settings.Id; if no name
        /// matches, settings.Id is kept. The name is returned so the caller can show it.
        /// </summary>
        public string DeleteProfile(ISettingsProfile settings, string name = "")
        {
            if (settings.ProfileRole != SettingsProfileRole.None)
            {
                return string.Empty;
            }

            var id = settings.Id;
            if (!string.IsNullOrWhiteSpace(name))
            {
                foreach (var itemId in _profileIds)
                {
                    if (_profileNames.TryGetValue(itemId, out var itemName))
                    {
                        if (itemName() == name)
                        {
                            id = itemId;
                            break;
                        }
                    }
                }
            }
            else
            {
                if (_profileNames.TryGetValue(id, out var itemName))
                {
                    name = itemName();
                }
            }

            var activeProfileDeleted = _activeProfileId == id;
            // Deleting the active profile falls back to the factory defaults id.
            if (activeProfileDeleted)
            {
                _activeProfileId = SettingsProfiles.RoleId(SettingsProfileRole.FactoryDefaults);
            }

            _profileNames.Remove(id);
            _profiles.Remove(id);
            _profileIds.Remove(id);

            // Removing an id that is not present changes nothing, but the event is still raised.
            OnRepositoryChanged(new SettingsProfilesChangedArgs { RepositoryChanged = true, NewActive = activeProfileDeleted? _activeProfileId : null});
            return name;
        }

        /// <summary>
        /// Throws if no profile has the FactoryDefaults role id. Otherwise that profile's values
        /// are applied to every profile whose resolved name equals the localized factory defaults
        /// text, including itself. No event is raised.
        /// </summary>
        public void ResetFactoryDefaultsOnFactoryDefaults()
        {
            if (!_profiles.TryGetValue(SettingsProfiles.RoleId(SettingsProfileRole.FactoryDefaults), out var factoryDefaults))
            {
                throw new InvalidOperationException($"Factory defaults not found in Repository for Profile Type {Active.GetType()}");
            }

            foreach (var profileId in _profileIds)
            {
                if (_profileNames.TryGetValue(profileId, out var namedItem))
                {
                    if (namedItem() == Localization.PropertyStrings.FactoryDefaults)
                    {
                        _profiles[profileId].Apply(factoryDefaults);
                    }
                }
            }
        }

        public int MergeProfiles(Interfaces.Settings.ICollectionNamedSettingsProfiles collection, bool useMergedActiveProfile = false)
        {
            var numMerged = 0;
            
            foreach (var incomingProfile in collection.AvailableProfileDetails)
            {
                var newName = incomingProfile.Item1;
                // An incoming profile is skipped when an existing one has equal values and is
                // either a role profile or a custom profile with the same name.
                if (!_profiles.Values.Any(p => p.IsProfileEqual(incomingProfile.Item2) && (_profiles[p.Id].ProfileRole != SettingsProfileRole.None  || _profileNames[p.Id]() == newName)))
                {
                    //Mark the name as imported if this name already exists in this collection
                    if (_profileNames.Values.Any(name => name().ToUpper().Equals(newName.ToUpper())))
                    {
                        // A name already in use, ignoring case, is wrapped with the _0_Imported_
                        // format.
                        newName = string.Format(Localization.Strings._0_Imported_, newName);
                    }

                    //Every profile must have a unique name; use a ".n" on the end of the name if this name is already in use
                    var nextAvailableIndex = 0;
                    var tempValue = newName;
                    // If the name is still taken, a suffix is added. Example: when both the
                    // formatted name and its ".1" form exist, the loop tries ".1", then ".2", and
                    // stops at the first free one.
                    while (!IsNewNameForProfileValid(tempValue))
                    {
                        nextAvailableIndex++;
                        tempValue = newName + "." + nextAvailableIndex;
                    }

                    //The Settings profile needs to be edited to change its Unique ID to a new one so it can be added to this collection.
                    var copyForMerge = incomingProfile.Item2.CreateCopyForEdit();

                    _profileIds.Add(copyForMerge.Id);
                    // tempValue is declared inside the loop body, so each lambda captures the name
                    // of its own merged profile.
                    _profileNames.Add(copyForMerge.Id, () => tempValue);
                    _profiles.Add(copyForMerge.Id, copyForMerge);

                    // The active id moves only if the incoming profile was active there and the
                    // caller asked for it.
                    if (incomingProfile.Item3 && useMergedActiveProfile)
                    {
                        _activeProfileId = copyForMerge.Id;
                    }

                    numMerged++;
                }
            }

            // Raised once even when nothing was merged. NewActive is null even if the active
            // profile changed.
            OnRepositoryChanged(new SettingsProfilesChangedArgs { NewActive = null, RepositoryChanged = true});

            return numMerged;
        }

        public ISettingsProfile AddNewProfile(ISettingsProfile settings, string name, bool makeActive, bool createAsCopyForEdit = true)
        {
            // Empty, whitespace or duplicate names (ignoring case) return null and leave the
            // collection unchanged.
            if (string.IsNullOrEmpty(name) || !IsNewNameForProfileValid(name))
            {
                return null;
            }
            
            //The settings profile that came in is copied for editing so it gets its own ID, unless asked to add it as it is.
            var profileToAdd = createAsCopyForEdit ? settings.CreateCopyForEdit() : settings;

            _profileIds.Add(profileToAdd.Id);
            _profiles.Add(profileToAdd.Id, profileToAdd);
            _profileNames.Add(profileToAdd.Id, () => name);

            if (makeActive)
            {
                _activeProfileId = profileToAdd.Id;
            }

            OnRepositoryChanged(new SettingsProfilesChangedArgs { NewActive = makeActive ? _activeProfileId : null, RepositoryChanged = true});

            // Returns the instance actually stored, which is the copy unless createAsCopyForEdit
            // is false.
            return profileToAdd;
        }

        public void PushSettingsIntoBuilding(Interfaces.Data.IFacade facade)
        {
            // Only the active profile is handed to the building's settings bucket.
            facade.Building.SettingsBucket.SetSettings(Active);
        }

        //The facade is optional so that profile changes can be saved without pushing them into the building.
        public void SaveChanges(Interfaces.Data.IFacade facade = null)
        {
            if (facade != null)
            {
                PushSettingsIntoBuilding(facade);
            }
      
            // One file per settings type, named after the active profile's type with an .isp
            // extension. FileMode.Create replaces any existing file.
            using (var fileStreamWithRetry = new SafeFileStreamWithRetry(SettingsProfilesRepository.ProfilesFilePath+$"{Active.GetType().Name}" + ".isp", FileMode.Create, FileAccess.ReadWrite, FileShare.None, 3000))
            {
                // If the stream could not be opened, nothing is written and no error is raised.
                if (fileStreamWithRetry.Stream != null)
                {
                    BlurSerializer.Serialize(fileStreamWithRetry.Stream, this, false);
                }
            }
        }
    }
}
