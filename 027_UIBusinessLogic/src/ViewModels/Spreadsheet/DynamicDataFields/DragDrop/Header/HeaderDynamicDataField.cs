/*
 * Wraps another field as that field's column header. Name puts the inner Name into the header
 * format, and TryGetData returns the inner Name translated, whatever instance is passed.
 */
using GARSALIA.Core;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Header;

[Blur("HeaderDynamicDataField", 0)]
public class HeaderDynamicDataField : IDynamicDataField
{
    private readonly IDynamicDataField _dynamicDataField;

    public HeaderDynamicDataField(IDynamicDataField dynamicDataField)
    {
        _dynamicDataField = dynamicDataField;
    }

    /// <summary>
    /// Reads back, as an object, the inner field that Serialize writes and casts it; a stored
    /// object that is not an IDynamicDataField makes the cast throw.
    /// </summary>
    protected HeaderDynamicDataField(BlurSerializer s) : this((IDynamicDataField)s.ReadObject())
    {}

    public string Name => string.Format(PropertyStrings._0___Header_, _dynamicDataField.Name);
    
    public void Serialize(BlurSerializer s)
    {
        s.Write((object)_dynamicDataField);
    }

    public DynamicDataRetrievalStatus TryGetData(object instance, out string value)
    {
        value = _dynamicDataField.Name.Translate();
        return DynamicDataRetrievalStatus.Successful;
    }
}
