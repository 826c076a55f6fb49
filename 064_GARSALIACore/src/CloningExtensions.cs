using System.IO;

namespace GARSALIA.Core
{
    /// <summary>Deep copies through <see cref="BlurSerializer"/>.</summary>
    public static class CloningExtensions
    {
        /// <summary>Writes the object to memory and reads it back as a new, independent graph.</summary>
        public static T MakeCopy<T>(this T obj)
        {
            using var ms = new MemoryStream();
            BlurSerializer.Serialize(ms, obj);
            ms.Position = 0;
            return (T)BlurSerializer.Deserialize(ms);
        }

        /// <summary>A deep copy of any object graph, typed as object.</summary>
        public static object DeepCopy(this object obj) => obj.MakeCopy();

        /// <summary>A new, default-constructed instance of the object's own runtime type.</summary>
        public static T CreateInstance<T>(this T obj) => (T)Activator.CreateInstance(obj.GetType(), true);
    }
}
