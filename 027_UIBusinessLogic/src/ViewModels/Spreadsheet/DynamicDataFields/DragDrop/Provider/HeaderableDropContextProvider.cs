/*
 * Holds a drop context in two views, plain and with a header row, and returns one of them based on
 * showHeaders. Each static factory builds the plain BaseDropContext first and wraps that same
 * instance in DropContextWithHeaders. Both views therefore share the data rows, and the header
 * view differs only by its extra row 0. The private constructor limits creation to these
 * factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.ViewModels.DynamicFields;
using UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.DropContext;
using UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Header;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Spreadsheet.DynamicDataFields.DragDrop.Provider
{
    public class HeaderableDropContextProvider : IDropContextProvider
    {
        private readonly DropContextWithHeaders _withHeaders;
        private readonly IDropContext _withoutHeaders;

        private HeaderableDropContextProvider(IDropContext withoutHeaders, DropContextWithHeaders withHeaders)
        {
            _withoutHeaders = withoutHeaders ?? throw new ArgumentNullException(nameof(withoutHeaders));
            _withHeaders = withHeaders ?? throw new ArgumentNullException(nameof(withHeaders));
        }

        public IDropContext GetDropContext(bool showHeaders)
        {
            if (!showHeaders)
            {
                return _withoutHeaders;
            }
            return _withHeaders;
        }

        /// <summary>
        /// Builds a one-row grid whose headers wrap each field of the row, so the header count
        /// equals the row length. An empty row gives no headers, and DropContextWithHeaders then
        /// throws ArgumentException.
        /// </summary>
        public static HeaderableDropContextProvider CreateWithOneHeaderRow(List<IDynamicDataField> row)
        {
            var baseContext = new BaseDropContext(new List<IReadOnlyList<IDynamicDataField>>()
            {
                row,
            });

            var headers = row
                    .Select(r =>
                    {
                        return new HeaderDynamicDataField(r);
                    }).ToList();
            
            return new HeaderableDropContextProvider(
                baseContext,
                new DropContextWithHeaders(
                    baseContext,
                    headers));
        }

        /// <summary>
        /// Headers come from the first row only, and empty input makes First throw. If a later row
        /// is longer than the first, Columns exceeds the header count and the
        /// DropContextWithHeaders constructor throws.
        /// </summary>
        public static HeaderableDropContextProvider CreateCriteriaWithHeaders(IReadOnlyList<CriteriaRowDynamicDataFieldGroup> rows)
        {
            var headers = rows.First().CriteriaDataFields
                .Select(c => new CriteriaDataFieldHeader(c.DataField))
                .ToList();

            var baseContext = new BaseDropContext(rows.Select(r => r.CriteriaDataFields).ToList());
                
            return new HeaderableDropContextProvider(
                baseContext,
                new DropContextWithHeaders(
                    baseContext,
                    headers));
        }

        /// <summary>
        /// A 1x1 grid; its header view has 2 rows, with the header at row 0 and the field at row 1.
        /// </summary>
        public static HeaderableDropContextProvider CreateForSingleDataField(IDynamicDataField dynamicData)
        {
            var baseContext = new BaseDropContext(new List<IReadOnlyList<IDynamicDataField>>()
            {
                new List<IDynamicDataField>
                {
                    dynamicData
                }
            });
            
            return new HeaderableDropContextProvider(
                baseContext,
                new DropContextWithHeaders(
                    baseContext,
                    new List<IDynamicDataField>
                    {
                        new HeaderDynamicDataField(dynamicData)
                    }));
        }
    }
}
