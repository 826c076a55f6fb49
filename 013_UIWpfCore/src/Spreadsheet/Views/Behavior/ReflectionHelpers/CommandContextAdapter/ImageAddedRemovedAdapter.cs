using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;
using UI.BusinessLogic.Helpers.FasterReflection;
using UI.Interfaces.Spreadsheet;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.ReflectionHelpers.CommandContextAdapter
{
    // Adapter for adding/removing an image (floating shape) and checking intersection of an image with cell
    public class ImageAddedRemovedAdapter : IImageCommandContextAdapter
    {
        /// <summary>
        /// The shape is only read here, so the anchor is resolved on each call and reflects the
        /// shape's current position.
        /// </summary>
        readonly FloatingShapeBase _shape;

        // Cached accessor for private field "cellRange" in FloatingShapeBase
        System.Func<FloatingShapeBase, Telerik.Windows.Documents.Spreadsheet.Model.CellIndex> _getCellIndex;
        /// <summary>
        /// beingAdded is stored as given, and BeingRemoved is always its opposite, so one adapter
        /// never reports both.
        /// </summary>
        public ImageAddedRemovedAdapter(FloatingShapeBase shape, bool beingAdded)
        {
            _shape = shape;
            BeingAdded = beingAdded;
        }

        // Check if this cell has intersection with imageCellContext
        // FloatingShapeBase has only one cell index for the anchor point (InsertionCellIndex), but we never call this method with size change (AnchorChangeCommandContext is not handled)
        public bool ContainsCell(SpreadsheetCellContext imageCellContext)
        {
            // The field accessor is built lazily on the first call and then reused by later calls
            // on this instance.
            if (_getCellIndex == null)
            {
                _getCellIndex = FieldAccessorProvider.FA.CreateTypedFieldAccessDelegate<FloatingShapeBase, Telerik.Windows.Documents.Spreadsheet.Model.CellIndex>("cellRange");
            }
            // The private "cellRange" field is read as a CellIndex, so only the anchor cell is
            // compared, not the cells the picture covers.
            Telerik.Windows.Documents.Spreadsheet.Model.CellIndex anchorCell = _getCellIndex(_shape);
            // A match needs both row and column to be equal, so a picture spanning several cells
            // reports only its anchor cell.
            return imageCellContext.Row == anchorCell.RowIndex && imageCellContext.Column == anchorCell.ColumnIndex;
        }

        public bool BeingAdded { get; }

        public bool BeingRemoved { get { return !BeingAdded; } }

        /// <summary>
        /// ImageId is read from the shape on every access rather than copied at construction.
        /// </summary>
        public int ImageId { get { return _shape.Id; } }
    }
}
