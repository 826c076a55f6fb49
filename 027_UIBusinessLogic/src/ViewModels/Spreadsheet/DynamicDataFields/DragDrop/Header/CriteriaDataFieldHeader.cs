/*
 * Header cell for a criteria column, identified by a CriteriaDataField value. Its Name wraps the
 * value's localization key in the header format, and its data is that key whatever row instance is
 * asked.
 */
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.DynamicFields;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Header;

[Blur("EnumDynamicDataField", 0)]
public class CriteriaDataFieldHeader : IDynamicDataField
{
    private readonly CriteriaDataField _enumValue;

    public CriteriaDataFieldHeader(CriteriaDataField enumValue)
    {
        _enumValue = enumValue;
    }

    /// <summary>
    /// Reads the single value that Serialize writes, so both must stay in step.
    /// </summary>
    protected CriteriaDataFieldHeader(BlurSerializer s) : this(s.Read<CriteriaDataField>())
    {}

    public string Name => string.Format(PropertyStrings._0___Header_, EnumHelper.GetLocalizationKey(_enumValue));

    public void Serialize(BlurSerializer s)
    {
        s.Write(_enumValue);
    }

    /// <summary>
    /// The instance is ignored and the result is always Successful.
    /// </summary>
    public DynamicDataRetrievalStatus TryGetData(object instance, out string value)
    {
        value = EnumHelper.GetLocalizationKey(_enumValue);
        return DynamicDataRetrievalStatus.Successful;
    }
}
