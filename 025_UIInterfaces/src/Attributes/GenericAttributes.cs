using System;

namespace UI.Interfaces.Attributes
{
    /// <summary>
    /// Associates a file extension string with the type or member that carries it.
    /// </summary>
    public class FileExtensionAttribute : Attribute
    {
        public string Extension { get; set; }
        public FileExtensionAttribute(string ext)
        {
            this.Extension = ext;
        }
    }

    /// <summary>
    /// This attribute indicates that the property or field that it is applied to is an object that
    /// refreshes its value automatically when it is requested (when you get its value).  Most objects that implement IRefreshable do this.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class RefreshableAttribute : Attribute
    {
        public RefreshableAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public class TemplateAttribute : Attribute
    {
        /// <summary>
        /// Key is optional and defaults to null.
        /// </summary>
        public TemplateAttribute(string key = null)
        {
            this.Key = key;
        }

        public string Key { get; set; }
    }
}
