/*
 * Saves and loads one settings object per type, plus an optional name marker, as a BlurSerializer
 * file under Globals.SettingsFilePath. Both entry points build the path through BuildFileName, so
 * a save and a later retrieve with the same type and marker use the same file. Failures are logged
 * and reported through the bool result rather than thrown. Under unit tests neither method touches
 * the disk.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace UI.Settings.Base
{
    public static class JsonSettingsManager
    {
        private static readonly ILogIt Logger = LogItFactory.Instance.GetLogger("Settings");

        /// <summary>
        /// Returns true after a write, and also under unit tests. Returns false when the file
        /// exists and overwrite is false, when the old file cannot be deleted, or on any other
        /// error. fileExistsAlready reports whether the file was there before the call.
        /// </summary>
        public static bool SaveSettings<TSettingsClass>(TSettingsClass settingsObject, out bool fileExistsAlready, string nameMarker = null, bool overwrite = true)
            where TSettingsClass : class, IBlurSerializable, ISettingsSchema
        {
            fileExistsAlready = false;
            if (Globals.InUnitTest)
                return true;
            
            try
            {
                var fileName = BuildFileName<TSettingsClass>(nameMarker);
                fileExistsAlready = File.Exists(fileName);
                if (fileExistsAlready && !overwrite)
                    return false;

                // An existing file is deleted before the new write. The directory is only checked
                // and created when no file existed, since an existing file means its folder is
                // already present.
                if (fileExistsAlready)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Error deleting settings file " + fileName + ".", e);
                        return false;
                    }
                }
                else
                {
                    var path = Path.GetDirectoryName(fileName);
                    if (!Directory.Exists(path))
                        Directory.CreateDirectory(path);
                }

                // FileShare.None blocks any other open of the file until the stream closes after
                // serialization.
                using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                    BlurSerializer.Serialize(file, settingsObject);

                return true;
            }
            catch (Exception e)
            {
                Logger.Error($"Error saving settings file for settings class={typeof(TSettingsClass).Name}, nameMarker={nameMarker}.", e);
                return false;
            }
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        public static bool RetrieveSettings<TSettingsClass>(out TSettingsClass settingsObject,
                                                            string nameMarker = null)
            where TSettingsClass : class, IBlurSerializable, ISettingsSchema, new()
        {
            // Under unit tests, fresh defaults are handed back with false, as if no file existed.
            if (Globals.InUnitTest)
            {
                settingsObject = new TSettingsClass();
                return false;
            }

            settingsObject = null;

            try
            {
                var fileName = BuildFileName<TSettingsClass>(nameMarker);
                if (File.Exists(fileName))
                {
                    using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                        settingsObject = (TSettingsClass)BlurSerializer.Deserialize(file, usingResolver: true) ?? new TSettingsClass();
                    return true;
                }

                // With no file, the result is defaults and false. OverwriteSettingsProfile reads
                // false as IsNew.
                settingsObject = new TSettingsClass();
                return false;
            }
            catch (Exception e)
            {
                // On a read error, defaults are returned and the file is left in place, whereas
                // SettingsManager deletes it.
                Logger.Error($"Error retrieving settings file for settings class={typeof(TSettingsClass).Name}, nameMarker={nameMarker}.", e);
                settingsObject = new TSettingsClass();
                return false;
            }
        }

        static readonly ILogIt logger = LogItFactory.Instance.GetLogger("JsonSettingsManager");

        public static string BuildFileName<TSettingsClass>(string nameMarker = null)
            where TSettingsClass : class
        {
            const string extension = ".settings";
            string filename;
            // For a type named Foo with marker "A", the name is ".Foo.A.settings". A null or
            // whitespace marker gives ".Foo.settings".
            if (!string.IsNullOrWhiteSpace(nameMarker)) filename = $".{typeof(TSettingsClass).Name}.{nameMarker}{extension}";
            else filename = $".{typeof(TSettingsClass).Name}{extension}";

            return Path.Combine(Globals.SettingsFilePath, filename);
        }
    }
}
