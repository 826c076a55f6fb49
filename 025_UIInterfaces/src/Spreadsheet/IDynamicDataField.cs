/*
 * A named, serializable field that tries to read a string from an instance and returns a retrieval
 * status.
 */
using GARSALIA.Core;

namespace UI.Interfaces.Spreadsheet;

public interface IDynamicDataField : IDynamicData, IBlurSerializable
{
    DynamicDataRetrievalStatus TryGetData(object instance, out string value);
}
