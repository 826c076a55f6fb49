/*
 * A dynamic data field bound to one toy view model; CreateNew produces a field of the same kind
 * bound to another instance.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.Interfaces.Spreadsheet;

public interface IDynamicDataFieldWithInstance : IDynamicDataField, IDynamicData, IBlurSerializable
{
    IToyViewModel Instance { get; }

    IDynamicDataFieldWithInstance CreateNew(IToyViewModel newInstance);
}
