/*
 * Extends the generic marker service with a second list of child markers that receive
 * document-change, text-change and load notifications. Assigning Document hooks the document's
 * TextChanged and Changed events. On each non-blank text change, the line cache is rebuilt, the
 * base markers are recreated from Shaper, and every child is then told the text changed. OnLoaded
 * runs the same marker rebuild before notifying the children. AddNewMarker calls into the shaper
 * for every non-blank line, so Shaper is needed before either path runs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Composition;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Wpf.Models;
using UI.Settings;

#endregion

namespace UI.Scripting.Wpf.Services
{
    // Handle adding / removing / handling text markers

    [Export(typeof(IEditorTextHandlerService)), Shared]
    public class EditorTextHandlerService : TextMarkerService<TextMarker>, IEditorTextHandlerService, IBackgroundRenderer
    {
        /// <summary>
        /// Child markers kept apart from the base Markers collection; they are filled only through
        /// Add and UpdateChild and are the targets of the forwarded notifications.
        /// </summary>
        private readonly SafeObservableCollection<ITextMarker> _children = new SafeObservableCollection<ITextMarker>();
        private ILanguageShaper _languageShaper;

        /// <summary>
        /// Last seen line count of the document, refreshed on text changes and in OnLoaded.
        /// </summary>
        private int _currentLineCount;

        public EditorTextHandlerService()
        {
        }

        public void SetDocument(object document)
        {
            // The cast throws InvalidCastException unless the object is a TextDocument; assignment
            // goes through the overriding setter so the event hooks get attached.
            Document = (TextDocument) document;
        }

        public void SetEditor(object editor)
        {
            // The base setter ignores anything that is not a TextEditor.
            Editor = (TextEditor) editor;
        }

        /// <summary>
        ///     Gets/sets the document.
        /// </summary>
        public override TextDocument Document
        {
            get { return base.Document; }
            set
            {
                // The base setter rejects null and clears the markers when the document differs,
                // before the new document's events are subscribed.
                base.Document = value;
                base.Document.TextChanged += HandleOnTextChanged;
                base.Document.Changed += Document_Changed;
            }
        }

        private void Document_Changed(object sender, DocumentChangeEventArgs e)
        {
            // Only children with a Tag receive the change; Create tags alternate-type markers with
            // "BP".
            foreach (var child in _children)
            {
                if (child.Tag == null)
                    continue;
                child.OnDocumentChanged(e);
            }
        }

        public ILanguageShaper Shaper
        {
            get { return _languageShaper; }
            set { _languageShaper = value; }
        }

        public List<Type> MarkerTypes
        {
            get { return new List<Type> { typeof(TextMarker) }; }
        }

        /// <summary>
        ///     Text of the document's lines.
        /// </summary>
        protected List<string> TextLines { get; private set; }

        public void Add(object marker)
        {
            var mrkr = marker.GetType();
            // This is an exact runtime-type match, so a subclass of TextMarker is not in
            // MarkerTypes and is dropped without notice.
            if (MarkerTypes.Contains(mrkr))
                _children.Add((ITextMarker) marker);
        }

        private void HandleOnTextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text leaves the markers, TextLines and children untouched.
            if (Document.Text.Trim().Length == 0)
                return;

            if (Document.LineCount != _currentLineCount)
            {
                _currentLineCount = Document.LineCount;
            }

            // Build the document's text lines
            TextLines = new List<string> { string.Empty };
            // TextLines starts with an empty entry so that index n holds document line n; for the
            // text a, newline, b it becomes "", "a", "b".
            foreach (var docLine in Document.Lines)
                TextLines.Add(Document.GetText(docLine));

            // Markers are rebuilt before the children are notified, so the children see the new
            // marker set.
            AddMarkers(Shaper);

            OnTextChanged();
        }

        public override void UpdateChild(ITextMarker oldChild, ITextMarker newChild)
        {
            // Matching is by start offset: the first child starting where the old one did is
            // removed, and the new child is appended at the end.
            var itemToRemove = _children.FirstOrDefault(c => c.StartOffset == oldChild.StartOffset);
            _children.Remove(itemToRemove);
            _children.Add(newChild);
        }

        public void OnLoaded()
        {
            ResetMarkers();
            AddMarkers(Shaper);

            if (Document != null)
                if (Document.LineCount > 0)
                    _currentLineCount = Document.LineCount;
            // Children hear OnLoaded only after the base markers have been rebuilt.
            foreach (var marker in _children)
                marker.OnLoaded();
        }

        public void OnTextChanged()
        {
            foreach (var marker in _children)
                marker.OnTextChanged();
        }

        protected string GetTextForLine(int lineNumber)
        {
            // lineNumber indexes Document.Lines directly, so it is zero-based, unlike the 1-based
            // LineNumber stored on markers.
            return Document.GetText(Document.Lines[lineNumber]);
        }
    }
}
