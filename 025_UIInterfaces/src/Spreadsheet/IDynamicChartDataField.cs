/*
 * A dynamic data field that also fills a fit-details chart view model from a data source and
 * returns a retrieval status.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.Interfaces.Spreadsheet;

public interface IDynamicChartDataField : IDynamicDataField, IDynamicData, IBlurSerializable
{
    DynamicDataRetrievalStatus GetChartViewModel(object dataSource, out IFitDetailsBindable value);
}
