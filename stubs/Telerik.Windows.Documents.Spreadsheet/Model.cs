// Stand-in for Telerik's spreadsheet model (Telerik.Windows.Documents.Spreadsheet.Model, .Model.Shapes, .History, .Commands,
// .PropertySystem, .Formatting, Telerik.Windows.Documents.Media): workbooks of worksheets whose cells hold values and formats.
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using Telerik.Windows.Documents.Spreadsheet.Commands;
using Telerik.Windows.Documents.Spreadsheet.History;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;

namespace Telerik.Windows.Documents.Media
{
    /// <summary>Encoded image bytes and their file extension.</summary>
    public class ImageSource
    {
        public ImageSource(Stream stream, string extension)
        {
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            Data = copy.ToArray();
            Extension = extension;
        }

        public byte[] Data { get; }
        public string Extension { get; }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Commands
{
    public class CommandExecutingEventArgs : EventArgs
    {
        public CommandExecutingEventArgs(string commandName, object commandParameter)
        {
            CommandName = commandName;
            CommandParameter = commandParameter;
        }

        public string CommandName { get; }
        public object CommandParameter { get; }
        public bool Cancel { get; set; }
        public bool IsInUndo { get; internal set; }
        internal object CommandContext => CommandParameter;
    }

    public class CommandExecutedEventArgs : EventArgs
    {
        public CommandExecutedEventArgs(string commandName, object commandParameter)
        {
            CommandName = commandName;
            CommandParameter = commandParameter;
        }

        public string CommandName { get; }
        public object CommandParameter { get; }
        public bool IsInUndo { get; internal set; }
        internal object CommandContext => CommandParameter;
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.History
{
    /// <summary>Undo and redo of cell changes; changes made inside an undo group undo together.</summary>
    public class WorkbookHistory
    {
        private readonly Stack<List<Action[]>> _undo = new(), _redo = new();
        private List<Action[]> _group;
        private bool _replaying;

        public bool IsEnabled { get; set; } = true;
        public bool CanUndo => _undo.Count > 0;
        public bool CanRedo => _redo.Count > 0;

        internal void Record(Action undo, Action redo)
        {
            if (!IsEnabled || _replaying) return;
            if (_group != null) _group.Add(new[] { undo, redo });
            else _undo.Push(new List<Action[]> { new[] { undo, redo } });
            _redo.Clear();
        }

        public void BeginUndoGroup() => _group ??= new List<Action[]>();

        public void EndUndoGroup()
        {
            if (_group?.Count > 0) _undo.Push(_group);
            _group = null;
        }

        public void CancelUndoGroup()
        {
            Replay(_group ?? new List<Action[]>(), 0, true);
            _group = null;
        }

        public bool Undo() => Move(_undo, _redo, 0);

        public bool Redo() => Move(_redo, _undo, 1);

        public void Clear()
        {
            _undo.Clear();
            _redo.Clear();
            _group = null;
        }

        private bool Move(Stack<List<Action[]>> from, Stack<List<Action[]>> to, int which)
        {
            if (from.Count == 0) return false;
            var step = from.Pop();
            Replay(step, which, which == 0);
            to.Push(step);
            return true;
        }

        private void Replay(List<Action[]> step, int which, bool reverse)
        {
            _replaying = true;
            try
            {
                foreach (var action in reverse ? Enumerable.Reverse(step) : step) action[which]();
            }
            finally { _replaying = false; }
        }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.PropertySystem
{
    public abstract class WorksheetPropertyBagBase
    {
        internal static long ConvertCellIndexToLong(int rowIndex, int columnIndex) => ((long)rowIndex << 32) | (uint)columnIndex;
    }

    /// <summary>A property that cells (or other parts of a sheet) carry.</summary>
    public interface IPropertyDefinition
    {
        string Name { get; }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Formatting.FormatStrings.Builders
{
    public static class NumberFormatStringBuilder
    {
        /// <summary>Number formats with the given decimals, with and without negatives in brackets.</summary>
        public static IEnumerable<string> BuildFormatStrings(int decimalPlaces, bool useThousandSeparator)
        {
            string number = (useThousandSeparator ? "#,##0" : "0") + (decimalPlaces > 0 ? "." + new string('0', decimalPlaces) : string.Empty);
            return new[] { number, number + "_);(" + number + ")", number + ";[Red]" + number };
        }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model.Shapes
{
    public abstract class FloatingShapeBase
    {
        private static int _nextId;
        private CellIndex cellRange;

        protected FloatingShapeBase(Worksheet worksheet, CellIndex cellIndex, double offsetX, double offsetY)
        {
            Worksheet = worksheet;
            cellRange = cellIndex;
            OffsetX = offsetX;
            OffsetY = offsetY;
            Id = ++_nextId;
        }

        public int Id { get; }
        public string Name { get; set; }
        public Worksheet Worksheet { get; }
        public CellIndex CellIndex { get => cellRange; set => cellRange = value; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public class FloatingImage : FloatingShapeBase
    {
        public FloatingImage(Worksheet worksheet, CellIndex cellIndex, double offsetX, double offsetY) : base(worksheet, cellIndex, offsetX, offsetY)
        {
        }

        public Telerik.Windows.Documents.Media.ImageSource ImageSource { get; set; }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    public static class SpreadsheetDefaultValues
    {
        public const int RowCount = 1048576;
        public const int ColumnCount = 16384;
        public const long CellCount = (long)RowCount * ColumnCount;
    }

    public sealed class CellIndex : IEquatable<CellIndex>
    {
        public CellIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }
        public int ColumnIndex { get; }

        public bool Equals(CellIndex other) => other is not null && other.RowIndex == RowIndex && other.ColumnIndex == ColumnIndex;
        public override bool Equals(object obj) => Equals(obj as CellIndex);
        public override int GetHashCode() => HashCode.Combine(RowIndex, ColumnIndex);
        public static bool operator ==(CellIndex a, CellIndex b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(CellIndex a, CellIndex b) => !(a == b);
        public override string ToString() => NameConverter.ConvertCellIndexToName(this);
    }

    public static class NameConverter
    {
        public static string ConvertColumnIndexToName(int columnIndex)
        {
            string name = string.Empty;
            for (int c = columnIndex + 1; c > 0; c = (c - 1) / 26) name = (char)('A' + (c - 1) % 26) + name;
            return name;
        }

        public static string ConvertCellIndexToName(CellIndex index) => ConvertColumnIndexToName(index.ColumnIndex) + (index.RowIndex + 1);
    }

    public sealed class CellRange : IEquatable<CellRange>
    {
        public CellRange(CellIndex fromIndex, CellIndex toIndex)
        {
            FromIndex = new CellIndex(Math.Min(fromIndex.RowIndex, toIndex.RowIndex), Math.Min(fromIndex.ColumnIndex, toIndex.ColumnIndex));
            ToIndex = new CellIndex(Math.Max(fromIndex.RowIndex, toIndex.RowIndex), Math.Max(fromIndex.ColumnIndex, toIndex.ColumnIndex));
        }

        public CellRange(int fromRowIndex, int fromColumnIndex, int toRowIndex, int toColumnIndex)
            : this(new CellIndex(fromRowIndex, fromColumnIndex), new CellIndex(toRowIndex, toColumnIndex))
        {
        }

        public CellIndex FromIndex { get; }
        public CellIndex ToIndex { get; }
        public int RowCount => ToIndex.RowIndex - FromIndex.RowIndex + 1;
        public int ColumnCount => ToIndex.ColumnIndex - FromIndex.ColumnIndex + 1;
        public bool IsSingleCell => RowCount == 1 && ColumnCount == 1;

        public bool Contains(int rowIndex, int columnIndex) => rowIndex >= FromIndex.RowIndex && rowIndex <= ToIndex.RowIndex && columnIndex >= FromIndex.ColumnIndex && columnIndex <= ToIndex.ColumnIndex;
        public bool Contains(CellIndex index) => Contains(index.RowIndex, index.ColumnIndex);
        public bool Contains(CellRange range) => Contains(range.FromIndex) && Contains(range.ToIndex);
        public bool IntersectsWith(CellRange other) => !(other.FromIndex.RowIndex > ToIndex.RowIndex || other.ToIndex.RowIndex < FromIndex.RowIndex || other.FromIndex.ColumnIndex > ToIndex.ColumnIndex || other.ToIndex.ColumnIndex < FromIndex.ColumnIndex);

        public IEnumerable<CellIndex> Cells()
        {
            for (int r = FromIndex.RowIndex; r <= ToIndex.RowIndex; r++)
                for (int c = FromIndex.ColumnIndex; c <= ToIndex.ColumnIndex; c++)
                    yield return new CellIndex(r, c);
        }

        public bool Equals(CellRange other) => other is not null && other.FromIndex == FromIndex && other.ToIndex == ToIndex;
        public override bool Equals(object obj) => Equals(obj as CellRange);
        public override int GetHashCode() => HashCode.Combine(FromIndex, ToIndex);
        public override string ToString() => FromIndex + ":" + ToIndex;
    }

    public class CellValueFormat
    {
        public CellValueFormat(string formatString)
        {
            FormatString = formatString;
        }

        public static CellValueFormat GeneralFormat { get; } = new("General");
        public string FormatString { get; }
    }

    public enum CellValueType
    {
        Empty,
        Number,
        Boolean,
        Text,
        Formula,
        Error
    }

    public interface ICellValue
    {
        CellValueType ValueType { get; }
        string RawValue { get; }
        string GetResultValueAsString(CellValueFormat format);
    }

    /// <summary>A cell value: text, a number (dates are numbers of days since 1899-12-30) or a boolean.</summary>
    public sealed class CellValue : ICellValue
    {
        internal CellValue(CellValueType type, string raw)
        {
            ValueType = type;
            RawValue = raw;
        }

        public static CellValue Empty { get; } = new(CellValueType.Empty, string.Empty);
        public CellValueType ValueType { get; }
        public string RawValue { get; }

        /// <summary>
        /// Only the first section of the format string is applied, after "_)" is removed, through
        /// .NET numeric formatting. Excel date, time, colour and text codes are not interpreted as
        /// Telerik's formatter does, and formula cells return their raw text, not a calculated
        /// result.
        /// </summary>
        public string GetResultValueAsString(CellValueFormat format)
        {
            if (ValueType != CellValueType.Number || format == null || format.FormatString == "General") return RawValue;
            double d = double.Parse(RawValue, CultureInfo.InvariantCulture);
            return d.ToString(format.FormatString.Split(';')[0].Replace("_)", string.Empty), CultureInfo.CurrentCulture);
        }

        public override string ToString() => RawValue;
    }

    public enum PatternType
    {
        None,
        Solid,
        Gray50Percent,
        Gray75Percent,
        Gray25Percent
    }

    public interface IFill
    {
    }

    public class PatternFill : IFill
    {
        public PatternFill(PatternType patternType, Color patternColor, Color backgroundColor)
        {
            PatternType = patternType;
            PatternColor = patternColor;
            BackgroundColor = backgroundColor;
        }

        public PatternType PatternType { get; }
        public Color PatternColor { get; }
        public Color BackgroundColor { get; }

        public static PatternFill CreateSolidFill(Color color) => new(PatternType.Solid, color, Colors.Transparent);

        public override bool Equals(object obj) => obj is PatternFill p && p.PatternType == PatternType && p.PatternColor == PatternColor && p.BackgroundColor == BackgroundColor;
        public override int GetHashCode() => HashCode.Combine(PatternType, PatternColor, BackgroundColor);
    }

    /// <summary>A property value over a range: indeterminate when the cells differ.</summary>
    public class RangePropertyValue<T>
    {
        public RangePropertyValue(bool isIndeterminate, T value)
        {
            IsIndeterminate = isIndeterminate;
            Value = value;
        }

        public bool IsIndeterminate { get; }
        public T Value { get; }
    }

    public sealed class CellPropertyDefinition : PropertySystem.IPropertyDefinition
    {
        internal CellPropertyDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class CellPropertyDefinitions
    {
        public static readonly CellPropertyDefinition ValueProperty = new("Value");
        public static readonly CellPropertyDefinition FormatProperty = new("Format");
        public static readonly CellPropertyDefinition FillProperty = new("Fill");
    }

    internal sealed class Cell
    {
        public ICellValue Value = CellValue.Empty;
        public CellValueFormat Format;
        public IFill Fill;
    }

    /// <summary>The cells of one or more ranges of a worksheet; setters change every cell and are recorded in the history.</summary>
    public class CellSelection
    {
        private readonly Worksheet _worksheet;

        internal CellSelection(Worksheet worksheet, IEnumerable<CellRange> ranges)
        {
            _worksheet = worksheet;
            CellRanges = ranges.ToList();
        }

        public IEnumerable<CellRange> CellRanges { get; }

        private IEnumerable<CellIndex> Indexes => CellRanges.SelectMany(r => r.Cells()).Distinct();

        public void SetValue(string value) => Set(c => c.Value, (c, v) => c.Value = v, CellValueFactory.Create(value), CellPropertyDefinitions.ValueProperty);
        public void SetValue(double value) => Set(c => c.Value, (c, v) => c.Value = v, new CellValue(CellValueType.Number, value.ToString("R", CultureInfo.InvariantCulture)), CellPropertyDefinitions.ValueProperty);
        public void SetValue(DateTime value) => SetValue(value.ToOADate());
        public void SetValue(bool value) => Set(c => c.Value, (c, v) => c.Value = v, new CellValue(CellValueType.Boolean, value ? "TRUE" : "FALSE"), CellPropertyDefinitions.ValueProperty);
        public void SetValue(ICellValue value) => Set(c => c.Value, (c, v) => c.Value = v, value ?? CellValue.Empty, CellPropertyDefinitions.ValueProperty);
        public void SetValueAsText(string value) => Set(c => c.Value, (c, v) => c.Value = v, new CellValue(CellValueType.Text, value ?? string.Empty), CellPropertyDefinitions.ValueProperty);
        public void ClearValue() => SetValue(CellValue.Empty);
        public void SetFormat(CellValueFormat format) => Set(c => c.Format, (c, v) => c.Format = v, format, CellPropertyDefinitions.FormatProperty);
        public void SetFill(IFill fill) => Set(c => c.Fill, (c, v) => c.Fill = v, fill, CellPropertyDefinitions.FillProperty);

        public RangePropertyValue<ICellValue> GetValue() => Get(c => c.Value ?? CellValue.Empty);
        public RangePropertyValue<CellValueFormat> GetFormat() => Get(c => c.Format ?? CellValueFormat.GeneralFormat);
        public RangePropertyValue<IFill> GetFill() => Get(c => c.Fill);

        /// <summary>Removes every merged range that overlaps these cells.</summary>
        public void Unmerge() => _worksheet.MergedRanges.RemoveAll(m => CellRanges.Any(r => r.IntersectsWith(m)));

        public void Clear()
        {
            ClearValue();
            SetFormat(null);
            SetFill(null);
        }

        private RangePropertyValue<T> Get<T>(Func<Cell, T> read)
        {
            var values = Indexes.Select(i => read(_worksheet.CellAt(i, false) ?? new Cell())).Distinct().Take(2).ToList();
            return new RangePropertyValue<T>(values.Count > 1, values.FirstOrDefault());
        }

        private void Set<T>(Func<Cell, T> read, Action<Cell, T> write, T value, CellPropertyDefinition property)
        {
            var workbook = _worksheet.Workbook;
            var args = new CommandExecutingEventArgs("SetCellProperty" + property.Name, this);
            workbook?.OnCommandExecuting(args);
            if (args.Cancel) return;
            var indexes = Indexes.ToList();
            var old = indexes.Select(i => read(_worksheet.CellAt(i, true))).ToList();
            void Apply(IReadOnlyList<T> values)
            {
                for (int k = 0; k < indexes.Count; k++) write(_worksheet.CellAt(indexes[k], true), values[k]);
                _worksheet.OnCellsChanged();
            }
            var news = indexes.Select(_ => value).ToList();
            Apply(news);
            workbook?.History.Record(() => Apply(old), () => Apply(news));
            workbook?.OnCommandExecuted(new CommandExecutedEventArgs(args.CommandName, this));
        }
    }

    public static class CellValueFactory
    {
        /// <summary>A number when the text reads as one, a boolean for TRUE/FALSE, else text.</summary>
        public static ICellValue Create(string value)
        {
            if (string.IsNullOrEmpty(value)) return CellValue.Empty;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double d))
                return new CellValue(CellValueType.Number, d.ToString("R", CultureInfo.InvariantCulture));
            if (bool.TryParse(value, out bool b)) return new CellValue(CellValueType.Boolean, b ? "TRUE" : "FALSE");
            // Text starting with = is only tagged as a formula in this stub and is never parsed or
            // evaluated, whereas Telerik's model parses and calculates formulas.
            return new CellValue(value.StartsWith("=") ? CellValueType.Formula : CellValueType.Text, value);
        }
    }

    public class Cells
    {
        private readonly Worksheet _worksheet;

        internal Cells(Worksheet worksheet)
        {
            _worksheet = worksheet;
        }

        public CellSelection this[int rowIndex, int columnIndex] => this[new CellIndex(rowIndex, columnIndex)];
        public CellSelection this[CellIndex index] => this[new CellRange(index, index)];
        public CellSelection this[CellRange range] => new(_worksheet, new[] { range });
        public CellSelection this[IEnumerable<CellRange> ranges] => new(_worksheet, ranges);
        public CellSelection this[int fromRow, int fromColumn, int toRow, int toColumn] => this[new CellRange(fromRow, fromColumn, toRow, toColumn)];
    }

    public enum SheetCollectionChangeType
    {
        Add,
        Remove
    }

    public class SheetCollectionChangedEventArgs : EventArgs
    {
        private readonly Sheet sheet;

        public SheetCollectionChangedEventArgs(SheetCollectionChangeType changeType, Worksheet sheet)
        {
            ChangeType = changeType;
            this.sheet = sheet;
        }

        public SheetCollectionChangeType ChangeType { get; }
        public Worksheet Sheet => (Worksheet)sheet;
    }

    /// <summary>A sheet of a workbook.</summary>
    public abstract class Sheet
    {
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly Workbook _workbook;
        private readonly List<Worksheet> _sheets = new();

        internal WorksheetCollection(Workbook workbook)
        {
            _workbook = workbook;
        }

        public event EventHandler<SheetCollectionChangedEventArgs> Changed;

        public int Count => _sheets.Count;
        public Worksheet this[int index] => _sheets[index];
        public Worksheet this[string name] => _sheets.FirstOrDefault(s => s.Name == name);

        /// <summary>Adds a sheet named SheetN with the first free N.</summary>
        public Worksheet Add()
        {
            int n = 1;
            while (this["Sheet" + n] != null) n++;
            return Add("Sheet" + n);
        }

        public Worksheet Add(string name)
        {
            var sheet = new Worksheet(_workbook, name);
            _sheets.Add(sheet);
            _workbook.ActiveWorksheet ??= sheet;
            Changed?.Invoke(this, new SheetCollectionChangedEventArgs(SheetCollectionChangeType.Add, sheet));
            return sheet;
        }

        public bool Remove(Worksheet sheet)
        {
            if (!_sheets.Remove(sheet)) return false;
            if (_workbook.ActiveWorksheet == sheet) _workbook.ActiveWorksheet = _sheets.FirstOrDefault();
            Changed?.Invoke(this, new SheetCollectionChangedEventArgs(SheetCollectionChangeType.Remove, sheet));
            return true;
        }

        public IEnumerator<Worksheet> GetEnumerator() => _sheets.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet : Sheet
    {
        private readonly Dictionary<CellIndex, Cell> _cells = new();
        private string _name;

        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook;
            _name = name;
            Cells = new Cells(this);
        }

        public event EventHandler CellsChanged;
        public event EventHandler NameChanged;

        public Workbook Workbook { get; }
        public Cells Cells { get; }
        public ObservableCollection<FloatingShapeBase> Shapes { get; } = new();
        internal List<CellRange> MergedRanges { get; } = new();
        public ImageView Images => new(Shapes);

        public string Name
        {
            get => _name;
            set
            {
                if (_name == value) return;
                _name = value;
                NameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The smallest range holding every cell with a value, format or fill (A1 when empty).</summary>
        public CellRange UsedCellRange
        {
            get
            {
                var used = _cells.Where(c => c.Value.Value.ValueType != CellValueType.Empty || c.Value.Format != null || c.Value.Fill != null).Select(c => c.Key).ToList();
                return used.Count == 0 ? new CellRange(0, 0, 0, 0)
                    : new CellRange(used.Min(i => i.RowIndex), used.Min(i => i.ColumnIndex), used.Max(i => i.RowIndex), used.Max(i => i.ColumnIndex));
            }
        }

        /// <summary>
        /// The properties argument is ignored, so this always gives the range of cells holding any
        /// value, format or fill, whereas Telerik's model limits the range to the given properties.
        /// </summary>
        public CellRange GetUsedCellRange(IEnumerable<CellPropertyDefinition> properties) => UsedCellRange;

        internal Cell CellAt(CellIndex index, bool create)
        {
            if (_cells.TryGetValue(index, out var cell) || !create) return cell;
            return _cells[index] = new Cell();
        }

        internal void OnCellsChanged() => CellsChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>Images as a collection: adding or removing one changes the shapes.</summary>
        public sealed class ImageView : IEnumerable<FloatingImage>
        {
            private readonly ObservableCollection<FloatingShapeBase> _shapes;

            internal ImageView(ObservableCollection<FloatingShapeBase> shapes)
            {
                _shapes = shapes;
            }

            public void Add(FloatingImage image) => _shapes.Add(image);
            public bool Remove(FloatingImage image) => _shapes.Remove(image);
            public IEnumerator<FloatingImage> GetEnumerator() => _shapes.OfType<FloatingImage>().GetEnumerator();
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    public class Workbook
    {
        private Worksheet _activeWorksheet;

        public Workbook()
        {
            Worksheets = new WorksheetCollection(this);
        }

        public event EventHandler<CommandExecutingEventArgs> CommandExecuting;
        public event EventHandler<CommandExecutedEventArgs> CommandExecuted;
        public event EventHandler ActiveSheetChanged;

        public string Name { get; set; }
        public WorksheetCollection Worksheets { get; }
        public WorksheetCollection Sheets => Worksheets;
        public WorkbookHistory History { get; } = new();

        public Worksheet ActiveWorksheet
        {
            get => _activeWorksheet;
            set
            {
                if (_activeWorksheet == value) return;
                _activeWorksheet = value;
                ActiveSheetChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Worksheet ActiveSheet { get => ActiveWorksheet; set => ActiveWorksheet = value; }

        internal void OnCommandExecuting(CommandExecutingEventArgs e) => CommandExecuting?.Invoke(this, e);
        internal void OnCommandExecuted(CommandExecutedEventArgs e) => CommandExecuted?.Invoke(this, e);
    }
}
