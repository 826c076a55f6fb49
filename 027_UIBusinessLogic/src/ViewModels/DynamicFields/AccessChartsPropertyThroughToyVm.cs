/*
 * Wraps a chart field so it can be bound to a toy view model. Everything except chart retrieval
 * comes from AccessPropertyThroughToyVm, and GetChartViewModel passes the call on to the wrapped
 * field.
 */
using GARSALIA.Core;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
	[Blur("AccessChartsPropertyThroughToyVm", 0)]
	public class AccessChartsPropertyThroughToyVm : AccessPropertyThroughToyVm, IDynamicChartDataField
	{
		IDynamicChartDataField ChartDataField => (IDynamicChartDataField)_objectBeingDecorated;

		public AccessChartsPropertyThroughToyVm(IDynamicChartDataField objectBeingDecorated, IToyViewModel toyVm) : base(objectBeingDecorated, toyVm) { }

		protected AccessChartsPropertyThroughToyVm(BlurSerializer s) : base(s) { }

		#region IDynamicDataField

		public DynamicDataRetrievalStatus GetChartViewModel(object dataSource, out IFitDetailsBindable value)
		{
			// Unlike the inherited TryGetData, this passes the caller's dataSource through
			// unchanged rather than substituting the bound ToyVm.
			return ChartDataField.GetChartViewModel(dataSource, out value);
		}

		#endregion IDynamicDataField
	}
}
