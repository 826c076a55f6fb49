using System;
using System.Collections.Generic;

namespace GeoComClient
{
  internal static class StreamReaderWriterExtensions
  {
    /// <summary>
    /// Reads an object of the provided T type.
    /// Reflection, dictionaries and casts are only used for non integral types (struct or class).
    /// For simple it can use Read[Type]  extension methods.
    /// This is the cost one has to pay to have a generic and less error prone Read method and avoid writing boiler code.
    /// </summary>
    public static T Read<T>(this IStreamReader reader)
    {
      // Enum types are matched by their base type because the table has no entry per enum; every
      // other T needs an exact key in _readers, or the lookup throws KeyNotFoundException.
      return ( typeof(T).BaseType == typeof(Enum) )
               ? (T)reader.ReadEnum(typeof(T))
               : (T)_readers[typeof(T)](reader);
    }

    /// <summary>
    /// Reads an object of the provided type
    /// </summary>
    public static object Read(this IStreamReader reader, Type type)
    {
      return ( type.BaseType == typeof ( Enum ) )
               ? reader.ReadEnum(type)
               : _readers[type](reader);
    }

    /// <summary>
    /// Writes an object of the provided T type.
    /// Reflection, dictionaries and casts are only used for non integral types (struct or class).
    /// For simple values it is preferable to call the Write(simple) extension methods.
    /// This is the cost one has to pay to have a generic and less error prone Write method, on the prefered C# Version,
    /// and avoid writing boiler code.
    /// </summary>
    public static void Write<T>(this IStreamWriter writer, T value)
    {
      // Dispatch uses the static type T, not the runtime type, so a T of object or of an interface
      // finds no writer even when the value's own type has one.
      if ( typeof ( T ).BaseType == typeof ( Enum ) )
        _writers[typeof ( Enum )](writer, value);
      else 
        _writers[typeof ( T )] (writer, value);
    }

    /// <summary>
    /// Writes the specified value.
    /// Using reflection to figure out the type is slow processing.
    /// Use the extension method to write elementary types
    /// </summary>
    public static void Write(this IStreamWriter writer, object value)
    {
      // A null value throws here, before any writer is chosen.
      var type = value.GetType ( );

      // Every enum maps to the single Enum key and every array to IEnumerable; other collection
      // types, such as List<T>, have no key and make the lookup throw.
      if ( type.BaseType == typeof ( Enum ) )
        type = typeof ( Enum );

      else if ( type.IsArray )
        type = typeof ( System.Collections.IEnumerable );

      _writers[type](writer, value);
    }

    /// <summary>
    /// Both tables are filled once by the static constructor and only read afterwards, so
    /// concurrent lookups see a fixed set of keys.
    /// </summary>
    private static readonly Dictionary<Type, Action<IStreamWriter, object>> _writers;
    private static readonly Dictionary<Type, Func<IStreamReader, object>> _readers;

    static StreamReaderWriterExtensions()
    {
      #region Write Specializations

      _writers = new Dictionary<Type, Action<IStreamWriter, object>>
        {
        {typeof (int), (o, x) => o.Write((int)x)},
        {typeof (byte), (o, x) => o.Write((byte)x)},
        {typeof (float), (o, x) => o.Write((float)x)},
        {typeof (double), (o, x) => o.Write((double)x)},
        {typeof (string), (o, x) => o.Write((string)x)},
        {typeof (short), (o, x) => o.Write((short)x)},
        {typeof (char), (o, x) => o.Write((char)x)},
        {typeof (long), (o, x) => o.Write((long)x)},
        {typeof (ushort), (o, x) => o.Write((ushort)x)},
        {typeof (uint), (o, x) => o.Write((uint)x)},
        {typeof (System.Collections.IEnumerable), (o, x) => o.Write((System.Collections.IEnumerable)x)},
        {typeof (Enum), (o, x) => o.Write((Enum)x)},
        {typeof (bool), (o, x) => o.Write((bool)x)}
        };


      #endregion

      #region Read Specializations

      // Reads need no IEnumerable entry, since an element type cannot be recovered from
      // IEnumerable alone.
      _readers = new Dictionary<Type, Func<IStreamReader, object>>
        {
        {typeof (int), o => o.ReadInt32 ( )},
        {typeof (byte), o => o.ReadByte ( )},
        {typeof (float), o => o.ReadSingle ( )},
        {typeof (double), o => o.ReadDouble ( )},
        {typeof (string), o => o.ReadString ( )},
        {typeof (short), o => o.ReadInt16 ( )},
        {typeof (char), o => o.ReadChar ( )},
        {typeof (long), o => o.ReadInt64 ( )},
        {typeof (ushort), o => o.ReadUInt16 ( )},
        {typeof (uint), o => o.ReadUInt32 ( )},
        {typeof (Enum), o => o.ReadUInt32 ( )},
        {typeof (bool), o => o.ReadBoolean ( )}
        };

      #endregion
    }
  }
}
