/*
 * Declares a text marker as a document segment with offset, length, line number and text. It also
 * has lifecycle callbacks, deletion state and styling values typed as object. It carries an
 * anchor, a tag and a link back to its marker service.
 */
using System;
using System.Windows.Media;
using UI.Scripting.Wpf.Services;

using ICSharpCode.AvalonEdit.Document;

namespace UI.Scripting.Wpf.Models
{
	public interface ITextMarker : ISegment
	{
		int StartOffset { get; set; }
		int Length { get; set; }
		bool IsSelectable { get; set; }
		int LineNumber { get; set; }
		string Text { get; set; }
		void Delete();
		void OnDeleted();
		void OnLoaded();
		void OnTextChanged();
		void OnDocumentChanged(DocumentChangeEventArgs e);

		#region Deletion
		bool IsDeleted { get; }
		event EventHandler Deleted;
		#endregion

		#region Color members
		bool IsHighlighted { get; set; }

		object BackgroundColor { get; set; }
		object ForegroundColor { get; set; }

		object FontWeight { get; set; }
		object FontStyle { get; set; }

		TextMarkerTypes MarkerTypes { get; set; }
		#endregion

		TextAnchor Anchor { get; set; }

		object Tag { get; set; }

		ITextMarkerService Service { get; set; }
	}

	/// <summary>
	/// Each value is a separate bit, so underline kinds combine: SquigglyUnderline |
	/// DottedUnderline is 0x0005.
	/// </summary>
	[Flags]
	public enum TextMarkerTypes
	{
		None							= 0,
		SquigglyUnderline				= 0x0001,
		NormalUnderline					= 0x0002,
		DottedUnderline					= 0x0004,
	}
}
