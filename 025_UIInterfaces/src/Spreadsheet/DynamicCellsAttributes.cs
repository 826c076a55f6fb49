/*
 * Two property attributes. One gives a property a name, a field type (Data unless set) and an
 * ordering value (0 unless set). The other places a property in a named field group.
 */
using System;

namespace UI.Interfaces.Spreadsheet
{
	[AttributeUsage(AttributeTargets.Property)]
	public class DynamicDataFieldAttribute : Attribute
	{
		public string Name { get; }
		public DynamicDataFieldType FieldType { get; }
		public int OrderPririty { get; }

		public DynamicDataFieldAttribute(string name, DynamicDataFieldType fieldType = DynamicDataFieldType.Data, int orderPriority = 0)
		{
			Name = name;
			FieldType = fieldType;
			OrderPririty = orderPriority;
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class DynamicDataGroupAttribute : Attribute
	{
		public string Name { get; }
		public DynamicDataFieldGroup FieldGroup { get; }

		public DynamicDataGroupAttribute(string name, DynamicDataFieldGroup fieldGroup)
		{
			Name = name;
			FieldGroup = fieldGroup;
		}
	}
}
