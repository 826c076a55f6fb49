/*
 * Saves and loads BlurSerializer settings files in a fixed folder chain under the user's
 * ApplicationData folder, one file per type and optional name marker. Saving writes a side file
 * with a ".new" suffix first, then replaces the old file with it, so a failed serialization leaves
 * the previous settings intact. Loading switches off the IoC assembly resolver's ExitOnError for
 * the duration of the read and deletes a file that throws while being read. Errors are logged at
 * Debug level and reported as false.
 */
using System;
using System.IO;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.Injection;

namespace UI.Settings.Base
{
    public static class SettingsManager
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SettingsManager");

        /// <summary>
        /// Returns true once the new file is in place, and also under unit tests. Returns false
        /// when the file exists and overwrite is false, when the old file cannot be deleted, or on
        /// any error.
        /// </summary>
        public static bool SaveSettings<TSettingsClass>(TSettingsClass settingsObject, out bool fileExistsAlready, string nameMarker = null, bool overwrite = true) 
            where TSettingsClass : class, IBlurSerializable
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

                // The folder is only created when no file existed, since an existing file implies
                // its folder is present.
                if (fileExistsAlready == false && Directory.Exists(Path.GetDirectoryName(fileName)) == false)
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                // Serializing into fileName + ".new" means an exception here leaves the current
                // settings file untouched.
                using (var file = new FileStream(fileName + ".new", FileMode.Create, FileAccess.Write, FileShare.None))
                    BlurSerializer.Serialize(file, settingsObject);
                // The old file must be gone before the move, because File.Move(string, string)
                // throws when the destination exists.
                if (fileExistsAlready)
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception e)
                    {
                        logger.Debug("Error deleting settings file " + fileName, e);
                        // Returning here leaves the ".new" file on disk. The next save truncates
                        // it through FileMode.Create.
                        return false;
                    }
                }
                File.Move(fileName + ".new", fileName);
                return true;
            }
            catch (Exception e)
            {
                logger.Debug("Error saving settings file for settings class=" + typeof(TSettingsClass).Name + ", nameMarker=" + nameMarker, e);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the file exists and deserializes to a non-null object. In every
        /// other case the caller gets new defaults and false.
        /// </summary>
        public static bool RetrieveSettings<TSettingsClass>(out TSettingsClass settingsObject, string nameMarker = null)
            where TSettingsClass : class, IBlurSerializable, new()
        {
            if (Globals.InUnitTest)
            {
                settingsObject = new TSettingsClass();
                return false;
            }

            // The resolver may be absent, so both this change and the later reset are guarded by a
            // null check.
            var resolver = UI.Injection.IoC.GetInstance<IAssemblyResolver>();
            if (resolver != null) 
                resolver.ExitOnError = false;
            try
            {
                var fileName = BuildFileName<TSettingsClass>(nameMarker);
                if (File.Exists(fileName))
                {
                    using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                        settingsObject = (TSettingsClass)BlurSerializer.Deserialize(file, usingResolver: true);
                    // A null result falls through to defaults and false. The JSON manager instead
                    // returns true in this case.
                    if (settingsObject != null)
                        return true;
                }

                settingsObject = new TSettingsClass();
                return false;
            }
            catch (Exception)
            {
                // Something has gone wrong. Remove the file so that this does not happen again.
                try
                {
                    // Any load error deletes the file, so the next load starts from defaults
                    // instead of failing again. A failed delete is swallowed and still yields
                    // defaults.
                    var fileName = BuildFileName<TSettingsClass>(nameMarker);
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                }
                catch
                {
                    settingsObject = new TSettingsClass();
                    return false;
                }

                settingsObject = new TSettingsClass();
                return false;
            }
            finally
            {
                // Runs after every path, including the early returns, and sets the flag to true
                // rather than to whatever value it had before the load.
                if (resolver != null)
                    resolver.ExitOnError = true;
            }
        }

        private static string BuildFileName<TSettingsClass>(string nameMarker = null)
            where TSettingsClass : class
        {
            const string extension = ".settings";
            string filename;
            // For a type named Foo with marker "A", the name is ".Foo.A.settings". A null or
            // whitespace marker gives ".Foo.settings".
            if (!string.IsNullOrWhiteSpace(nameMarker)) filename = $".{typeof(TSettingsClass).Name}.{nameMarker}{extension}";
            else filename = $".{typeof(TSettingsClass).Name}{extension}";

            // These folder names should not be localizable and therefore not in Localization project
            #pragma warning disable CA1861
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Contoso Metrology", "Inspire", "Settings", filename);
            #pragma warning restore CA1861

            return path;
        }
    }
}
