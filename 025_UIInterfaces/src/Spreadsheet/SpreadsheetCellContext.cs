/*
 * Identifies a spreadsheet cell by row, column, worksheet name and workbook name, and can write
 * itself to the binary serializer and read itself back. Equality needs the exact runtime type and
 * all four values, and the hash combines the same four. Ordering runs by workbook, then worksheet,
 * then row, then column. The image subclass adds an image id that takes part in equality, hashing
 * and serialization after the base values.
 */
using System;
using GARSALIA.Core;

namespace UI.Interfaces.Spreadsheet
{
	[Blur("SpreadsheetCellContext", 0)]
	public class SpreadsheetCellContext : IBlurSerializable, IComparable<SpreadsheetCellContext>
	{
		public int Row { get; }
		public int Column { get; }
		public string WorksheetName { get; }
		public string WorkbookName { get; }

		public SpreadsheetCellContext(int row, int column, string worksheetName, string workbookName)
		{
			Row = row;
			Column = column;
			WorksheetName = worksheetName;
			WorkbookName = workbookName;
		}

		/// <summary>
		/// Values are read in the order Serialize writes them: row, column, worksheet, workbook.
		/// </summary>
		protected SpreadsheetCellContext(BlurSerializer s) : this(
			s.ReadInt(), //We could serialize an enum, but there's a history of using ints, so we'll keep consistent here.
			s.ReadInt(),
			s.ReadString(),
			s.ReadString())
		{
		}

		public virtual void Serialize(BlurSerializer s)
		{
			s.Write(Row);
			s.Write(Column);
			s.Write(WorksheetName);
			s.Write(WorkbookName);
		}

		/// <summary>
		/// Names compare ordinally. Example: same workbook and sheet, [2,5] vs [3,1] returns
		/// negative since rows are compared before columns. A null other sorts first.
		/// </summary>
		public int CompareTo(SpreadsheetCellContext other)
		{
			if (ReferenceEquals(this, other)) return 0;
			if (ReferenceEquals(null, other)) return 1;
			var workbookNameComparison = string.Compare(WorkbookName, other.WorkbookName, StringComparison.Ordinal);
			if (workbookNameComparison != 0) return workbookNameComparison;
			var worksheetNameComparison = string.Compare(WorksheetName, other.WorksheetName, StringComparison.Ordinal);
			if (worksheetNameComparison != 0) return worksheetNameComparison;
			var rowComparison = Row.CompareTo(other.Row);
			if (rowComparison != 0) return rowComparison;
			return Column.CompareTo(other.Column);
		}

		private bool Equals(SpreadsheetCellContext other)
		{
			return Row == other.Row && Column == other.Column && WorksheetName == other.WorksheetName && WorkbookName == other.WorkbookName;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact-type check means a plain context never equals an image context with the
			// same cell.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((SpreadsheetCellContext)obj);
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(Row, Column, WorksheetName, WorkbookName);
		}

		public string ToShortString()
		{
			return $"[{Row}, {Column}]";
		}

		public override string ToString()
		{
			return $"{ToShortString()}, {nameof(WorksheetName)}: {WorksheetName}, {nameof(WorkbookName)}: {WorkbookName}";
		}
	}

	[Blur("SpreadsheetImageCellContext", 0)]
	public class SpreadsheetImageCellContext : SpreadsheetCellContext
	{
		public int ImageId { get; }

		public SpreadsheetImageCellContext(int row, int column, string worksheetName, string workbookName, int imageId) : base(row, column, worksheetName, workbookName)
		{
			this.ImageId = imageId;
		}

		public SpreadsheetImageCellContext(SpreadsheetCellContext c, int imageId) : this(
			c.Row, c.Column, c.WorksheetName, c.WorkbookName, imageId) { }

		/// <summary>
		/// The base constructor reads the four cell values first, then the image id follows,
		/// mirroring Serialize.
		/// </summary>
		protected SpreadsheetImageCellContext(BlurSerializer s) : base(s)
		{
			ImageId = s.ReadInt();
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(ImageId);
		}


		public override string ToString()
		{
			return $"{base.ToString()}, ImageId: {ImageId}";
		}

		/// <summary>
		/// When obj is not an image context, base.Equals sees a different runtime type and returns
		/// false.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as SpreadsheetImageCellContext;
			if (other == null)
			{
				return base.Equals(obj);
			}
			// The id must match, and base.Equals checks the runtime type and the four cell values.
			return (ImageId == other.ImageId) && base.Equals(other);

		}

		public override int GetHashCode()
		{
			return HashCode.Combine(base.GetHashCode(), ImageId);
		}
	}
}
