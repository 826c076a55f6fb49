/*
 * Renders an object graph as indented text. Dump creates the output buffer, a set that collects
 * every runtime type met, and a set of visited references, then hands all three to DumpValue,
 * which recurses through the graph. Each DumpValue call writes one value and ends its line. The
 * caller has already written the indent and the label or index. Scalars and values at the depth
 * limit print through ToString, enumerables print their items by index, and other objects print
 * each readable field and non-indexed property.
 */
using System.Collections;
using System.Reflection;
using System.Text;

namespace UI.BusinessLogic.HeavyStuff
{
    /// <summary>
    /// Writes an object's fields and properties (public and private) as indented text, descending into
    /// members and collection items down to a given depth. Objects met twice are written once.
    /// </summary>
    public static class ObjectDumper
    {
        /// <summary>
        /// depth counts levels below the root, so with depth 0 even the root is printed with
        /// ToString. indentSize is the number of spaces per level.
        /// </summary>
        public static string Dump(object value, out HashSet<Type> typesEncountered, int depth, int indentSize)
        {
            var text = new StringBuilder();
            typesEncountered = new HashSet<Type>();
            // Reference equality is used, so two distinct objects that compare equal are both
            // written, and no overridden Equals is called during the walk.
            DumpValue(text, value, 0, depth, indentSize, typesEncountered, new HashSet<object>(ReferenceEqualityComparer.Instance));
            return text.ToString();
        }

        private static void DumpValue(StringBuilder text, object value, int level, int depth, int indentSize, HashSet<Type> types, HashSet<object> visited)
        {
            if (value == null)
            {
                text.AppendLine("null");
                return;
            }

            var type = value.GetType();
            // The type is recorded before the scalar and depth test, so types of values cut off by
            // the depth limit are still reported.
            types.Add(type);
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime || value is Guid || level >= depth)
            {
                text.AppendLine(value.ToString());
                return;
            }

            // Value types are not tracked, because each boxed copy is a new reference. A repeated
            // reference prints only its type and a marker, which also stops cycles from recursing
            // forever.
            if (!type.IsValueType && !visited.Add(value))
            {
                text.AppendLine("{" + type.FullName + "} (already written)");
                return;
            }

            text.AppendLine("{" + type.FullName + "}");
            // Children sit one level deeper than this value: at level 1 with indentSize 2 they get
            // 4 spaces.
            var indent = new string(' ', (level + 1) * indentSize);
            // Strings were already printed whole above, so they never reach this branch as
            // character sequences.
            if (value is IEnumerable items)
            {
                var index = 0;
                foreach (var item in items)
                {
                    text.Append(indent).Append('[').Append(index++).Append("] ");
                    DumpValue(text, item, level + 1, depth, indentSize, types, visited);
                }
                return;
            }

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Public and private instance fields come first, including compiler backing fields, so
            // an auto-property shows twice: once as its field and once as itself. Private fields
            // declared in base classes are not returned by GetFields.
            foreach (var member in type.GetFields(flags).Cast<MemberInfo>().Concat(type.GetProperties(flags).Where(p => p.CanRead && p.GetIndexParameters().Length == 0)))
            {
                object memberValue;
                try
                {
                    memberValue = member is FieldInfo field ? field.GetValue(value) : ((PropertyInfo)member).GetValue(value);
                }
                catch (Exception exception)
                {
                    // A read that throws is shown as the exception's type name, unwrapping the
                    // invocation wrapper that reflection adds, so one failing member does not stop
                    // the dump.
                    memberValue = (exception.InnerException ?? exception).GetType().Name;
                }

                text.Append(indent).Append(member.Name).Append(" = ");
                DumpValue(text, memberValue, level + 1, depth, indentSize, types, visited);
            }
        }
    }
}
