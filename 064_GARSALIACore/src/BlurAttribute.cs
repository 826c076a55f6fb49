namespace GARSALIA.Core
{
    /// <summary>
    /// Marks a type written by <see cref="BlurSerializer"/>: its saved name/id and its current schema number.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Enum, Inherited = false)]
    public sealed class BlurAttribute : Attribute
    {
        /// <summary>Name and schema; the other schema names are aliases used by some types.</summary>
        public BlurAttribute(string name = null, int schema = 0, int schemaVersion = 0, int serializerSchema = 0,
            int typeSchemaVersion = 0, int version = 0, int classSerializationVersion = 0)
        {
            Name = name;
            Id = HashName(name);
            Schema = new[] { schema, schemaVersion, serializerSchema, typeSchemaVersion, version, classSerializationVersion }.Max();
        }

        public BlurAttribute(string name, BlurVersion version) : this(name, (int)version) { }

        /// <summary>Schema only.</summary>
        public BlurAttribute(int schema)
        {
            Schema = schema;
        }

        /// <summary>Explicit id and schema.</summary>
        public BlurAttribute(int id, int schema)
        {
            Id = id;
            Schema = schema;
        }

        /// <summary>Saved name, or null.</summary>
        public string Name { get; }

        /// <summary>Stable id: given, or the FNV-1a hash of the name (0 without either).</summary>
        public int Id { get; }

        /// <summary>Current schema of the type.</summary>
        public int Schema { get; }

        internal static int HashName(string name)
        {
            if (name == null)
                return 0;
            uint h = 2166136261;
            foreach (char c in name)
                h = (h ^ c) * 16777619;
            return (int)h;
        }
    }
}
