/*
 * Serialises objects to bytes and back by walking their public fields with reflection. Primitive
 * values go straight to a stream writer or reader; structured types are handled field by field,
 * recursing into nested types. Union fields are handed to a helper that finishes the object, and
 * arrays tied to a length field through FieldLengthNameAttribute take their size from, or write
 * their size into, that field. The boolean-as-byte setting is passed to both stream factories and
 * also controls whether Encode trims a trailing comma.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GeoComClient
{
    internal class TypeConverter : ITypeConverter
    {
        //// NOTE: The Geo com interface is not like it should be
        //// All boolean (the datatype reads as such) are 1-byte-integers
        private readonly bool useByteAsBoolean = true;

        public byte[] Encode<T>(T toEncode)
        {
            using (var ms = new MemoryStream())
            {
                using (var writer = StreamExtensions.CreateStreamWriter(ms, this.useByteAsBoolean))
                {
                    this.Encode(writer, toEncode, typeof(T));
                }

                // Encode result and remove the last comma
                var retVal = ms.ToArray();
                if (this.useByteAsBoolean)
                {
                    return retVal;
                }
                else
                {
                    var last = retVal.Last();
                    // With the flag off, a trailing comma byte is removed; e.g. output ending in
                    // "1,2," becomes "1,2".
                    if (last == ","[0])
                    {
                        return retVal.Take(retVal.Length - 1).ToArray();
                    }

                    return retVal;
                }
            }
        }

        public TS Decode<TS>(byte[] toDecode)
        {
            using (var ms = new MemoryStream(toDecode))
            {
                using (var reader = StreamExtensions.CreateStreamReader(ms, this.useByteAsBoolean))
                {
                    // The cast fails if the decoded object is not a TS.
                    return (TS)this.Decode(reader, typeof(TS));
                }
            }
        }

        private void Encode<T>(IStreamWriter writer, T dataToEncode, Type type)
        {
            if (TypeConverterHelper.IsPrimitive(type))
            {
                writer.Write(dataToEncode);
                return;
            }

            // Fields are sorted by metadata token so they are written in a stable order.
            var fields = type.GetFields().OrderBy(f => f.MetadataToken).ToArray();
            foreach (var field in fields)
            {
                var dte = field.GetValue(dataToEncode);
                // The runtime type of the value, not the declared field type, is what a nested
                // Encode recurses with.
                var fieldType = dte.GetType();
                var fitn = field.FieldType;

                if (TypeConverterHelper.IsUnionFieldTypeName(field))
                {
                    TypeConverterHelper.EncodeUnionField(writer, dataToEncode, fields, field);
                    // The union helper handles this field and the ones after it, so the loop ends
                    // here.
                    return;
                }

                if (fitn.IsArray)
                {
                    var attr = field.GetCustomAttributes(typeof(FieldLengthNameAttribute), false).FirstOrDefault() as FieldLengthNameAttribute;
                    if (attr != null && (fitn == typeof(char[]) || fitn == typeof(byte[])))
                    {
                        var lengthField = fields.SingleOrDefault(f => f.Name == attr.LengthFieldName);
                        // The named length field decides how many elements are written; e.g. a
                        // value of 300 writes 300 elements, and a value outside 0 to 65535 makes
                        // Convert.ToUInt16 throw OverflowException.
                        var length = lengthField.GetValue(dataToEncode);

                        if (fitn == typeof(char[]))
                        {
                            writer.Write((char[])dte, Convert.ToUInt16(length));
                        }
                        else
                        {
                            writer.Write((byte[])dte, Convert.ToUInt16(length));
                        }
                    }
                    else
                    {
                        writer.Write(dte);
                    }
                }
                else
                {
                    if (TypeConverterHelper.IsPrimitive(field.FieldType))
                    {
                        writer.Write(dte);
                    }
                    else
                    {
                        this.Encode(writer, dte, fieldType);
                    }
                }
            }
        }

        private object Decode(IStreamReader reader, Type type)
        {
            if (TypeConverterHelper.IsPrimitive(type))
            {
                return reader.Read(type);
            }

            // Needs a type that Activator can build without arguments; its field initialisers
            // supply any preset arrays.
            var result = Activator.CreateInstance(type);
            var fields = type.GetFields();

            for (int i = 0; i < fields.Length; i++)
            {
                var field = fields[i];
                var fitn = field.FieldType;

                if (TypeConverterHelper.IsUnionFieldTypeName(field))
                {
                    // The helper's result replaces the partly filled object and no further fields
                    // are read here.
                    return TypeConverterHelper.DecodeUnionField(reader, fields, field, result);
                }

                if (fitn.IsArray)
                {
                    var attr = field.GetCustomAttributes(typeof(FieldLengthNameAttribute), false).FirstOrDefault() as FieldLengthNameAttribute;

                    // Attributed arrays other than byte[] are read with their length taken from
                    // the stream; byte[] falls through to the fixed-size path below.
                    if (attr != null && fitn != typeof(byte[]))
                    {
                        DecodeLengthPrefixedArray(reader, field, result, fields, attr);
                    }
                    else
                    {
                        // The array already in the new instance's field is passed to ReadBuffer.
                        var actualArray = reader.ReadBuffer(field.GetValue(result) as Array);
                        field.SetValue(result, actualArray);
                    }
                }
                else
                {
                    if (TypeConverterHelper.IsPrimitive(fitn))
                    {
                        var value = reader.Read(fitn);
                        field.SetValue(result, value);
                    }
                    else
                    {
                        var value = this.Decode(reader, fitn);
                        field.SetValue(result, value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads a counted block, stores it in the array field, then writes the element count into
        /// the named length field as a ushort, so the two fields agree after decoding.
        /// </summary>
        private static void DecodeLengthPrefixedArray(IStreamReader reader, FieldInfo field, object target, FieldInfo[] fields, FieldLengthNameAttribute attribute)
        {
            var bytes = reader.ReadBytes();
            field.SetValue(target, bytes);
            var lengthFieldInfo = fields.SingleOrDefault(ad => ad.Name == attribute.LengthFieldName);
            lengthFieldInfo.SetValue(target, (ushort)bytes.Length);
        }
    }
}
