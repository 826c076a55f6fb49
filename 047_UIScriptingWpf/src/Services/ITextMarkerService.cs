/*
 * Declares a service that owns the markers of one TextDocument. It adds markers from an
 * ILanguageShaper, removes them singly, by predicate or all at once, and finds markers at an
 * offset. It can also request a redraw of a segment.
 */
using UI.Scripting.Wpf.Models;
using System.Collections.Generic;

using ICSharpCode.AvalonEdit.Document;
using UI.Settings;
using UI.Scripting.Interfaces.Services;
using System;

namespace UI.Scripting.Wpf.Services
{
	public interface ITextMarkerService
	{

		#region TextMarker members
		void Clear();
		void AddMarkers(ILanguageShaper shaper);

		#region Getters
		IEnumerable<ITextMarker> TextMarkers { get; }
		#endregion

		void Remove(ITextMarker marker);
		void RemoveAll(Predicate<ITextMarker> predicate);
		IEnumerable<ITextMarker> GetMarkersAtOffset(int offset);
		#endregion

		#region Document & Editor Propierties
		TextDocument Document { get; set; }

		object Editor { get; set; }
		#endregion

		void Redraw(ISegment segment);
		SafeObservableCollection<ITextMarker> GetMarkers { get; }
	}
}
