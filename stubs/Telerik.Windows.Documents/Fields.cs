// Stand-in for Telerik's code-based fields (Telerik.Windows.Documents.Model.Fields, .Fields.CodeExpressions): a field whose
// code is its type name and one argument held in a field property.
using Telerik.Windows.Documents.Model.Fields.CodeExpressions;

namespace Telerik.Windows.Documents.Model.Fields.CodeExpressions
{
    public class FieldCodeExpression
    {
        public FieldCodeExpression(string fieldTypeName)
        {
            FieldTypeName = fieldTypeName;
        }

        public string FieldTypeName { get; }
    }

    public class FieldArgumentNode
    {
        public FieldArgumentNode(string value)
        {
            Value = value;
        }

        public string Value { get; }
        public override string ToString() => Value;
    }

    public class FieldNodeWithArgumentBase : FieldCodeExpression
    {
        public FieldNodeWithArgumentBase(string fieldTypeName, FieldArgumentNode argument) : base(fieldTypeName)
        {
            FieldArgumentNode = argument;
        }

        public FieldArgumentNode FieldArgumentNode { get; }
    }
}

namespace Telerik.Windows.Documents.Model.Fields
{
    public sealed class FieldPropertyDefinition
    {
        public FieldPropertyDefinition(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    /// <summary>One value of a field, kept as text.</summary>
    public class FieldProperty
    {
        public FieldProperty(Field field, FieldPropertyDefinition propertyDefinition)
        {
            Field = field;
            PropertyDefinition = propertyDefinition;
        }

        public Field Field { get; }
        public FieldPropertyDefinition PropertyDefinition { get; }
        public string Value { get; private set; }

        public void SetValue(object value) => Value = value?.ToString();
        public string GetValue() => Value;
        public void CopyPropertiesFrom(FieldProperty other) => Value = other?.Value;
    }

    /// <summary>Builds a field's code text: the type name and its arguments.</summary>
    public class FieldCodeBuilder
    {
        private readonly List<string> _parts = new();

        internal void Reset(string fieldTypeName)
        {
            _parts.Clear();
            _parts.Add(fieldTypeName);
        }

        public void SetFieldArgument(FieldProperty property) => _parts.Add("\"" + property?.Value + "\"");

        public override string ToString() => string.Join(" ", _parts);
    }

    /// <summary>Makes code-based fields by type name.</summary>
    public static class CodeBasedFieldFactory
    {
        private static readonly Dictionary<string, Func<CodeBasedField>> Factories = new(StringComparer.OrdinalIgnoreCase);

        public static void RegisterFieldType(string fieldTypeName, Func<CodeBasedField> initializer) => Factories[fieldTypeName] = initializer;

        public static CodeBasedField CreateField(string fieldTypeName) => Factories.TryGetValue(fieldTypeName, out var make) ? make() : null;
    }

    /// <summary>How a field type is updated: fields with a lower priority are updated later.</summary>
    public class FieldTypeUpdateInfo
    {
        public int Priority { get; set; }
    }

    /// <summary>Holds the update info registered for each field type.</summary>
    public static class FieldsUpdateManager
    {
        private static readonly Dictionary<Type, FieldTypeUpdateInfo> UpdateInfos = new();

        public static void RegisterFieldUpdateInfo(Type fieldType, FieldTypeUpdateInfo info) => UpdateInfos[fieldType] = info;
    }
}

namespace Telerik.Windows.Documents.Model
{
    using Telerik.Windows.Documents.Model.Fields;

    public abstract class CodeBasedField : Field
    {
        protected FieldCodeBuilder CodeBuilder { get; } = new();

        /// <summary>The field's code: its type name and arguments.</summary>
        public string FieldCode
        {
            get
            {
                CodeBuilder.Reset(FieldTypeName);
                BuildCodeOverride();
                return CodeBuilder.ToString();
            }
        }

        /// <summary>Reads the field from its code text ("TYPE \"argument\"").</summary>
        public void SetCode(string code)
        {
            var parts = (code ?? string.Empty).Trim().Split(' ', 2);
            var argument = parts.Length > 1 ? new FieldArgumentNode(parts[1].Trim('"')) : null;
            CopyPropertiesFromCodeExpression(new FieldNodeWithArgumentBase(parts[0], argument));
        }

        protected virtual void CopyPropertiesFromCodeExpression(FieldCodeExpression fieldCodeExpression)
        {
        }

        protected virtual void BuildCodeOverride()
        {
        }
    }
}
