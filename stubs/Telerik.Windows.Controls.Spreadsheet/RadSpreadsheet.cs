// Stand-in for Telerik's RadSpreadsheet (Telerik.Windows.Controls, .Spreadsheet, .Spreadsheet.Worksheets,
// .Spreadsheet.Commands, .Spreadsheet.Controls): the active worksheet's used cells in a read-only grid, with the worksheet
// editor's selection and commands.
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.Spreadsheet.Commands;
using Telerik.Windows.Controls.Spreadsheet.Worksheets;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls.Spreadsheet.Commands
{
    public class UICommandExecutingEventArgs : EventArgs
    {
        public UICommandExecutingEventArgs(ICommand command, object commandParameter)
        {
            Command = command;
            CommandParameter = commandParameter;
        }

        public ICommand Command { get; }
        public object CommandParameter { get; }
        public bool Cancel { get; set; }
    }

    public class UICommandExecutedEventArgs : EventArgs
    {
        public UICommandExecutedEventArgs(ICommand command, object commandParameter)
        {
            Command = command;
            CommandParameter = commandParameter;
        }

        public ICommand Command { get; }
        public object CommandParameter { get; }
    }

    /// <summary>A command of the worksheet editor: raises UICommandExecuting (cancellable) and UICommandExecuted around its action.</summary>
    public sealed class SpreadsheetCommand : ICommand
    {
        private readonly RadSheetEditorBase _editor;
        private readonly Action<object> _action;

        internal SpreadsheetCommand(RadSheetEditorBase editor, Action<object> action)
        {
            _editor = editor;
            _action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => _editor.Worksheet != null;

        public void Execute(object parameter)
        {
            if (!_editor.OnUICommandExecuting(this, parameter)) return;
            _action(parameter);
            _editor.OnUICommandExecuted(this, parameter);
        }
    }

    /// <summary>The editor's commands.</summary>
    public class WorkbookCommands
    {
        internal WorkbookCommands(RadWorksheetEditor editor)
        {
            SpreadsheetCommand Make(Action<object> action) => new(editor, action);
            Copy = Make(_ => editor.CopyToClipboard(false));
            Cut = Make(_ => editor.CopyToClipboard(true));
            Paste = Make(_ => editor.PasteFromClipboard());
            Clear = Make(_ => editor.SelectedCells?.Clear());
            // RemoveCellsCommand only clears the selected cells' contents in this stub, whereas
            // the library's remove-cells command deletes the cells and shifts the neighbouring
            // cells into their place.
            RemoveCellsCommand = Make(_ => editor.SelectedCells?.Clear());
            RemoveRowsCommand = Make(_ => editor.ClearWholeLines(rows: true));
            RemoveColumnsCommand = Make(_ => editor.ClearWholeLines(rows: false));
            UndoCommand = Make(_ => editor.Worksheet?.Workbook.History.Undo());
            RedoCommand = Make(_ => editor.Worksheet?.Workbook.History.Redo());
            NewFile = Make(_ => editor.Owner.NewWorkbook());
            OpenFile = Make(_ => editor.Owner.OpenWorkbook());
        }

        public ICommand Copy { get; }
        public ICommand Cut { get; }
        public ICommand Paste { get; }
        public ICommand Clear { get; }
        public ICommand RemoveCellsCommand { get; }
        public ICommand RemoveRowsCommand { get; }
        public ICommand RemoveColumnsCommand { get; }
        public ICommand UndoCommand { get; }
        public ICommand RedoCommand { get; }
        public ICommand NewFile { get; }
        public ICommand OpenFile { get; }
    }
}

namespace Telerik.Windows.Controls.Spreadsheet.Worksheets
{
    public class SelectionRange
    {
        internal SelectionRange(CellRange range)
        {
            SelectedCellRange = range;
        }

        public CellRange SelectedCellRange { get; }
    }

    public class ShapeSelection
    {
        public List<FloatingShapeBase> SelectedShapes { get; } = new();
    }

    /// <summary>The selected cell ranges (or shapes) of the worksheet editor.</summary>
    public class Selection
    {
        private readonly List<CellRange> _ranges = new() { new CellRange(0, 0, 0, 0) };

        public event EventHandler SelectionChanged;

        public IEnumerable<CellRange> SelectedRanges => _ranges;
        public SelectionRange ActiveRange => new(_ranges.Last());
        public CellIndex ActiveCellIndex => _ranges.Last().FromIndex;
        public ShapeSelection Shapes { get; } = new();
        public bool IsCellSelection => Shapes.SelectedShapes.Count == 0;

        public void Select(CellIndex index) => Select(new CellRange(index, index), false);

        public void Select(CellRange range, bool clearSelection = true)
        {
            if (clearSelection) _ranges.Clear();
            Shapes.SelectedShapes.Clear();
            _ranges.Add(range);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Select(IEnumerable<FloatingShapeBase> shapes, bool clearSelection = true)
        {
            if (clearSelection) Shapes.SelectedShapes.Clear();
            Shapes.SelectedShapes.AddRange(shapes);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Telerik.Windows.Controls.Spreadsheet
{
    public abstract class RadSheetEditorBase : Control
    {
        public event EventHandler<UICommandExecutingEventArgs> UICommandExecuting;
        public event EventHandler SheetChanged;
        public event EventHandler<UICommandExecutedEventArgs> UICommandExecuted;

        private Worksheet _worksheet;

        public Worksheet Worksheet
        {
            get => _worksheet;
            internal set
            {
                _worksheet = value;
                SheetChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal bool OnUICommandExecuting(ICommand command, object parameter)
        {
            var args = new UICommandExecutingEventArgs(command, parameter);
            UICommandExecuting?.Invoke(this, args);
            return !args.Cancel;
        }

        internal void OnUICommandExecuted(ICommand command, object parameter) => UICommandExecuted?.Invoke(this, new UICommandExecutedEventArgs(command, parameter));
    }

    /// <summary>Shows the active worksheet's cells (a read-only grid) and finds the cell under a point.</summary>
    public class NormalWorksheetEditorPresenter : DataGrid
    {
        /// <summary>The cell under the point (in this presenter's coordinates), or null when the point is over no cell.</summary>
        public CellIndex GetNearestCellIndexFromViewPoint(Point point)
        {
            var element = InputHitTest(point) as DependencyObject;
            while (element != null && element is not DataGridCell)
                element = System.Windows.Media.VisualTreeHelper.GetParent(element);
            if (element is not DataGridCell cell) return null;
            var row = Items.IndexOf(cell.DataContext);
            return row < 0 ? null : new CellIndex(row, cell.Column.DisplayIndex);
        }
    }

    public class RadWorksheetEditor : RadSheetEditorBase
    {
        internal RadWorksheetEditor(RadSpreadsheet owner)
        {
            Owner = owner;
            Commands = new WorkbookCommands(this);
            Selection.SelectionChanged += (s, e) => Owner.OnEditorSelectionChanged();
        }

        internal RadSpreadsheet Owner { get; }
        public WorkbookCommands Commands { get; }
        public Selection Selection { get; } = new();
        public NormalWorksheetEditorPresenter ActivePresenter => Owner.Grid;
        internal CellSelection SelectedCells => Worksheet?.Cells[Selection.SelectedRanges];

        internal void CopyToClipboard(bool cut)
        {
            var range = Selection.ActiveRange.SelectedCellRange;
            // Only the active range's raw values go to the clipboard, as tab-separated text, so
            // pasting brings back no formatting, unlike the library's copy.
            var rows = Enumerable.Range(range.FromIndex.RowIndex, range.RowCount).Select(r => string.Join("\t",
                Enumerable.Range(range.FromIndex.ColumnIndex, range.ColumnCount).Select(c => Worksheet.Cells[r, c].GetValue().Value.RawValue)));
            Clipboard.SetText(string.Join(Environment.NewLine, rows));
            if (cut) Worksheet.Cells[range].ClearValue();
        }

        internal void PasteFromClipboard()
        {
            if (!Clipboard.ContainsText()) return;
            var start = Selection.ActiveCellIndex;
            var lines = Clipboard.GetText().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            Worksheet.Workbook.History.BeginUndoGroup();
            for (int r = 0; r < lines.Length; r++)
            {
                var fields = lines[r].Split('\t');
                for (int c = 0; c < fields.Length; c++)
                    Worksheet.Cells[start.RowIndex + r, start.ColumnIndex + c].SetValue(fields[c]);
            }
            Worksheet.Workbook.History.EndUndoGroup();
        }

        /// <summary>Clears every cell of the selected rows or columns (within the used range); later lines are not moved up.</summary>
        internal void ClearWholeLines(bool rows)
        {
            var used = Worksheet.UsedCellRange;
            var ranges = Selection.SelectedRanges.Select(r => rows
                ? new CellRange(r.FromIndex.RowIndex, 0, r.ToIndex.RowIndex, used.ToIndex.ColumnIndex)
                : new CellRange(0, r.FromIndex.ColumnIndex, used.ToIndex.RowIndex, r.ToIndex.ColumnIndex));
            Worksheet.Cells[ranges].Clear();
        }
    }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows.Controls.Spreadsheet;

    /// <summary>Shows the active worksheet's used cells in a read-only grid; the editor works on the active worksheet.</summary>
    public class RadSpreadsheet : Control
    {
        public static readonly DependencyProperty WorkbookProperty = DependencyProperty.Register(nameof(Workbook), typeof(Workbook), typeof(RadSpreadsheet),
            new PropertyMetadata(null, (d, e) => ((RadSpreadsheet)d).OnWorkbookChanged((Workbook)e.OldValue, (Workbook)e.NewValue)));

        public RadSpreadsheet()
        {
            ActiveWorksheetEditor = new RadWorksheetEditor(this);
            Grid.SelectedCellsChanged += (s, e) =>
            {
                var cell = Grid.SelectedCells.FirstOrDefault();
                if (cell.Column != null) ActiveWorksheetEditor.Selection.Select(new CellIndex(Grid.Items.IndexOf(cell.Item), cell.Column.DisplayIndex));
            };
            AddVisualChild(Grid);
            Workbook = new Workbook();
            Workbook.Worksheets.Add();
        }

        public event EventHandler WorkbookChanged;
        public event EventHandler SelectionChanged;

        /// <summary>
        /// The grid is read-only in this stub, so cells can't be typed into, whereas the library's
        /// editor lets the user edit cells in place. The grid also shows only the used range, not
        /// the whole sheet.
        /// </summary>
        internal NormalWorksheetEditorPresenter Grid { get; } = new() { IsReadOnly = true, AutoGenerateColumns = true, SelectionUnit = DataGridSelectionUnit.Cell };
        public Workbook Workbook { get => (Workbook)GetValue(WorkbookProperty); set => SetValue(WorkbookProperty, value); }
        public RadWorksheetEditor ActiveWorksheetEditor { get; }
        public Worksheet ActiveWorksheet { get => Workbook?.ActiveWorksheet; set { if (Workbook != null) Workbook.ActiveWorksheet = value; } }

        private void OnWorkbookChanged(Workbook oldValue, Workbook newValue)
        {
            if (oldValue != null) oldValue.ActiveSheetChanged -= OnActiveSheetChanged;
            if (newValue != null) newValue.ActiveSheetChanged += OnActiveSheetChanged;
            OnActiveSheetChanged(this, EventArgs.Empty);
            WorkbookChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnActiveSheetChanged(object sender, EventArgs e)
        {
            if (ActiveWorksheetEditor.Worksheet != null) ActiveWorksheetEditor.Worksheet.CellsChanged -= OnCellsChanged;
            ActiveWorksheetEditor.Worksheet = ActiveWorksheet;
            if (ActiveWorksheet != null) ActiveWorksheet.CellsChanged += OnCellsChanged;
            OnCellsChanged(this, EventArgs.Empty);
        }

        /// <summary>Refills the grid from the used range: one column per sheet column, named A, B, ...</summary>
        private void OnCellsChanged(object sender, EventArgs e)
        {
            var sheet = ActiveWorksheet;
            var table = new DataTable();
            if (sheet != null)
            {
                var used = sheet.UsedCellRange;
                for (int c = 0; c <= used.ToIndex.ColumnIndex; c++) table.Columns.Add(NameConverter.ConvertColumnIndexToName(c));
                for (int r = 0; r <= used.ToIndex.RowIndex; r++)
                    table.Rows.Add(Enumerable.Range(0, used.ToIndex.ColumnIndex + 1)
                        .Select(c => (object)sheet.Cells[r, c].GetValue().Value.GetResultValueAsString(sheet.Cells[r, c].GetFormat().Value)).ToArray());
            }
            Grid.ItemsSource = table.DefaultView;
        }

        internal void OnEditorSelectionChanged() => SelectionChanged?.Invoke(this, EventArgs.Empty);

        internal void NewWorkbook()
        {
            var workbook = new Workbook();
            workbook.Worksheets.Add();
            Workbook = workbook;
        }

        internal void OpenWorkbook()
        {
            // Only .xlsx files are offered here, whereas the library's open command also accepts
            // other formats such as CSV.
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx" };
            if (dialog.ShowDialog() != true) return;
            using var stream = System.IO.File.OpenRead(dialog.FileName);
            Workbook = new Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx.XlsxFormatProvider().Import(stream, null);
        }

        protected override int VisualChildrenCount => 1;
        protected override System.Windows.Media.Visual GetVisualChild(int index) => Grid;

        protected override Size MeasureOverride(Size constraint)
        {
            Grid.Measure(constraint);
            return Grid.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            Grid.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}

namespace Telerik.Windows.Controls.Spreadsheet.Controls
{
    /// <summary>Shows the active cell's name and raw value of its spreadsheet.</summary>
    public class RadSpreadsheetFormulaBar : ContentControl
    {
        public static readonly DependencyProperty RadSpreadsheetProperty = DependencyProperty.Register(nameof(RadSpreadsheet), typeof(RadSpreadsheet), typeof(RadSpreadsheetFormulaBar),
            new PropertyMetadata(null, (d, e) => ((RadSpreadsheetFormulaBar)d).Attach((RadSpreadsheet)e.NewValue)));

        public RadSpreadsheet RadSpreadsheet { get => (RadSpreadsheet)GetValue(RadSpreadsheetProperty); set => SetValue(RadSpreadsheetProperty, value); }

        private void Attach(RadSpreadsheet spreadsheet)
        {
            if (spreadsheet == null) return;
            spreadsheet.SelectionChanged += (s, e) =>
            {
                var index = spreadsheet.ActiveWorksheetEditor.Selection.ActiveCellIndex;
                Content = index + "  " + spreadsheet.ActiveWorksheet?.Cells[index].GetValue().Value.RawValue;
            };
        }
    }

    /// <summary>Shows the number of selected cells of its spreadsheet.</summary>
    public class RadSpreadsheetStatusBar : ContentControl
    {
        public static readonly DependencyProperty RadSpreadsheetProperty = DependencyProperty.Register(nameof(RadSpreadsheet), typeof(RadSpreadsheet), typeof(RadSpreadsheetStatusBar),
            new PropertyMetadata(null, (d, e) => ((RadSpreadsheetStatusBar)d).Attach((RadSpreadsheet)e.NewValue)));

        public RadSpreadsheet RadSpreadsheet { get => (RadSpreadsheet)GetValue(RadSpreadsheetProperty); set => SetValue(RadSpreadsheetProperty, value); }

        private void Attach(RadSpreadsheet spreadsheet)
        {
            if (spreadsheet == null) return;
            spreadsheet.SelectionChanged += (s, e) => Content = spreadsheet.ActiveWorksheetEditor.Selection.SelectedRanges.Sum(r => r.RowCount * r.ColumnCount) + " cells";
        }
    }

    /// <summary>A drop-down list to pick from (themes, colours or fonts).</summary>
    public class GalleryBase : ComboBox
    {
    }

    /// <summary>
    /// ThemeGallery and ColorGallery get no items in this stub, whereas the library's galleries
    /// fill themselves with the themes and colours to pick from.
    /// </summary>
    public class ThemeGallery : GalleryBase
    {
    }

    public class ColorGallery : GalleryBase
    {
    }

    public class FontGallery : GalleryBase
    {
        public FontGallery()
        {
            ItemsSource = System.Windows.Media.Fonts.SystemFontFamilies.OrderBy(f => f.Source).ToList();
        }
    }
}
