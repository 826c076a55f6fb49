/*
 * An AvalonEdit text segment that holds a marker's display attributes (colors, font, marker types,
 * underline, highlight) along with a line number, text, tag and anchor, all managed by a marker
 * service. Setting Service hands the marker to that service when it also implements
 * IEditorTextHandlerService, Delete asks the service to remove the marker, and IsDeleted reports
 * whether the segment has left its collection. Every observable setter ignores unchanged values,
 * and the visual setters also ask the service to redraw the marker. Change notifications are
 * queued through a dispatcher taken from the IoC container. Virtual hooks let subclasses react to
 * load, text and document changes.
 */
using ICSharpCode.AvalonEdit.Document;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System;
using UI.Injection;
using GARSALIA.Core.Annotations;
using UI.Scripting.Annotations;
using UI.Scripting.Interfaces.Services;

namespace UI.Scripting.Wpf.Models
{
    //  The class to use  is "segment" - at least this is what everyone is using
    //  https://stackoverflow.com/questions/10355313/find-all-my-extended-text-markers-in-avalonedit
    [SuppressMessage("Build", "CA1416:This call site is reachable on all platforms. 'MarkerTypes' is unsupported on: 'windows'", Justification = "<Pending>")]
    public class TextMarker : TextSegment, ITextMarker
    {
        protected bool _isSelectable;
        protected int _lineNumber;
        protected string _text;
        protected bool _isHighlighted;
        protected bool _isUnderlined;
        protected Color? _backgroundColor;
        protected FontStyle? _fontStyle;
        protected FontWeight? _fontWeight;
        protected Color? _foregroundColor;
        protected Color _markerColor;
        protected TextMarkerTypes _markerTypes;
        private Services.ITextMarkerService _service;
        private object _tag;
        /// <summary>
        /// It starts with an empty handler, so raising it works with no subscribers.
        /// </summary>
        public event EventHandler Deleted = (a, c) => { };

        public TextMarker()
        {
            // A new marker begins with no marker type until MarkerTypes is assigned.
            _markerTypes = TextMarkerTypes.None;
        }

        /// <summary>
        /// Only selectability, highlight, line number and text are copied; colors, tag, service,
        /// anchor and offsets are not. IsSelectable is set first because its setter clears
        /// IsHighlighted, and the source's highlight is then applied after that.
        /// </summary>
        public TextMarker(TextMarker source)
        {
            IsSelectable = source.IsSelectable;
            IsHighlighted = source.IsHighlighted;
            LineNumber = source.LineNumber;
            Text = source.Text;
        }

        #region Non-Observable Properties (Mostly meta)
        public Services.ITextMarkerService Service
        {
            get => _service;
            set
            {
                // Each assignment adds this marker to the assigned service when that service also
                // implements IEditorTextHandlerService.
                _service = value;
                (value as IEditorTextHandlerService)?.Add(this);
            }
        }

        /// <summary>
        /// IsConnectedToCollection comes from TextSegment and is true while the segment belongs to
        /// a TextSegmentCollection.
        /// </summary>
        public bool IsDeleted => !IsConnectedToCollection;

        /// <summary>
        /// With no service set, Delete does nothing.
        /// </summary>
        public void Delete() => Service?.Remove(this);

        public virtual void OnLoaded() { }
        public virtual void OnUnloaded() { }
        public virtual void OnTextChanged() { }
        public virtual void OnDocumentChanged(DocumentChangeEventArgs e) { }

        //  For preventing movement - in the event someone double clicks 
        public TextAnchor Anchor { get; set; }
        #endregion

        #region Observable Properties 
        //  This is the one we are triggering on
        public bool IsSelectable
        {
            get => _isSelectable;
            set
            {
                if (value.Equals(_isSelectable)) return;
                _isSelectable = value;
                OnPropertyChanged(nameof(IsSelectable));
                // Any change of selectability clears the highlight, so a marker can never stay
                // highlighted after it becomes unselectable.
                IsHighlighted = false;
            }
        }

        public int LineNumber
        {
            get => _lineNumber;
            set
            {
                if (value == _lineNumber) return;
                _lineNumber = value;
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                if (value == _text) return;
                _text = value;
                OnPropertyChanged();
            }
        }

        public bool IsHighlighted
        {
            get => _isHighlighted;
            set
            {
                if (_isHighlighted == value) return;
                _isHighlighted = value;
                OnPropertyChanged();
            }
        }

        public bool IsUnderlined
        {
            get => _isUnderlined;
            set
            {
                if (_isUnderlined == value) return;
                _isUnderlined = value;
                OnPropertyChanged();
            }
        }

        public object BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                // The value is unboxed to Color?, so null clears the color and any non-Color
                // object throws InvalidCastException. The font setters below follow the same rule
                // with their own types.
                if (_backgroundColor == (Color?)value) return;
                _backgroundColor = (Color?)value;
                OnPropertyChanged();
                // Redraw sends this marker to the service for repainting, and does nothing without
                // a service.
                Redraw();
            }
        }

        public object ForegroundColor
        {
            get => _foregroundColor;
            set
            {
                if (_foregroundColor == (Color?)value) return;
                _foregroundColor = (Color?)value;
                OnPropertyChanged();
                Redraw();
            }
        }

        public object FontWeight
        {
            get => _fontWeight;
            set
            {
                if (_fontWeight == (FontWeight?)value) return;
                _fontWeight = (FontWeight?)value;
                OnPropertyChanged();
                Redraw();
            }
        }

        public object FontStyle
        {
            get => _fontStyle;
            set
            {
                if (_fontStyle == (FontStyle?)value) return;
                _fontStyle = (FontStyle?)value;
                OnPropertyChanged();
                Redraw();
            }
        }

        public object Tag
        {
            get => _tag;
            set
            {
                // The static object.Equals handles nulls and compares strings by value, so setting
                // "BP" a second time raises no notification.
                if (Equals(value, _tag)) return;
                _tag = value;
                OnPropertyChanged();
            }
        }

        public TextMarkerTypes MarkerTypes
        {
            get => _markerTypes;
            set
            {
                // A redraw is requested only when the flags actually change.
                if (_markerTypes != value)
                {
                    _markerTypes = value;
                    OnPropertyChanged();
                    Redraw();
                }
            }
        }
        public object ToolTip { get; set; }
        #endregion

        public void OnDeleted()
        {
            Deleted?.Invoke(this, EventArgs.Empty);
        }

        private void Redraw()
        {
            Service?.Redraw(this);
        }

        #region Property Change Notification (Standard)
        public event PropertyChangedEventHandler PropertyChanged;
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            // The handler is read into a local first, so the queued call goes to the subscribers
            // present when the property changed.
            if (handler != null)
                IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() => handler.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        /// <summary>
        /// Explicit implementations forward to TextSegment's own offset and length, so callers
        /// using ITextMarker move the same segment the editor tracks.
        /// </summary>
        int ITextMarker.StartOffset { get => base.StartOffset; set => base.StartOffset = value; }
        int ITextMarker.Length { get => base.Length; set => base.Length = value; }
        #endregion
    }
}
