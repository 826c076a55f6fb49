using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Logging;

namespace UI.Settings.Base
{
    /// <summary>
    /// The second argument is the saved schema version; the constructor below upgrades any
    /// repository saved with a lower number, so raise it together with a new upgrade step.
    /// </summary>
    [Blur("SettingsProfilesRepository", 4)]
    public class SettingsProfilesRepository : Interfaces.Settings.ISettingsProfilesRepository, IBlurSerializable
    {
        private static readonly ILogIt _logger = LogItFactory.Instance.GetLogger("SettingsProfilesRepository");

        private GarsaliaInterlockerToken _token = new GarsaliaInterlockerToken();

        /// <summary>
        /// This is the collection of all available settings profiles that were stored in the settings profiles directory. The key to the
        /// collection is the Type of setting object that all profiles correspond to.
        /// </summary>
        private readonly Dictionary<Type, Interfaces.Settings.ICollectionNamedSettingsProfiles> _allAvailableProfiles = new Dictionary<Type, Interfaces.Settings.ICollectionNamedSettingsProfiles>();

        private SettingsProfilesRepository(Dictionary<Type, Interfaces.Settings.ICollectionNamedSettingsProfiles> dictionary)
        {
            _allAvailableProfiles = dictionary;
        }

        protected SettingsProfilesRepository(BlurSerializer s)
        {
            var savedVersion = s.GetSavedSchema(typeof(SettingsProfilesRepository));
             var   allAvailableProfiles = s.ReadDictionaryValueOb<Dictionary<int, Interfaces.Settings.ICollectionNamedSettingsProfiles>, int, Interfaces.Settings.ICollectionNamedSettingsProfiles>();
            // Entries are saved keyed by the Blur id of the settings type and mapped back to a
            // Type here through the serializer's table of serializable types.
            _allAvailableProfiles = allAvailableProfiles.ToDictionary(entry => s.SerializableTypes[entry.Key], entry => entry.Value) ;
            //Code Cleanup - April 2022
            //Going forwards we are changing Colorizer settings to become WorkingColorizerSettings. We need to change the Colorizer version in existing
            //user repositories to the new type.
            if (savedVersion < 1)
            {
                // Files older than version 1 hold Colorizer profiles; they are rebuilt as
                // WorkingColorizerSettings and re-keyed under that type.
                ConvertLegacyColorizerSettingsProfile();
            }

            //Repositories of version 1 hold DynamicColorizerSettings, so convert them to WorkingColorizerSettings.
            if (savedVersion == 1)
            {
                // Only version 1 holds DynamicColorizerSettings, so this conversion runs for that
                // version alone.
                ConvertDynamicColorizerSettingsProfile();
            }

            // This runs after the conversions above, so colorizer collections converted from
            // versions 0 or 1 also get the new factory default values.
            if (savedVersion < 3 && _allAvailableProfiles.TryGetValue(typeof(WorkingColorizerSettings), out var colorizerProfiles))
            {
                //Ensure the FactoryDefaults profile WorkingColorizerSettings use the new WorkingColorizerSettings FactoryDefaults values.
                ((CollectionNamedSettingsProfiles)colorizerProfiles).ResetFactoryDefaultsOnFactoryDefaults();

            }

            if (savedVersion < 4)
            {
                foreach ( var profileCollection in _allAvailableProfiles.Values )
                {
                    foreach (var (name,profile,isActive) in profileCollection.AvailableProfileDetails)
                    {
                        // From version 4 on, profiles that match the first factory default are
                        // dropped; DeleteProfile leaves role profiles in place, so only user
                        // profiles go.
                        if (profile.IsProfileEqual(profile.FactoryDefaults[0]))
                        {
                            // The name is passed so the profile is found by name; the details list
                            // is a fresh copy, so removing during the loop is allowed.
                            profileCollection.DeleteProfile(profile, name);
                        }
                    }
                }
            }

        }

        public void Serialize(BlurSerializer s)
        {
            var profilesById = new Dictionary<int, Interfaces.Settings.ICollectionNamedSettingsProfiles>();
            // Every settings type stored must carry a BlurAttribute; its Id becomes the saved key,
            // and two types with the same Id make Add throw.
            foreach (var (type, profiles) in _allAvailableProfiles)
            {
                var blurAttribute = type.GetCustomAttribute<BlurAttribute>();
                profilesById.Add(blurAttribute.Id, profiles);
            }

            s.WriteDictionaryValueOb<int, Interfaces.Settings.ICollectionNamedSettingsProfiles>(profilesById);
        }

        public void UseLegacyRepositoryFromAppSettings(SettingsProfilesRepository legacyRepository)
        {
            // Each legacy collection is merged into the shared Instance rather than this object,
            // and the merged active profile wins.
            foreach (var (key, value) in legacyRepository._allAvailableProfiles)
            {
                if (!Instance._allAvailableProfiles.TryGetValue(key, out var profile))
                {
                    profile = new CollectionNamedSettingsProfiles(key);
                    Instance._allAvailableProfiles.Add(key, profile);
                }

                profile.MergeProfiles(value, true);
                // Saving here writes each merged collection to its own file right away.
                profile.SaveChanges();
            }
        }

        private void ConvertLegacyColorizerSettingsProfile()
        {
            // Converted profiles are created with the FactoryDefaults role.
            Func<GARSALIA.Core.Colorizer, GARSALIA.Core.WorkingColorizerSettings> ToColorizerSettings = f => new GARSALIA.Core.WorkingColorizerSettings(StopCreationMethod.Unspecified, GARSALIA.Core.ColorizerStyleToColorizerSettingsConverter.Convert(f), new FixedColorizerSettings(), SettingsProfileRole.FactoryDefaults)
            {
            };

            if (_allAvailableProfiles.TryGetValue(typeof(GARSALIA.Core.Colorizer), out var profiles))
            {
                var convertedToNewSettingType = ((CollectionNamedSettingsProfiles) profiles).Convert(ToColorizerSettings);
                _allAvailableProfiles.Remove(typeof(GARSALIA.Core.Colorizer));
                _allAvailableProfiles.Add(typeof(GARSALIA.Core.WorkingColorizerSettings), convertedToNewSettingType);
            }
        }

        private void ConvertDynamicColorizerSettingsProfile()
        {
            Func<GARSALIA.Core.DynamicColorizerSettings, GARSALIA.Core.WorkingColorizerSettings> ToColorizerSettings = f => new GARSALIA.Core.WorkingColorizerSettings(StopCreationMethod.Unspecified, f, new FixedColorizerSettings(), SettingsProfileRole.FactoryDefaults)
            {
            };

            if (_allAvailableProfiles.TryGetValue(typeof(GARSALIA.Core.DynamicColorizerSettings), out var profiles))
            {
                var convertedToNewSettingType = ((CollectionNamedSettingsProfiles)profiles).Convert(ToColorizerSettings);
                _allAvailableProfiles.Remove(typeof(GARSALIA.Core.DynamicColorizerSettings));
                _allAvailableProfiles.Add(typeof(GARSALIA.Core.WorkingColorizerSettings), convertedToNewSettingType);
            }
        }

        //This is what the code will always get back when it calls Get for Settings Profiles Repository.
        public static SettingsProfilesRepository Instance { get; }

        //This is the path that all settings profile files will be saved to in the settings directory. They will be saved
        //with the file extension isp.
        public static readonly string ProfilesFilePath;

        /// <summary>
        /// Runs once, before Instance is first used: it loads every file in the profiles folder,
        /// and a file that can't be opened or read is skipped.
        /// </summary>
        static SettingsProfilesRepository()
        {
            ProfilesFilePath = Globals.SettingsFilePath + @"\Profiles\";
            Directory.CreateDirectory(ProfilesFilePath);
            string[] fileNames = Directory.GetFiles(ProfilesFilePath);
            var allAvailableProfiles = new Dictionary<Type, Interfaces.Settings.ICollectionNamedSettingsProfiles>();
            foreach (string file in fileNames)
            {
                try
                {
                    // Reading retries for up to 3000 and shares read/write access, so a file that
                    // another process is writing can still be read.
                    using var fileStreamWithRetry = new SafeFileStreamWithRetry(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 3000);
                    if (fileStreamWithRetry.Stream == null)
                    {
                        _logger.Warn($"Unable to access File {file} for reading");
                        continue;
                    }
                    //OJO: Do not allow this method to serialize encrypted, settings profiles are stored as class objects that can be deserialized from
                    //file to file.
                    var deserializedObject = BlurSerializer.Deserialize(fileStreamWithRetry.Stream, false, null, null, true) as Interfaces.Settings.ICollectionNamedSettingsProfiles;
                    //Don't add profiles created new in the current release to the existing repository if they don't exist.
                    if (!RequireNewProfileCollection(deserializedObject))
                    {
                        var settingType = deserializedObject.Active.GetType();
                        // The key is the runtime type of the active profile; a second file with
                        // the same type makes Add throw, and that file is logged and skipped.
                        allAvailableProfiles.Add(settingType, deserializedObject);
                    }

                }
                catch (Exception e)
                {
                    //Just ignore any file that can't be deserialized.
                    _logger.Warn($"File {file} could not be successfully deserialized as a CollectionNamedSettingsProfiles object - ", e);
                }

            }

            Instance = new SettingsProfilesRepository(allAvailableProfiles);
        }

        /// <summary>
        /// Returns true when the saved role profiles don't match the current factory defaults in
        /// number. For example, 3 saved role profiles against 4 defaults gives true. A null
        /// FactoryDefaults counts as 0.
        /// </summary>
        private static bool RequireNewProfileCollection(Interfaces.Settings.ICollectionNamedSettingsProfiles profiles)
        {
            var existingProfileIdCnt = profiles.Active.FactoryDefaults?.Count ?? 0;
            var idCnt =  profiles.AvailableProfileDetails.Select(apd => apd.Item2).Count(s => s.ProfileRole != SettingsProfileRole.None);
          
            return existingProfileIdCnt != idCnt;
        }

        /// <summary>
        /// This method returns the available settings profiles for a given type of settings object that implements ISettingsProfile such as FlatFrameSettings. If there
        /// are no available profiles saved by the user for the type, the collection is created with default factory settings and returned. Every settings type that wants to
        /// provide profiles must create a default profile that implements ISettingsProfile to make this work.
        /// </summary>
        public Interfaces.Settings.ICollectionNamedSettingsProfiles GetAvailableProfiles(Type type)
        {
            //The object that passed in must be derived from ISettingsProfile for this to work. Return null otherwise.
            var profileType = typeof(ISettingsProfile);
            if (!profileType.IsAssignableFrom(type))
                return null;
            
            // The lock guards the dictionary, which both this method and PushSettingsIntoBuilding
            // use.
            using (new GarsaliaInterlocker(ref _token))
            {
                if (!_allAvailableProfiles.TryGetValue(type, out var profiles))
                {
                    profiles = new CollectionNamedSettingsProfiles(type);
                    _allAvailableProfiles.Add(type, profiles);
                    // A new collection is written to disk straight away, so its file exists from
                    // the first time it is asked for.
                    profiles.SaveChanges();
                }

                return profiles;
            }
        }

        //Pushes the active profile of every collection of settings profiles into the Building.
        public void PushSettingsIntoBuilding(Interfaces.Data.IFacade facade)
        {
            using (new GarsaliaInterlocker(ref _token))
            {
                foreach (var profile in _allAvailableProfiles.Values)
                {
                    profile.PushSettingsIntoBuilding(facade);
                }
            }
        }
    }
}
