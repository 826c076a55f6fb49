/*
 * Exposes a chart view model rather than a text value, reached by walking a dotted property path
 * from a data source. The path walk and the name and path handling come from AccessPropertyBase.
 */
using GARSALIA.Core;
using System;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.DynamicFields
{
    [GARSALIA.Core.Blur("AccessChartThroughProperty", 0)]
    public class AccessChartThroughProperty : AccessPropertyBase, IDynamicChartDataField
    {
        public AccessChartThroughProperty(DynamicDataFieldAttribute att, string path) : base(att.Name, path) { }
        protected AccessChartThroughProperty(BlurSerializer s) : base(s) { }

        /// <summary>
        /// Text retrieval is not supported for this field; callers read chart fields through
        /// GetChartViewModel instead.
        /// </summary>
        public override DynamicDataRetrievalStatus TryGetData(object dataSource, out string value)
        {
            throw new InvalidOperationException("Should not be called for this type!");
        }

        public DynamicDataRetrievalStatus GetChartViewModel(object dataSource, out IFitDetailsBindable value)
        {
            value = null;
            // A missing path segment and a result of any other type both end as null, and so as
            // NotFound.
            var tryHere = TraversePropertyPath(dataSource) as IFitDetailsBindable;

            if (tryHere == null)
            {
                return DynamicDataRetrievalStatus.NotFound;
            }

            value = tryHere;
            return DynamicDataRetrievalStatus.Success;
        }
    }
}
