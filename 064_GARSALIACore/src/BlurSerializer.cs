/*
 * Writes object graphs in a tagged binary format and reads them back. Serialize writes the graph
 * into a memory buffer first, because the type table is only complete once everything has been
 * written, and the table must come before the body. Deserialize reads the header and type table,
 * resolves each saved type name, reads the root item, waits for registered tasks, runs the
 * completion actions and then both callback passes, and finally applies any swap registered for
 * the root. Writer and reader keep the same object numbering: each reference object gets the next
 * number the first time it appears, and a later occurrence is written as a Ref to that number. The
 * reader must therefore add objects to _objects in the same order. Static caches of fields,
 * constructors, unmanaged checks and names are shared across instances, while the instance fields
 * serve a single pass.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using GARSALIA.Core.Serializing.Exceptions;

namespace GARSALIA.Core
{
    /// <summary>
    /// Writes an object graph to a stream and reads it back. <see cref="IBlurSerializable"/> objects write their own
    /// members in <c>Serialize</c> and read them in a constructor taking the serializer; other objects are written by
    /// their fields. Layout: magic, format, type-check flag, type table (name, schema and id of each type), then one
    /// tagged value per written item. Objects written twice become references, so shared objects and cycles survive.
    /// </summary>
    public class BlurSerializer
    {
        /// <summary>
        /// Compared with the first Int32 on read; any other value rejects the stream.
        /// </summary>
        private const int Magic = 0x52554C42; // "BLUR"
        /// <summary>
        /// Deserialize rejects streams whose format byte differs from this value.
        /// </summary>
        private const byte Format = 1;
        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Every item starts with one of these bytes. Members up to String are indexes into
        /// _primitiveTypes, so the first sixteen must keep their order.
        /// </summary>
        private enum Tag : byte
        {
            Null, Ref, Bool, Byte, SByte, Int16, UInt16, Int32, UInt32, Int64, UInt64, Single, Double, Decimal, Char, String,
            Enum, Raw, Object, Fields, Array, RawArray, RawList, Collection, Dictionary, Color, Type
        }

        /// <summary>
        /// Indexed by tag number in PeekNextType. Slots 0 and 1 (Null and Ref) are null because
        /// those tags are handled before the lookup.
        /// </summary>
        private static readonly Type[] _primitiveTypes =
        {
            null, null, typeof(bool), typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
            typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal), typeof(char), typeof(string)
        };

        /// <summary>
        /// Caches IsUnmanaged per type, so the recursive field check runs once per type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, bool> _unmanaged = new();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> _fields = new();
        private static readonly ConcurrentDictionary<Type, ConstructorInfo> _ctors = new();
        private static readonly ConcurrentDictionary<string, Type> _typesByName = new();
        /// <summary>
        /// Generic helpers closed over the element type at run time with MakeGenericMethod, because
        /// the list's element type is only known from the value.
        /// </summary>
        private static readonly MethodInfo _writeRawList = typeof(BlurSerializer).GetMethod(nameof(WriteRawList), BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly MethodInfo _readRawList = typeof(BlurSerializer).GetMethod(nameof(ReadRawList), BindingFlags.Static | BindingFlags.NonPublic);
        private static readonly object _registryLock = new();
        /// <summary>
        /// Built lazily by GetBlurAssemblies under _registryLock, which also replaces the id table.
        /// </summary>
        private static Assembly[] _blurAssemblies;
        private static Dictionary<int, Type> _serializableTypes;

        /// <summary>
        /// An instance either writes or reads; SetStream creates only the matching BinaryWriter or
        /// BinaryReader.
        /// </summary>
        private readonly bool _writing;
        private BinaryWriter _w;
        private BinaryReader _r;

        // Writing: type table and ids of the reference objects written so far.
        private readonly List<Type> _types = new();
        /// <summary>
        /// Maps a type to its position in _types, and that position is what items write in place of
        /// the type.
        /// </summary>
        private readonly Dictionary<Type, int> _typeIndex = new();
        /// <summary>
        /// Keyed by reference, so distinct objects whose Equals says they are equal still get
        /// separate numbers. The value is the object's number in first-written order.
        /// </summary>
        private readonly Dictionary<object, int> _ids = new(ReferenceEqualityComparer.Instance);

        // Reading: saved schemas, objects in read order, swaps and end-of-read work.
        private readonly List<(Type Type, string Name, int Schema, int Id)> _entries = new();
        /// <summary>
        /// Filled only for resolved entries that carry Blur data; GetSavedSchema falls back to the
        /// current schema for other types.
        /// </summary>
        private readonly Dictionary<Type, int> _savedSchemas = new();
        /// <summary>
        /// Holds the read objects at the numbers the writer gave them, so Ref items index straight
        /// into it.
        /// </summary>
        private readonly List<object> _objects = new();
        /// <summary>
        /// Keyed by reference, like _ids.
        /// </summary>
        private readonly Dictionary<object, object> _swaps = new(ReferenceEqualityComparer.Instance);
        private readonly List<Action> _completions = new();
        private readonly List<Task> _tasks = new();
        private readonly List<IBlurSerializableWithCallback> _callbacks = new();
        /// <summary>
        /// Set from Deserialize's loadedTypes; ResolveName consults it before any type lookup.
        /// </summary>
        private Dictionary<string, Type> _renames;
        private bool _useBinder;

        private BlurSerializer(Stream stream, bool writing, object userInfo)
        {
            _writing = writing;
            UserInfo = userInfo;
            // SetStream also creates the reader or writer, so the instance is ready to use once
            // constructed.
            SetStream(stream);
        }

        /// <summary>The object the caller passed to Serialize/Deserialize (e.g. <see cref="GarsaliaDuplicationUserInfo"/>).</summary>
        public object UserInfo { get; }

        /// <summary>The stream at the current position; objects may write or read raw blocks on it.</summary>
        public Stream Stream { get; private set; }

        /// <summary>Blur id to type, over the assemblies holding [Blur] types.</summary>
        public Dictionary<int, Type> SerializableTypes
        {
            get
            {
                // Forces the registry scan (without a reload) so the table is built before it is
                // returned.
                GetBlurAssemblies(false);
                return _serializableTypes;
            }
        }

        #region Static entry points

        /// <summary>Writes <paramref name="obj"/> and everything it references to <paramref name="stream"/>.</summary>
        /// <param name="blurTypeCheck">Mark the stream so that reading refuses types saved with a newer schema than the reader's.</param>
        public static void Serialize(Stream stream, object obj, bool blurTypeCheck = false, object userInfo = null)
        {
            // The body goes to a buffer because TypeIndex keeps adding types while the graph is
            // written.
            using var body = new MemoryStream();
            var s = new BlurSerializer(body, true, userInfo);
            s.Write(obj);
            // Opened with leaveOpen true, so the caller's stream stays open after this writer is
            // done with it.
            var w = new BinaryWriter(stream, Encoding.UTF8, true);
            w.Write(Magic);
            w.Write(Format);
            w.Write(blurTypeCheck);
            // Entries are written in index order. TypeIndex adds element types and generic parts
            // before the composite that uses them, so the reader can always build an entry from
            // entries it already has.
            w.Write7BitEncodedInt(s._types.Count);
            foreach (var t in s._types)
                s.WriteTypeEntry(w, t);
            w.Flush();
            // The buffered body follows the header and type table directly.
            body.WriteTo(stream);
        }

        /// <summary>Reads back a graph written by <see cref="Serialize"/>.</summary>
        /// <param name="blurTypeCheck">Refuse types saved with a newer schema than the current one.</param>
        /// <param name="cer">User info handed to the objects as <see cref="UserInfo"/>.</param>
        /// <param name="loadedTypes">Saved type name (full or short) to the type to read it as.</param>
        /// <param name="useBinder">Resolve unknown type names by their Blur name or short name.</param>
        public static object Deserialize(Stream stream, bool blurTypeCheck = false, object cer = null, Dictionary<string, Type> loadedTypes = null, bool useBinder = false)
        {
            // _renames and _useBinder must be set before the type table is read, since
            // ReadTypeEntry resolves names through ResolveName.
            var s = new BlurSerializer(stream, false, cer) { _renames = loadedTypes, _useBinder = useBinder };
            if (s._r.ReadInt32() != Magic)
                throw new BlurSerializerException("Not a Blur stream.");
            if (s._r.ReadByte() != Format)
                throw new BlurSerializerException("Unknown Blur format.");
            // The check applies when either the writer flagged the stream or the caller asks for
            // it.
            bool check = s._r.ReadBoolean() | blurTypeCheck;
            int n = s._r.Read7BitEncodedInt();
            for (int i = 0; i < n; i++)
            {
                var e = ReadTypeEntry(s._r, s._entries, s.ResolveName);
                s._entries.Add(e);
                // Entries with no resolved type, or without Blur data (id int.MinValue), stay in
                // _entries so the indexes still line up, but they record no schema.
                if (e.Type == null || e.Id == int.MinValue)
                    continue;
                s._savedSchemas[e.Type] = e.Schema;
                // For example, a type saved with schema 3 while its attribute now says 2 throws
                // here when checking is on, and is read unchecked otherwise.
                if (check && e.Schema > CurrentSchema(e.Type))
                    throw new BlurSerializerException($"{e.Type} was saved with schema {e.Schema}, newer than {CurrentSchema(e.Type)}.");
            }

            // Objects may queue tasks and completions while the graph is read; these run only
            // after the root is fully read.
            var root = s.ReadObject();
            // All registered tasks are awaited before any completion action runs.
            Task.WaitAll(s._tasks.ToArray());
            // An index loop re-reads Count, so completions added by earlier completions also run,
            // which a foreach over the list would not allow.
            for (int i = 0; i < s._completions.Count; i++)
                s._completions[i]();
            // Every callback gets OnGraphDeserialized before any callback gets
            // OnPostGraphDeserialized, in construction order.
            s._callbacks.ForEach(c => c.OnGraphDeserialized(s));
            s._callbacks.ForEach(c => c.OnPostGraphDeserialized(s));
            // If the root was swapped during the read, its replacement is returned.
            return s.GetObjectReplacement(root) ?? root;
        }

        /// <summary>
        /// usingResolver is passed on as useBinder, with no type check, user info or renames.
        /// </summary>
        public static object Deserialize(Stream stream, bool usingResolver) => Deserialize(stream, false, null, null, usingResolver);

        /// <summary>Schema saved in the stream's type table for the type with Blur id <paramref name="id"/>, or -1. The stream position is kept.</summary>
        public static int ExtractSchemaFromFile(int id, Stream stream)
        {
            // The position is restored in finally, so early returns and exceptions leave the
            // stream where it was.
            long p = stream.Position;
            try
            {
                var r = new BinaryReader(stream, Encoding.UTF8, true);
                if (r.ReadInt32() != Magic || r.ReadByte() != Format)
                    return -1;
                // Skips the type-check flag.
                r.ReadBoolean();
                var entries = new List<(Type Type, string Name, int Schema, int Id)>();
                for (int i = 0, n = r.Read7BitEncodedInt(); i < n; i++)
                {
                    // With no resolver, types stay null; only the ids and schemas matter here. The
                    // scan stops at the first entry with the requested id.
                    entries.Add(ReadTypeEntry(r, entries, null));
                    if (entries[i].Id == id)
                        return entries[i].Schema;
                }
                // Also -1 when the header does not match.
                return -1;
            }
            finally
            {
                stream.Position = p;
            }
        }

        /// <summary>The loaded assemblies holding [Blur] types; builds the id table of <see cref="SerializableTypes"/>.</summary>
        public static Assembly[] GetBlurAssemblies(bool reload)
        {
            lock (_registryLock)
            {
                // Cached result unless a reload is requested, for example after more assemblies
                // are loaded.
                if (_blurAssemblies != null && !reload)
                    return _blurAssemblies;
                var core = typeof(BlurSerializer).Assembly;
                var ids = new Dictionary<int, Type>();
                var found = new List<Assembly>();
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    // Only this assembly and those referencing it by name are scanned, since
                    // BlurAttribute is defined here and other assemblies cannot use it.
                    if (a != core && a.GetReferencedAssemblies().All(n => n.Name != core.GetName().Name))
                        continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    var blur = types.Where(t => t.GetCustomAttribute<BlurAttribute>(false) != null).ToList();
                    if (blur.Count == 0)
                        continue;
                    found.Add(a);
                    foreach (var t in blur)
                    {
                        int id = t.GetCustomAttribute<BlurAttribute>(false).Id;
                        // Id 0 means the attribute has neither a name nor an explicit id. TryAdd
                        // keeps the first type seen for a duplicate id.
                        if (id != 0)
                            ids.TryAdd(id, t);
                    }
                }
                // The id table is replaced as a whole on every rebuild.
                _serializableTypes = ids;
                return _blurAssemblies = found.ToArray();
            }
        }

        #endregion

        #region Stream, schemas and graph bookkeeping

        /// <summary>Continues writing or reading on another stream.</summary>
        public void SetStream(Stream stream)
        {
            Stream = stream;
            // The reader or writer is rebuilt on the new stream with leaveOpen, so the old stream
            // is not closed.
            if (_writing)
                _w = new BinaryWriter(stream, Encoding.UTF8, true);
            else
                _r = new BinaryReader(stream, Encoding.UTF8, true);
        }

        /// <summary>Writes the rest of <paramref name="source"/> as a length-prefixed block.</summary>
        public void WriteStream(Stream source)
        {
            // The Int64 prefix counts the bytes from the source's current position to its end. For
            // example, length 100 at position 40 writes 60 and then those 60 bytes.
            _w.Write(source.Length - source.Position);
            source.CopyTo(Stream);
        }

        /// <summary>Reads a block written by <see cref="WriteStream"/> into <paramref name="target"/>, or skips it when null.</summary>
        public void ReadToStream(Stream target)
        {
            long n = _r.ReadInt64();
            // Copies in chunks of at most 81920 bytes rather than loading the whole block.
            var buffer = new byte[81920];
            while (n > 0)
            {
                // Each read asks for no more than the bytes left in the block, so the next item is
                // never consumed.
                int k = Stream.Read(buffer, 0, (int)Math.Min(buffer.Length, n));
                // A stream that ends early throws instead of looping forever.
                if (k <= 0)
                    throw new EndOfStreamException();
                // With a null target the block's bytes are read and dropped, which skips the
                // block.
                target?.Write(buffer, 0, k);
                n -= k;
            }
        }

        /// <summary>Schema the stream was saved with for <paramref name="type"/>; while writing, or when absent, its current schema.</summary>
        public int GetSavedSchema(Type type) => _savedSchemas.TryGetValue(type, out int v) ? v : CurrentSchema(type);

        /// <summary>Saved schema of <typeparamref name="T"/> (the static type of <paramref name="obj"/>).</summary>
        public int GetSavedSchema<T>(T obj) => GetSavedSchema(typeof(T));

        /// <summary>Saved schema of the type with this Blur name or type name, or -1.</summary>
        public int GetSavedSchema(string name)
        {
            // A type table entry matches either by Blur id (the hash of the name) or by the
            // resolved type's short name.
            int id = BlurAttribute.HashName(name);
            foreach (var e in _entries)
                if (e.Id != int.MinValue && (e.Id == id || e.Type?.Name == name))
                    return e.Schema;
            // Not found in the stream: the current schema of the registered type, or -1 if no type
            // has that id.
            var t = SerializableTypes.GetValueOrDefault(id);
            return t == null ? -1 : CurrentSchema(t);
        }

        /// <summary>Type of the next item without consuming it (null for a null item).</summary>
        public Type PeekNextType()
        {
            // The position is restored afterwards, so this needs a seekable stream.
            long p = Stream.Position;
            var tag = (Tag)_r.ReadByte();
            var t = tag switch
            {
                Tag.Null => null,
                Tag.Ref => _objects[_r.Read7BitEncodedInt()]?.GetType(),
                Tag.Color => typeof(Color),
                Tag.Type => typeof(Type),
                <= Tag.String => _primitiveTypes[(int)tag],
                _ => ReadType()
            };
            Stream.Position = p;
            return t;
        }

        /// <summary>Adds an object read by hand to the read objects, as if the serializer had read it.</summary>
        public void AddToLoadedTypes(object obj) => _objects.Add(obj);

        /// <summary>Replaces a read object: later references to it yield <paramref name="replacement"/>.</summary>
        public void RegisterSwappedObject(object original, object replacement)
        {
            // Entries already in _objects are rewritten too, so later Refs return the replacement;
            // _swaps is used for the root at the end of Deserialize.
            _swaps[original] = replacement;
            for (int i = 0; i < _objects.Count; i++)
                if (ReferenceEquals(_objects[i], original))
                    _objects[i] = replacement;
        }

        /// <summary>The replacement registered for <paramref name="obj"/>, or null.</summary>
        public object GetObjectReplacement(object obj) => obj != null && _swaps.TryGetValue(obj, out var r) ? r : null;

        /// <summary>Runs <paramref name="action"/> once the whole graph is read.</summary>
        public void OnDeserializationComplete(Action action) => _completions.Add(action);

        /// <summary>Waits for <paramref name="task"/> before the end-of-read work runs.</summary>
        public void RegisterTaskToWaitForBeforeDeserializationCompletes(Task task) => _tasks.Add(task);

        #endregion

        #region Writing

        /// <summary>
        /// The typed writers all go through WriteValue; the layout follows the value's runtime
        /// type, not the method called.
        /// </summary>
        public void Write(object value) => WriteValue(value);
        public void Write<T>(T value) => WriteValue(value);
        public void WriteObjects(IEnumerable items) => WriteValue(items);
        public void WriteObjects<T>(IEnumerable<T> items) => WriteValue(items);
        public void WriteDictionaryObOb(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryObValue(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryObString(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryValueOb(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryValueOb<TKey, TValue>(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryStringOb(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryStringOb<TValue>(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryUnmanagedClass(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryValueListOfValue(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryValueNestedListOfValue(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryObHashsetOfString(object dictionary) => WriteValue(dictionary);
        public void WriteDictionaryObDictionaryStringListOfValue(object dictionary) => WriteValue(dictionary);

        private void WriteValue(object v)
        {
            // The compact forms are tested first: Color as its ARGB Int32 before the
            // unmanaged-struct path, and an enum as its type plus a 64-bit value.
            switch (v)
            {
                case null: WriteTag(Tag.Null); return;
                case string x: WriteTag(Tag.String); _w.Write(x); return;
                case Type x: WriteTag(Tag.Type); WriteType(x); return;
                case Color x: WriteTag(Tag.Color); _w.Write(x.ToArgb()); return;
                case Enum: WriteTag(Tag.Enum); WriteType(v.GetType()); _w.Write(EnumBits(v)); return;
                case bool x: WriteTag(Tag.Bool); _w.Write(x); return;
                case byte x: WriteTag(Tag.Byte); _w.Write(x); return;
                case sbyte x: WriteTag(Tag.SByte); _w.Write(x); return;
                case short x: WriteTag(Tag.Int16); _w.Write(x); return;
                case ushort x: WriteTag(Tag.UInt16); _w.Write(x); return;
                case int x: WriteTag(Tag.Int32); _w.Write(x); return;
                case uint x: WriteTag(Tag.UInt32); _w.Write(x); return;
                case long x: WriteTag(Tag.Int64); _w.Write(x); return;
                case ulong x: WriteTag(Tag.UInt64); _w.Write(x); return;
                case float x: WriteTag(Tag.Single); _w.Write(x); return;
                case double x: WriteTag(Tag.Double); _w.Write(x); return;
                case decimal x: WriteTag(Tag.Decimal); _w.Write(x); return;
                case char x: WriteTag(Tag.Char); _w.Write(x); return;
            }

            var t = v.GetType();
            // Only reference types get numbers; value types are written in full at every
            // occurrence.
            if (!t.IsValueType)
            {
                if (_ids.TryGetValue(v, out int id))
                {
                    WriteTag(Tag.Ref);
                    _w.Write7BitEncodedInt(id);
                    return;
                }
                // The number is given before the contents are written, so a cycle leading back to
                // v is written as a Ref. The number equals the position the reader will give the
                // object in _objects.
                _ids.Add(v, _ids.Count);
            }

            if (v is IBlurSerializable b)
            {
                WriteTag(Tag.Object);
                // With withBases, the schemas of [Blur] base types also enter the type table, so a
                // reader can ask GetSavedSchema about a base type.
                WriteType(t, true);
                b.Serialize(this);
            }
            else if (v is Array a)
                WriteArray(a);
            else if (IsUnmanaged(t))
            {
                WriteTag(Tag.Raw);
                WriteType(t);
                // The value is boxed into a one-element array so RawBytes can take a byte view of
                // it.
                var box = System.Array.CreateInstance(t, 1);
                box.SetValue(v, 0);
                _w.Write(RawBytes(box));
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsUnmanaged(t.GetGenericArguments()[0]))
            {
                WriteTag(Tag.RawList);
                WriteType(t);
                _writeRawList.MakeGenericMethod(t.GetGenericArguments()).Invoke(null, new object[] { _w, v });
            }
            else if (DictionaryTypes(t, out var kt, out var vt))
            {
                // Pairs are collected first because the count must be written before them.
                var pairs = ((IEnumerable)v).Cast<object>().Select(Pair).ToList();
                WriteTag(Tag.Dictionary);
                // Types the reader could not rebuild (abstract, no parameterless constructor, or
                // no two-argument Add) are recorded as Dictionary<K,V>; ConvertTo can rebuild
                // another shape when the reader asks for one.
                WriteType(Recreatable(t, 2) ? t : typeof(Dictionary<,>).MakeGenericType(kt, vt));
                _w.Write7BitEncodedInt(pairs.Count);
                foreach (var (k, x) in pairs)
                {
                    WriteValue(k);
                    WriteValue(x);
                }
            }
            else if (v is IEnumerable e)
            {
                var items = e.Cast<object>().ToList();
                WriteTag(Tag.Collection);
                // Collections follow the same rule, falling back to List of the element type.
                WriteType(Recreatable(t, 1) ? t : typeof(List<>).MakeGenericType(ElementType(t)));
                _w.Write7BitEncodedInt(items.Count);
                items.ForEach(WriteValue);
            }
            else
            {
                // Other objects are written field by field, over the whole class chain.
                var fields = SerialFields(t);
                WriteTag(Tag.Fields);
                WriteType(t, true);
                // Each field is written as its name and value, so on read renamed or removed
                // fields are skipped by name instead of shifting later fields.
                _w.Write7BitEncodedInt(fields.Length);
                foreach (var f in fields)
                {
                    _w.Write(f.Name);
                    WriteValue(f.GetValue(v));
                }
            }
        }

        private void WriteArray(Array a)
        {
            var et = a.GetType().GetElementType();
            bool raw = IsUnmanaged(et);
            // The element type alone chooses between the raw byte block and item-by-item writing.
            WriteTag(raw ? Tag.RawArray : Tag.Array);
            WriteType(a.GetType());
            // One length is written per dimension; a single-dimension array writes one length,
            // matching the count the reader expects.
            for (int d = 0; d < a.Rank; d++)
                _w.Write7BitEncodedInt(a.GetLength(d));
            if (raw)
                _w.Write(RawBytes(a));
            else
                foreach (var x in a)
                    WriteValue(x);
        }

        private static void WriteRawList<T>(BinaryWriter w, List<T> list) where T : struct
        {
            w.Write7BitEncodedInt(list.Count);
            // The whole list backing span is written as bytes after the count.
            w.Write(MemoryMarshal.AsBytes(CollectionsMarshal.AsSpan(list)));
        }

        /// <summary>
        /// One byte per tag.
        /// </summary>
        private void WriteTag(Tag tag) => _w.Write((byte)tag);

        /// <summary>Writes the table index of <paramref name="t"/>; with <paramref name="withBases"/> its [Blur] base types join the table for their schemas.</summary>
        private void WriteType(Type t, bool withBases = false)
        {
            // Only the index is written; the type table itself is written later by Serialize.
            _w.Write7BitEncodedInt(TypeIndex(t));
            // Base types are only entered in the table, not written to the item.
            for (var b = t.BaseType; withBases && b != null; b = b.BaseType)
                if (b.IsDefined(typeof(BlurAttribute), false))
                    TypeIndex(b);
        }

        private int TypeIndex(Type t)
        {
            if (_typeIndex.TryGetValue(t, out int i))
                return i;
            // Element types and generic parts get indexes before the composite. For example, a
            // first List<int> enters List<>, then int, then List<int>.
            if (t.IsArray)
                TypeIndex(t.GetElementType());
            else if (t.IsConstructedGenericType)
            {
                TypeIndex(t.GetGenericTypeDefinition());
                foreach (var a in t.GetGenericArguments())
                    TypeIndex(a);
            }
            // A new type takes the next index, and that index never changes during the pass.
            _types.Add(t);
            return _typeIndex[t] = _types.Count - 1;
        }

        // Entry: kind (0 name, 1 array, 2 generic; +0x80 when [Blur] schema and id follow), then its parts.
        private void WriteTypeEntry(BinaryWriter w, Type t)
        {
            // The flag is 0x80 only for types that carry BlurAttribute themselves, since inherited
            // attributes are not looked up.
            var attr = t.GetCustomAttribute<BlurAttribute>(false);
            int flag = attr == null ? 0 : 0x80;
            if (t.IsArray)
            {
                // The kind goes in the low bits and the Blur flag in bit 7, in one byte.
                w.Write((byte)(1 | flag));
                w.Write7BitEncodedInt(_typeIndex[t.GetElementType()]);
                // 0 marks a zero-based single-dimension vector; any other value is the rank passed
                // to MakeArrayType on read.
                w.Write((byte)(t.IsSZArray ? 0 : t.GetArrayRank()));
            }
            else if (t.IsConstructedGenericType)
            {
                w.Write((byte)(2 | flag));
                // Constructed generics refer to the table index of their definition and of each
                // argument, never to names.
                w.Write7BitEncodedInt(_typeIndex[t.GetGenericTypeDefinition()]);
                var args = t.GetGenericArguments();
                w.Write7BitEncodedInt(args.Length);
                foreach (var a in args)
                    w.Write7BitEncodedInt(_typeIndex[a]);
            }
            else
            {
                w.Write((byte)flag);
                // Only named types store text; ResolveName maps it back to a type on read.
                w.Write(t.FullName);
            }
            if (attr != null)
            {
                // Schema first, then id, which is the order ReadTypeEntry reads them in.
                w.Write(attr.Schema);
                w.Write(attr.Id);
            }
        }

        #endregion

        #region Reading

        /// <summary>
        /// The typed reads convert the item to the requested type through ConvertTo, so a stored
        /// shape can be read as another compatible type.
        /// </summary>
        public object ReadObject() => ReadValue();
        public T Read<T>() => ReadAs<T>();
        public T? ReadNullable<T>() where T : struct => ReadAs<T?>();
        public bool ReadBool() => ReadAs<bool>();
        public byte ReadByte() => ReadAs<byte>();
        public int ReadInt() => ReadAs<int>();
        public long ReadLong() => ReadAs<long>();
        public ulong ReadULong() => ReadAs<ulong>();
        public float ReadFloat() => ReadAs<float>();
        public double ReadDouble() => ReadAs<double>();
        public string ReadString() => ReadAs<string>();
        public Color ReadColor() => ReadAs<Color>();
        public string[] ReadStringArray() => ReadAs<string[]>();
        public T[] ReadArray<T>() => ReadAs<T[]>();
        public T[] ReadObjectArray<T>() => ReadAs<T[]>();
        public List<T> ReadList<T>() => ReadAs<List<T>>();
        public List<T> ReadObjectList<T>() => ReadAs<List<T>>();
        public List<List<T>> ReadNestedList<T>() => ReadAs<List<List<T>>>();
        public HashSet<T> ReadHashSet<T>() => ReadAs<HashSet<T>>();
        public HashSet<T> ReadObjectHashSet<T>() => ReadAs<HashSet<T>>();
        public GarsaliaThreadSafeList<T> ReadGarsaliaThreadSafeObjectList<T>() => ReadAs<GarsaliaThreadSafeList<T>>();
        public GarsaliaThreadSafeHashSet<T> ReadGarsaliaThreadSafeObjectHashSet<T>() => ReadAs<GarsaliaThreadSafeHashSet<T>>();
        public Dictionary<TKey, TValue> ReadDictionary<TKey, TValue>() => ReadAs<Dictionary<TKey, TValue>>();
        public Dictionary<TKey, TValue> ReadDictionaryObOb<TKey, TValue>() => ReadAs<Dictionary<TKey, TValue>>();
        public Dictionary<TKey, TValue> ReadDictionaryObValue<TKey, TValue>() => ReadAs<Dictionary<TKey, TValue>>();
        public Dictionary<TKey, TValue> ReadDictionaryUnmanagedClass<TKey, TValue>() => ReadAs<Dictionary<TKey, TValue>>();
        public Dictionary<string, TValue> ReadDictionaryStringOb<TValue>() => ReadAs<Dictionary<string, TValue>>();
        public Dictionary<TKey, string> ReadDictionaryObString<TKey>() => ReadAs<Dictionary<TKey, string>>();
        public TDictionary ReadDictionaryValueOb<TDictionary, TKey, TValue>() where TDictionary : IEnumerable<KeyValuePair<TKey, TValue>> => ReadAs<TDictionary>();
        public TDictionary ReadDictionaryObHashsetOfString<TDictionary, TKey>() where TDictionary : IEnumerable<KeyValuePair<TKey, HashSet<string>>> => ReadAs<TDictionary>();
        public Dictionary<TKey, List<TValue>> ReadDictionaryValueListOfValue<TKey, TValue>() => ReadAs<Dictionary<TKey, List<TValue>>>();
        public Dictionary<TKey, List<List<TValue>>> ReadDictionaryValueNestedListOfValue<TKey, TValue>() => ReadAs<Dictionary<TKey, List<List<TValue>>>>();
        public Dictionary<TKey, Dictionary<string, List<TValue>>> ReadDictionaryObDictionaryStringListOfValue<TKey, TValue>() => ReadAs<Dictionary<TKey, Dictionary<string, List<TValue>>>>();
        public GarsaliaThreadSafeDictionary<TKey, TValue> ReadGarsaliaThreadSafeDictionaryObOb<TKey, TValue>() => ReadAs<GarsaliaThreadSafeDictionary<TKey, TValue>>();
        public GarsaliaThreadSafeDictionary<TKey, TValue> ReadGarsaliaThreadSafeDictionaryObValue<TKey, TValue>() => ReadAs<GarsaliaThreadSafeDictionary<TKey, TValue>>();
        public GarsaliaThreadSafeDictionary<TKey, TValue> ReadGarsaliaThreadSafeDictionaryValueOb<TKey, TValue>() => ReadAs<GarsaliaThreadSafeDictionary<TKey, TValue>>();

        private T ReadAs<T>()
        {
            // A null item gives default(T), so ReadInt on a Null item returns 0.
            var v = ConvertTo(ReadValue(), typeof(T));
            return v == null ? default : (T)v;
        }

        private object ReadValue()
        {
            var tag = (Tag)_r.ReadByte();
            switch (tag)
            {
                case Tag.Null: return null;
                // The number indexes _objects, which the reader fills in the writer's numbering
                // order.
                case Tag.Ref: return _objects[_r.Read7BitEncodedInt()];
                case Tag.Bool: return _r.ReadBoolean();
                case Tag.Byte: return _r.ReadByte();
                case Tag.SByte: return _r.ReadSByte();
                case Tag.Int16: return _r.ReadInt16();
                case Tag.UInt16: return _r.ReadUInt16();
                case Tag.Int32: return _r.ReadInt32();
                case Tag.UInt32: return _r.ReadUInt32();
                case Tag.Int64: return _r.ReadInt64();
                case Tag.UInt64: return _r.ReadUInt64();
                case Tag.Single: return _r.ReadSingle();
                case Tag.Double: return _r.ReadDouble();
                case Tag.Decimal: return _r.ReadDecimal();
                case Tag.Char: return _r.ReadChar();
                case Tag.String: return _r.ReadString();
                case Tag.Color: return Color.FromArgb(_r.ReadInt32());
                case Tag.Type: return ReadType();
                // Enum values come back from 64 bits, matching EnumBits on write.
                case Tag.Enum: return Enum.ToObject(ReadType(), _r.ReadInt64());
            }

            // Every tag from here on is followed by a type index.
            var t = ReadType();
            switch (tag)
            {
                case Tag.Raw:
                {
                    // An unmanaged value is read into a one-element array's memory and then
                    // unboxed.
                    var box = System.Array.CreateInstance(t, 1);
                    Stream.ReadExactly(RawBytes(box));
                    return box.GetValue(0);
                }
                case Tag.Object:
                    return ReadBlurObject(t);
                case Tag.Fields:
                {
                    // Fields objects are created without running any constructor and are
                    // registered before their fields, so references back to them resolve.
                    var o = RuntimeHelpers.GetUninitializedObject(t);
                    Track(o);
                    var fields = SerialFields(t);
                    for (int i = 0, n = _r.Read7BitEncodedInt(); i < n; i++)
                    {
                        string name = _r.ReadString();
                        var value = ReadValue();
                        // A saved field name that no longer exists is skipped, but its value has
                        // already been read so the stream stays aligned.
                        var f = fields.FirstOrDefault(x => x.Name == name);
                        f?.SetValue(o, ConvertTo(value, f.FieldType));
                    }
                    return o;
                }
                case Tag.Array:
                case Tag.RawArray:
                {
                    // The number of lengths follows the writer's rule: one for a vector, otherwise
                    // the rank.
                    var lengths = new int[t.IsSZArray ? 1 : t.GetArrayRank()];
                    for (int d = 0; d < lengths.Length; d++)
                        lengths[d] = _r.Read7BitEncodedInt();
                    var a = System.Array.CreateInstance(t.GetElementType(), lengths);
                    // The array is registered before its elements are read, which keeps the
                    // numbering and lets elements refer back to it.
                    _objects.Add(a);
                    // Raw arrays are filled in one read; other arrays item by item in row-major
                    // order, converting each item to the element type.
                    if (tag == Tag.RawArray)
                        Stream.ReadExactly(RawBytes(a));
                    else
                        for (int i = 0; i < a.Length; i++)
                            a.SetValue(ConvertTo(ReadValue(), t.GetElementType()), Indices(i, lengths));
                    return a;
                }
                case Tag.RawList:
                {
                    // A placeholder keeps the list's number in order before the list exists.
                    int at = _objects.Count;
                    _objects.Add(null);
                    return _objects[at] = _readRawList.MakeGenericMethod(t.GetGenericArguments()).Invoke(null, new object[] { this });
                }
                case Tag.Dictionary:
                {
                    DictionaryTypes(t, out var kt, out var vt);
                    // The true argument allows a non-public parameterless constructor.
                    var d = Activator.CreateInstance(t, true);
                    Track(d);
                    // Add is looked up once per dictionary, not per item.
                    var add = FindAdd(t, 2);
                    for (int i = 0, n = _r.Read7BitEncodedInt(); i < n; i++)
                    {
                        var k = ConvertTo(ReadValue(), kt);
                        var v = ConvertTo(ReadValue(), vt);
                        // IDictionary uses the indexer, so a repeated key replaces the earlier
                        // value; other types go through their Add method.
                        if (d is IDictionary nd)
                            nd[k] = v;
                        else
                            add.Invoke(d, new[] { k, v });
                    }
                    return d;
                }
                case Tag.Collection:
                {
                    var c = Activator.CreateInstance(t, true);
                    Track(c);
                    var et = ElementType(t);
                    // IList uses its own Add; otherwise the public one-argument Add found by
                    // reflection.
                    var add = c is IList ? null : FindAdd(t, 1);
                    for (int i = 0, n = _r.Read7BitEncodedInt(); i < n; i++)
                    {
                        var x = ConvertTo(ReadValue(), et);
                        if (add == null)
                            ((IList)c).Add(x);
                        else
                            add.Invoke(c, new[] { x });
                    }
                    return c;
                }
                default:
                    // A byte with no known tag means a damaged or foreign stream.
                    throw new BlurSerializerException($"Unknown item tag {tag} in Blur stream.");
            }
        }

        private static List<T> ReadRawList<T>(BlurSerializer s) where T : struct
        {
            // SetCount sizes the list to n so its span can take the block in one read.
            int n = s._r.Read7BitEncodedInt();
            var list = new List<T>(n);
            CollectionsMarshal.SetCount(list, n);
            s.Stream.ReadExactly(MemoryMarshal.AsBytes(CollectionsMarshal.AsSpan(list)));
            return list;
        }

        private object ReadBlurObject(Type t)
        {
            // The constructor is cached per type; a type without one taking a BlurSerializer
            // cannot be read.
            var ctor = _ctors.GetOrAdd(t, x => x.GetConstructor(AllInstance, null, new[] { typeof(BlurSerializer) }, null))
                ?? throw new BlurSerializerException($"{t} has no constructor taking a BlurSerializer.");
            var args = new object[] { this };
            // Value types are built directly by their constructor and get no number.
            if (t.IsValueType)
                return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
            // Registered before its constructor runs, so references back to it inside its own graph resolve.
            var o = RuntimeHelpers.GetUninitializedObject(t);
            Track(o);
            // DoNotWrapExceptions lets constructor exceptions surface as they are, not as
            // TargetInvocationException.
            ctor.Invoke(o, BindingFlags.DoNotWrapExceptions, null, args, null);
            // Callback objects are kept in construction order for the two passes at the end of
            // Deserialize.
            if (o is IBlurSerializableWithCallback cb)
                _callbacks.Add(cb);
            return o;
        }

        private void Track(object o)
        {
            // Value types are skipped, matching the writer, which numbers only reference types.
            if (!o.GetType().IsValueType)
                _objects.Add(o);
        }

        private Type ReadType()
        {
            var e = _entries[_r.Read7BitEncodedInt()];
            // An unresolved type fails only when an item uses it, not while the table is read.
            return e.Type ?? throw new BlurSerializerException($"Unknown type '{e.Name}' in Blur stream.");
        }

        private static (Type Type, string Name, int Schema, int Id) ReadTypeEntry(BinaryReader r, List<(Type Type, string Name, int Schema, int Id)> entries, Func<string, Type> resolve)
        {
            int kind = r.ReadByte();
            Type t = null;
            string name;
            // The low seven bits give the kind and bit 7 the Blur flag.
            switch (kind & 0x7F)
            {
                case 1:
                {
                    var el = entries[r.Read7BitEncodedInt()];
                    int rank = r.ReadByte();
                    name = el.Name + "[]";
                    // Array entries build on their element entry; an unresolved element type
                    // leaves this entry's type null.
                    t = rank == 0 ? el.Type?.MakeArrayType() : el.Type?.MakeArrayType(rank);
                    break;
                }
                case 2:
                {
                    var def = entries[r.Read7BitEncodedInt()];
                    var args = new Type[r.Read7BitEncodedInt()];
                    for (int i = 0; i < args.Length; i++)
                        args[i] = entries[r.Read7BitEncodedInt()].Type;
                    name = def.Name;
                    // The generic type is null if its definition or any argument is unresolved.
                    t = def.Type != null && args.All(a => a != null) ? def.Type.MakeGenericType(args) : null;
                    break;
                }
                default:
                    name = r.ReadString();
                    // A null resolver leaves the type null.
                    t = resolve?.Invoke(name);
                    break;
            }
            bool blur = (kind & 0x80) != 0;
            // -1 and int.MinValue mark entries without Blur data.
            int schema = blur ? r.ReadInt32() : -1;
            int id = blur ? r.ReadInt32() : int.MinValue;
            return (t, name, schema, id);
        }

        #endregion

        #region Type helpers

        private Type ResolveName(string name)
        {
            // The short name is the part after the last '.' or '+'; for "A.B+C" it is "C", and a
            // name without either is kept whole.
            string shortName = name.Substring(name.LastIndexOfAny(new[] { '.', '+' }) + 1);
            // Renames are tried by full name first, then by short name.
            if (_renames != null && (_renames.TryGetValue(name, out var r) || _renames.TryGetValue(shortName, out r)))
                return r;
            var t = FindType(name);
            // Without the binder, a name FindType cannot find stays null.
            if (t != null || !_useBinder)
                return t;
            // The binder first tries the type whose Blur id is the hash of the short name, then
            // any type in the Blur assemblies with that short name.
            return SerializableTypes.GetValueOrDefault(BlurAttribute.HashName(shortName))
                ?? GetBlurAssemblies(false).SelectMany(a => a.GetTypes()).FirstOrDefault(x => x.Name == shortName);
        }

        private static Type FindType(string name)
        {
            // Only types that were found are cached; a missing name is looked up again next time.
            if (_typesByName.TryGetValue(name, out var t))
                return t;
            t = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(x => x != null);
            if (t != null)
                _typesByName[name] = t;
            return t;
        }

        /// <summary>
        /// Types without the attribute count as schema 0.
        /// </summary>
        private static int CurrentSchema(Type t) => t.GetCustomAttribute<BlurAttribute>(false)?.Schema ?? 0;

        /// <summary>
        /// Enums based on ulong reinterpret their bits, so values above long.MaxValue still fit in
        /// 64 bits.
        /// </summary>
        private static long EnumBits(object v) =>
            Type.GetTypeCode(v.GetType()) == TypeCode.UInt64 ? unchecked((long)Convert.ToUInt64(v)) : Convert.ToInt64(v);

        /// <summary>
        /// A type counts as unmanaged when it is a primitive, an enum, or a struct whose instance
        /// fields are all unmanaged, checked recursively.
        /// </summary>
        private static bool IsUnmanaged(Type t) => _unmanaged.GetOrAdd(t, x => x.IsValueType && !x.ContainsGenericParameters
            && (x.IsPrimitive || x.IsEnum || x.GetFields(AllInstance).All(f => f.FieldType != x && IsUnmanaged(f.FieldType))));

        private static Span<byte> RawBytes(Array a) =>
            MemoryMarshal.CreateSpan(ref MemoryMarshal.GetArrayDataReference(a), a.Length * RuntimeHelpers.SizeOf(a.GetType().GetElementType().TypeHandle));

        private static int[] Indices(int flat, int[] lengths)
        {
            // Splits a flat index with the last dimension changing fastest; for lengths [2,3],
            // flat index 4 gives [1,1].
            var idx = new int[lengths.Length];
            for (int d = lengths.Length - 1; d >= 0; d--)
            {
                idx[d] = flat % lengths[d];
                flat /= lengths[d];
            }
            return idx;
        }

        private static FieldInfo[] SerialFields(Type t) => _fields.GetOrAdd(t, x =>
        {
            var list = new List<FieldInfo>();
            // The walk goes from the type up through its bases, stopping at object or ValueType,
            // and leaves out pointer and delegate fields.
            for (var c = x; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                list.AddRange(c.GetFields(AllInstance | BindingFlags.DeclaredOnly)
                    .Where(f => !f.FieldType.IsPointer && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            return list.ToArray();
        });

        private static bool DictionaryTypes(Type t, out Type key, out Type value)
        {
            // t itself is checked before its interfaces, so an interface type such as
            // IDictionary<K,V> is recognised.
            var i = new[] { t }.Concat(t.GetInterfaces()).FirstOrDefault(x => x.IsGenericType
                && (x.GetGenericTypeDefinition() == typeof(IDictionary<,>) || x.GetGenericTypeDefinition() == typeof(IReadOnlyDictionary<,>)));
            key = i?.GetGenericArguments()[0] ?? typeof(object);
            value = i?.GetGenericArguments()[1] ?? typeof(object);
            // A non-generic IDictionary also counts, with object keys and values.
            return i != null || typeof(IDictionary).IsAssignableFrom(t);
        }

        /// <summary>
        /// The element type comes from IEnumerable&lt;T&gt;, or is object when there is none.
        /// </summary>
        private static Type ElementType(Type t) => new[] { t }.Concat(t.GetInterfaces())
            .FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0] ?? typeof(object);

        /// <summary>
        /// The first public instance Add with the given number of parameters.
        /// </summary>
        private static MethodInfo FindAdd(Type t, int arity) =>
            t.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == arity);

        /// <summary>
        /// Writable as its own type only if the reader can construct it and fill it through Add.
        /// </summary>
        private static bool Recreatable(Type t, int arity) =>
            !t.IsAbstract && t.GetConstructor(AllInstance, Type.EmptyTypes) != null && FindAdd(t, arity) != null;

        private static (object Key, object Value) Pair(object item)
        {
            // Non-generic dictionaries yield DictionaryEntry; anything else is read through Key
            // and Value properties, as KeyValuePair has.
            if (item is DictionaryEntry de)
                return (de.Key, de.Value);
            var t = item.GetType();
            return (t.GetProperty("Key").GetValue(item), t.GetProperty("Value").GetValue(item));
        }

        /// <summary>Converts a read value to the type the caller asked for: numbers, enums, and collections rebuilt as the asked collection type.</summary>
        private static object ConvertTo(object v, Type t)
        {
            // Null and values that already fit are returned unchanged.
            if (v == null || t.IsInstanceOfType(v))
                return v;
            var u = Nullable.GetUnderlyingType(t) ?? t;
            // Enums are built from another enum's bits or from a number.
            if (u.IsEnum)
                return Enum.ToObject(u, v is Enum ? EnumBits(v) : Convert.ToInt64(v, CultureInfo.InvariantCulture));
            // Numbers and strings convert with the invariant culture; an Int32 5 read as long
            // becomes 5L.
            if (v is IConvertible && (u.IsPrimitive || u == typeof(decimal) || u == typeof(string)))
                return Convert.ChangeType(v, u, CultureInfo.InvariantCulture);
            // Anything else must be a non-string enumerable going into an enumerable type.
            if (v is not IEnumerable src || v is string || !typeof(IEnumerable).IsAssignableFrom(u))
                throw new InvalidCastException($"Blur stream holds a {v.GetType()} where a {t} is read.");

            var items = src.Cast<object>().ToList();
            // Arrays are filled element by element, converting each item.
            if (u.IsArray)
            {
                var a = System.Array.CreateInstance(u.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                    a.SetValue(ConvertTo(items[i], u.GetElementType()), i);
                return a;
            }
            // Abstract or interface targets get a concrete type: two generic arguments give
            // Dictionary, a name containing "Set" gives HashSet, anything else List. For example
            // ISet<string> becomes HashSet<string>, and a non-generic IEnumerable becomes
            // List<object>.
            if (u.IsInterface || u.IsAbstract)
            {
                var g = u.IsGenericType ? u.GetGenericArguments() : new[] { typeof(object) };
                u = g.Length == 2 ? typeof(Dictionary<,>).MakeGenericType(g)
                    : (u.Name.Contains("Set") ? typeof(HashSet<>) : typeof(List<>)).MakeGenericType(g);
            }
            var c = Activator.CreateInstance(u, true);
            // Dictionary targets take each item's key and value, converted to the target's key and
            // value types.
            if (DictionaryTypes(u, out var kt, out var vt))
            {
                var add = FindAdd(u, 2);
                foreach (var (k, x) in items.Select(Pair))
                    add.Invoke(c, new[] { ConvertTo(k, kt), ConvertTo(x, vt) });
            }
            else
            {
                var add = FindAdd(u, 1);
                var et = ElementType(u);
                foreach (var x in items)
                    add.Invoke(c, new[] { ConvertTo(x, et) });
            }
            return c;
        }

        #endregion
    }
}
