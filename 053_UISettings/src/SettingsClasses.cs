using System.Collections.Generic;using UI.Localization;using UI.Settings.Base;using GARSALIA.Core;using Prism.Events;using UI.Localization;

// ReSharper disable once CheckNamespace
namespace UI.Settings
{
    /// <summary>
    /// Apply this attribute to any settings classes/providers (but not property types).
    /// It ensures that they are added to the start menu settings region.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class SettingAttribute : System.Attribute
    {
        /// <summary>
        /// The type says which settings group the class belongs to.
        /// </summary>
        public SettingAttribute(SettingType type)
        {
            Type = type;
        }

        public SettingType Type { get; set; }
    }

    /// <summary>
    /// Stored file entry; Name is the file name part of Path.
    /// </summary>
    [Blur("FileInfo", 0)]
    public class FileInfo : SettingsViewModelBase, IBlurSerializable
    {
        public FileInfo() { }

        #region IBlurSerializable
        public void Serialize(BlurSerializer s)
        {
            s.Write(Name);
            s.Write(Path);
        }

        /// <summary>
        /// Reads Name then Path, the order Serialize writes them.
        /// </summary>
        protected FileInfo(BlurSerializer s)
        {
            Name = s.ReadString();
            Path = s.ReadString();
        }
        #endregion

        /// <summary>
        /// Name is derived from the path, e.g. "C:\\data\\part.step" gives "part.step".
        /// </summary>
        public FileInfo(string filePath)
        {
            Path = filePath;
            Name = System.IO.Path.GetFileName(filePath);
        }

        public string Name { get; set; }
        public string Path { get; set; }
    }
}
