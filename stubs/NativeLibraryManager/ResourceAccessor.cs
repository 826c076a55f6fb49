// Stand-in for NativeLibraryManager.ResourceAccessor: reads embedded resources of an assembly.
using System.Reflection;

namespace NativeLibraryManager
{
    public class ResourceAccessor
    {
        private readonly Assembly _assembly;

        public ResourceAccessor(Assembly assembly)
        {
            _assembly = assembly;
        }

        /// <summary>
        /// Bytes of the embedded resource whose name ends with name, or null when the assembly
        /// does not embed it.
        /// </summary>
        public byte[] Binary(string name)
        {
            string resource = _assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(name, StringComparison.OrdinalIgnoreCase));
            if (resource == null)
                return null;
            using var stream = _assembly.GetManifestResourceStream(resource);
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }
    }
}
