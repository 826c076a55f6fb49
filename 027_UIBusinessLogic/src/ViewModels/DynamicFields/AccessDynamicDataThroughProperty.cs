/*
 * Reads a text value for a field by walking the base class's dotted property path, then turns the
 * object found into a string according to its display-value type.
 */
using GARSALIA.Core;
using System;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
    [GARSALIA.Core.Blur("AccessDynamicDataThroughProperty", 0)]
    public class AccessDynamicDataThroughProperty : AccessPropertyBase
    {
        public AccessDynamicDataThroughProperty(DynamicDataFieldAttribute att, string path) : base(att.Name, path) { }
        protected AccessDynamicDataThroughProperty(BlurSerializer s) : base(s) { }

        public override DynamicDataRetrievalStatus TryGetData(object dataSource, out string value)
        {
            value = null;

            // Null here covers both a null data source and any path segment that names no
            // property.
            object traversedResult = TraversePropertyPath(dataSource);

            if (traversedResult == null)
            {
                return DynamicDataRetrievalStatus.NotFound;
            }

            // Types are matched in order. A double display value with no raw value gives null yet
            // still reports Success, and any other type throws InvalidOperationException.
            value = traversedResult switch
            {
                IDoubleDisplayValue doubleValue => doubleValue.RawDisplayValue?.ToString(),
                IBoolValue boolValue => boolValue.BuildingValue.ToString(),
                IIntDisplayValue intValue => intValue.BuildingValue.ToString(),
                ITextValue textValue => textValue.BuildingValue,
                string s => s,
                _ => throw new InvalidOperationException()
            };

            return DynamicDataRetrievalStatus.Success;
        }
    }
}
