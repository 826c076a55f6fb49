/*
 * Chooses the wrapper that binds a field to a toy view model: chart fields get
 * AccessChartsPropertyThroughToyVm so GetChartViewModel stays reachable, and all other fields get
 * AccessPropertyThroughToyVm.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
    public static class DynamicDataFieldToyVmDecorator
    {
        public static IDynamicDataFieldWithInstance DecorateWithToyVm(this IDynamicDataField d, IToyViewModel t)
        {
	        if (d is IDynamicChartDataField chartDataField)
	        {
		        return new AccessChartsPropertyThroughToyVm(chartDataField, t);
	        }

	        return new AccessPropertyThroughToyVm(d, t);
        }
    }
}
