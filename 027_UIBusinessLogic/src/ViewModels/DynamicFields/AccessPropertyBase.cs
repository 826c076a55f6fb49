/*
 * Shared base for dynamic data fields that find a value through a dot-separated chain of property
 * names, read by reflection from a data source. Subclasses call TraversePropertyPath and convert
 * what it returns. Serialize writes the name and then the path, and the serializer constructor
 * reads them back in that same order. Equality and hashing use the path plus the translated name,
 * and they also require the same runtime type.
 */
using GARSALIA.Core;
using System;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
    [GARSALIA.Core.Blur("AccessPropertyBase", 0)]
    public abstract class AccessPropertyBase : IDynamicDataField
    {
        private readonly string _path;
        private readonly string _name;
        /// <summary>
        /// The name is translated on every read, while the raw name is what gets serialized.
        /// </summary>
        public string Name => _name.Translate();
        public string Path => _path;

        protected AccessPropertyBase(string name, string path)
        {
            _name = name;
            _path = path;
        }

        /// <summary>
        /// Arguments are evaluated left to right, so the first string read becomes the name, which
        /// matches the write order in Serialize.
        /// </summary>
        protected AccessPropertyBase(BlurSerializer s) : this(s.ReadString(), s.ReadString())
        {
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_name);
            s.Write(_path);
        }

        public abstract DynamicDataRetrievalStatus TryGetData(object dataSource, out string value);

        protected object TraversePropertyPath(object dataSource)
        {
            var output = dataSource;

            // Only the root object is refreshed before reading; intermediate objects along the
            // path are not.
            if (dataSource is IRefreshable refreshable)
            {
                refreshable.ProcessorRefresh();
            }

            var splitPath = _path.Split('.');
            foreach (var p in splitPath)
            {
                if (output == null)
                {
                    return null;
                }

                // Each segment is looked up on the runtime type of the current object. An unknown
                // name gives null, which ends the walk on the next pass or becomes the result. For
                // the path "A.B", the result is dataSource.A.B.
                output = output.GetType().GetProperty(p)?.GetValue(output);
            }

            return output;
        }

        private bool Equals(AccessPropertyBase other)
        {
            return _path == other._path && Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AccessPropertyBase)obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(_path, Name);
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
