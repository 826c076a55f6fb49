/*
 * Reflection helpers for a serializer that handles tagged unions. An object holds an enum tag and
 * a union field whose type's members carry FieldOrder numbers. The tag's integer value selects the
 * member with the matching OrderNumber. Encoding writes the tag and then that member; decoding
 * reads them in the same order and stores both back. Other helpers classify primitive-like types
 * and create starting values for out arguments.
 */
using System;
using System.Linq;
using System.Reflection;

namespace GeoComClient
{
    internal class TypeConverterHelper
    {
        internal static bool IsUnionFieldTypeName(FieldInfo fieldInfo)
        {
            var result =
                fieldInfo.GetCustomAttributes(typeof(FieldUnionTypeNameAttribute), false).FirstOrDefault() as
                    FieldUnionTypeNameAttribute;
            return result != null;
        }

        internal static void EncodeUnionField<T>(IStreamWriter writer, T dataToEncode, FieldInfo[] fields,
            FieldInfo enumField)
        {
            // The first field that is not the tag is taken as the union field.
            var field = fields.FirstOrDefault(x => x != enumField);
            var type = field.FieldType;
            var enumValue = enumField.GetValue(dataToEncode);
            var unionFieldValue = field.GetValue(dataToEncode);
            // Unboxing with (int) requires the enum's underlying type to be int. For example, tag
            // value 2 selects the member marked FieldOrder with OrderNumber 2.
            var value = GetPrimitiveField((int)enumValue, type);
            var data = value.GetValue(unionFieldValue);
            writer.Write(enumValue);
            writer.Write(data);
        }

        internal static object DecodeUnionField(IStreamReader reader, FieldInfo[] fields, FieldInfo enumField,
            object createdType)
        {
            // The tag is read first because its value decides which member's type is read next.
            var enumValue = reader.Read(enumField.FieldType);
            var field = fields.FirstOrDefault(x => x != enumField);
            var type = field.FieldType;
            var value = GetPrimitiveField((int)enumValue, type);
            // A new union object is created, and only the selected member is filled.
            var instance = Activator.CreateInstance(type);
            var data = reader.Read(value.FieldType);
            value.SetValue(instance, data);
            field.SetValue(createdType, instance);
            enumField.SetValue(createdType, enumValue);
            // createdType is a boxed object, so the SetValue calls change it in place, and it is
            // returned to the caller.
            return createdType;
        }

        internal static FieldInfo GetPrimitiveField(int value, Type unionFieldType)
        {
            FieldInfo result = null;
            var fields = unionFieldType.GetFields();
            var query = fields.Select(x => new { Field = x, Attribute = x.GetCustomAttributes(typeof(FieldOrder), false).FirstOrDefault() as FieldOrder }).Where(x => x.Attribute != null && x.Attribute.OrderNumber == value).Select(x => x.Field);
            // Returns null when no member's OrderNumber equals the tag value.
            result = query.FirstOrDefault();
            return result;
        }

        internal static bool IsPrimitive(Type type)
        {
            // Strings and enums count as primitive here, alongside the CLR primitive types.
            return type.IsPrimitive || type == typeof(string) || type.BaseType == typeof(Enum);
        }

        /// <summary>
        /// Because out variables are not initialized, we have to do it here manually
        /// /// </summary>
        internal static T InitializeOutArgs<T>()
        {
            var type = typeof(T);
            if (IsPrimitive(type))
            {
                // Primitive types get default(T), which is null for string.
                var returnValue = default(T);
                return returnValue;
            }
            else
            {
                // Other types need a public parameterless constructor, except value types, which
                // are zero-initialized.
                return (T)Activator.CreateInstance(type);
            }
        }
    }
}
