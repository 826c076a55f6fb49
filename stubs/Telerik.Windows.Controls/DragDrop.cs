// Stand-in for Telerik's drag and drop (Telerik.Windows.DragDrop, .Behaviors, Telerik.Windows.Controls.DragDrop): routed
// attached events raised from WPF's own drag and drop, payloads, and the list-box drag-drop behaviour.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop.Behaviors;

namespace Telerik.Windows.DragDrop
{
    public class DragEventArgs : RadRoutedEventArgs
    {
        private readonly System.Windows.DragEventArgs _inner;

        internal DragEventArgs(RoutedEvent routedEvent, object source, System.Windows.DragEventArgs inner) : base(routedEvent, source)
        {
            _inner = inner;
            Effects = inner.Effects;
        }

        public IDataObject Data => _inner.Data;
        public DragDropEffects AllowedEffects => _inner.AllowedEffects;
        public DragDropEffects Effects { get; set; }
        public DragDropKeyStates KeyStates => _inner.KeyStates;
        public Point GetPosition(IInputElement relativeTo) => _inner.GetPosition(relativeTo);
    }

    public class DragInitializeEventArgs : RadRoutedEventArgs
    {
        internal DragInitializeEventArgs(RoutedEvent routedEvent, object source, Point relativeStartPoint) : base(routedEvent, source)
        {
            RelativeStartPoint = relativeStartPoint;
        }

        public object Data { get; set; }
        public DragDropEffects AllowedEffects { get; set; } = DragDropEffects.All;
        public object DragVisual { get; set; }
        public Point DragVisualOffset { get; set; }
        public Point RelativeStartPoint { get; }
        public bool Cancel { get; set; }
    }

    public class DragDropCompletedEventArgs : RadRoutedEventArgs
    {
        internal DragDropCompletedEventArgs(RoutedEvent routedEvent, object source, object data, DragDropEffects effects) : base(routedEvent, source)
        {
            Data = data;
            Effects = effects;
        }

        public object Data { get; }
        public DragDropEffects Effects { get; }
    }

    public class GiveFeedbackEventArgs : RadRoutedEventArgs
    {
        private readonly System.Windows.GiveFeedbackEventArgs _inner;

        internal GiveFeedbackEventArgs(RoutedEvent routedEvent, object source, System.Windows.GiveFeedbackEventArgs inner) : base(routedEvent, source)
        {
            _inner = inner;
        }

        public DragDropEffects Effects => _inner.Effects;
        public bool UseDefaultCursors { get => _inner.UseDefaultCursors; set => _inner.UseDefaultCursors = value; }

        public void SetCursor(Cursor cursor)
        {
            _inner.UseDefaultCursors = false;
            Mouse.SetCursor(cursor);
        }
    }

    public delegate void DragEventHandler(object sender, DragEventArgs e);
    public delegate void DragInitializeEventHandler(object sender, DragInitializeEventArgs e);
    public delegate void DragDropCompletedEventHandler(object sender, DragDropCompletedEventArgs e);
    public delegate void GiveFeedbackEventHandler(object sender, GiveFeedbackEventArgs e);

    /// <summary>Drag events as routed attached events: a drag starts when an element with AllowDrag is dragged with the left
    /// button; the drop-side events are raised from WPF's drag and drop.</summary>
    public static class DragDropManager
    {
        public static readonly RoutedEvent DragInitializeEvent = Register("DragInitialize", typeof(DragInitializeEventHandler));
        public static readonly RoutedEvent GiveFeedbackEvent = Register("GiveFeedback", typeof(GiveFeedbackEventHandler));
        public static readonly RoutedEvent DragDropCompletedEvent = Register("DragDropCompleted", typeof(DragDropCompletedEventHandler));
        public static readonly RoutedEvent DragOverEvent = Register("DragOver", typeof(DragEventHandler));
        public static readonly RoutedEvent PreviewDragOverEvent = Register("PreviewDragOver", typeof(DragEventHandler), RoutingStrategy.Tunnel);
        public static readonly RoutedEvent DragEnterEvent = Register("DragEnter", typeof(DragEventHandler));
        public static readonly RoutedEvent DragLeaveEvent = Register("DragLeave", typeof(DragEventHandler));
        public static readonly RoutedEvent PreviewDragLeaveEvent = Register("PreviewDragLeave", typeof(DragEventHandler), RoutingStrategy.Tunnel);
        public static readonly RoutedEvent DropEvent = Register("Drop", typeof(DragEventHandler));
        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(DragDropManager));
        public static readonly DependencyProperty AllowCapturedDragProperty = DependencyProperty.RegisterAttached("AllowCapturedDrag", typeof(bool), typeof(DragDropManager));

        private static Point? _start;
        private static UIElement _startElement;

        static DragDropManager()
        {
            Bridge(System.Windows.DragDrop.DragOverEvent, DragOverEvent);
            Bridge(System.Windows.DragDrop.PreviewDragOverEvent, PreviewDragOverEvent);
            Bridge(System.Windows.DragDrop.DragEnterEvent, DragEnterEvent);
            Bridge(System.Windows.DragDrop.DragLeaveEvent, DragLeaveEvent);
            Bridge(System.Windows.DragDrop.PreviewDragLeaveEvent, PreviewDragLeaveEvent);
            Bridge(System.Windows.DragDrop.DropEvent, DropEvent);
            EventManager.RegisterClassHandler(typeof(UIElement), System.Windows.DragDrop.GiveFeedbackEvent, new System.Windows.GiveFeedbackEventHandler((s, e) =>
            {
                if (!ReferenceEquals(s, e.OriginalSource)) return;
                var args = new GiveFeedbackEventArgs(GiveFeedbackEvent, e.OriginalSource, e);
                ((UIElement)e.OriginalSource).RaiseEvent(args);
                e.Handled |= args.Handled;
            }));
            EventManager.RegisterClassHandler(typeof(UIElement), UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler((s, e) =>
            {
                if (!(s is UIElement el) || !(GetAllowDrag(el) || GetAllowCapturedDrag(el))) return;
                _start = e.GetPosition(el);
                _startElement = el;
            }), true);
            EventManager.RegisterClassHandler(typeof(UIElement), UIElement.PreviewMouseMoveEvent, new MouseEventHandler(OnMouseMove), true);
            EventManager.RegisterClassHandler(typeof(UIElement), UIElement.PreviewMouseLeftButtonUpEvent, new MouseButtonEventHandler((s, e) => _startElement = null), true);
        }


        private static RoutedEvent Register(string name, Type handler, RoutingStrategy strategy = RoutingStrategy.Bubble) =>
            EventManager.RegisterRoutedEvent(name, strategy, handler, typeof(DragDropManager));

        private static void Bridge(RoutedEvent wpfEvent, RoutedEvent ownEvent)
        {
            EventManager.RegisterClassHandler(typeof(UIElement), wpfEvent, new System.Windows.DragEventHandler((s, e) =>
            {
                if (!ReferenceEquals(s, e.OriginalSource) || e.OriginalSource is not UIElement source) return;
                var args = new DragEventArgs(ownEvent, e.OriginalSource, e);
                source.RaiseEvent(args);
                e.Effects = args.Effects;
                e.Handled |= args.Handled;
            }), true);
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_startElement == null || sender != _startElement || e.LeftButton != MouseButtonState.Pressed) return;
            var p = e.GetPosition(_startElement);
            if (Math.Abs(p.X - _start.Value.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(p.Y - _start.Value.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            var source = e.OriginalSource as UIElement ?? _startElement;
            var element = _startElement;
            _startElement = null;
            var args = new DragInitializeEventArgs(DragInitializeEvent, source, _start.Value);
            source.RaiseEvent(args);
            if (args.Cancel || args.Data == null) return;
            DoDragDrop(element, args.Data, args.AllowedEffects, DragDropKeyStates.LeftMouseButton, args.DragVisual, _start.Value, args.DragVisualOffset);
        }

        public static bool GetAllowDrag(DependencyObject d) => (bool)d.GetValue(AllowDragProperty);
        public static void SetAllowDrag(DependencyObject d, bool value) => d.SetValue(AllowDragProperty, value);
        public static bool GetAllowCapturedDrag(DependencyObject d) => (bool)d.GetValue(AllowCapturedDragProperty);
        public static void SetAllowCapturedDrag(DependencyObject d, bool value) => d.SetValue(AllowCapturedDragProperty, value);

        /// <summary>Runs a drag of <paramref name="data"/> from <paramref name="source"/> and raises DragDropCompleted on it.</summary>
        public static void DoDragDrop(DependencyObject source, object data, DragDropEffects allowedEffects, DragDropKeyStates initialKeyState,
            object dragVisual, Point relativeStartPoint, Point dragVisualOffset)
        {
            // In this stub, only WPF's own drag and drop runs. The drag visual, its offset, the
            // start point and the initial key state are not used, so no Telerik drag visual
            // follows the pointer the way the real DragDropManager shows one.
            var effects = System.Windows.DragDrop.DoDragDrop(source, data, allowedEffects);
            (source as UIElement)?.RaiseEvent(new DragDropCompletedEventArgs(DragDropCompletedEvent, source, data, effects));
        }

        public static void AddDragInitializeHandler(DependencyObject target, DragInitializeEventHandler handler, bool handledEventsToo = false) => Add(target, DragInitializeEvent, handler, handledEventsToo);
        public static void RemoveDragInitializeHandler(DependencyObject target, DragInitializeEventHandler handler) => Remove(target, DragInitializeEvent, handler);
        public static void AddGiveFeedbackHandler(DependencyObject target, GiveFeedbackEventHandler handler, bool handledEventsToo = false) => Add(target, GiveFeedbackEvent, handler, handledEventsToo);
        public static void RemoveGiveFeedbackHandler(DependencyObject target, GiveFeedbackEventHandler handler) => Remove(target, GiveFeedbackEvent, handler);
        public static void AddDragDropCompletedHandler(DependencyObject target, DragDropCompletedEventHandler handler, bool handledEventsToo = false) => Add(target, DragDropCompletedEvent, handler, handledEventsToo);
        public static void RemoveDragDropCompletedHandler(DependencyObject target, DragDropCompletedEventHandler handler) => Remove(target, DragDropCompletedEvent, handler);
        public static void AddDragOverHandler(DependencyObject target, DragEventHandler handler, bool handledEventsToo = false) => Add(target, DragOverEvent, handler, handledEventsToo);
        public static void RemoveDragOverHandler(DependencyObject target, DragEventHandler handler) => Remove(target, DragOverEvent, handler);
        public static void AddPreviewDragOverHandler(DependencyObject target, DragEventHandler handler, bool handledEventsToo = false) => Add(target, PreviewDragOverEvent, handler, handledEventsToo);
        public static void RemovePreviewDragOverHandler(DependencyObject target, DragEventHandler handler) => Remove(target, PreviewDragOverEvent, handler);
        public static void AddDragEnterHandler(DependencyObject target, DragEventHandler handler, bool handledEventsToo = false) => Add(target, DragEnterEvent, handler, handledEventsToo);
        public static void RemoveDragEnterHandler(DependencyObject target, DragEventHandler handler) => Remove(target, DragEnterEvent, handler);
        public static void AddDragLeaveHandler(DependencyObject target, DragEventHandler handler, bool handledEventsToo = false) => Add(target, DragLeaveEvent, handler, handledEventsToo);
        public static void RemoveDragLeaveHandler(DependencyObject target, DragEventHandler handler) => Remove(target, DragLeaveEvent, handler);
        public static void AddPreviewDragLeaveHandler(DependencyObject target, DragEventHandler handler, bool handledEventsToo = false) => Add(target, PreviewDragLeaveEvent, handler, handledEventsToo);
        public static void RemovePreviewDragLeaveHandler(DependencyObject target, DragEventHandler handler) => Remove(target, PreviewDragLeaveEvent, handler);
        public static void AddDropHandler(DependencyObject target, DragEventHandler handler, bool handledEventsToo = false) => Add(target, DropEvent, handler, handledEventsToo);
        public static void RemoveDropHandler(DependencyObject target, DragEventHandler handler) => Remove(target, DropEvent, handler);

        private static void Add(DependencyObject target, RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            if (target is UIElement element)
            {
                element.AddHandler(routedEvent, handler, handledEventsToo);
                element.AllowDrop = true;
            }
        }

        private static void Remove(DependencyObject target, RoutedEvent routedEvent, Delegate handler) => (target as UIElement)?.RemoveHandler(routedEvent, handler);
    }

    public static class DragDropPayloadManager
    {
        /// <summary>
        /// The data converter is ignored in this stub, and an empty DataObject is returned. In
        /// Telerik, the converter given here is what lets other formats be read from the payload.
        /// So here, GetDataFromObject only finds a format that was stored directly with SetData, or
        /// a key that is present in a dictionary.
        /// </summary>
        public static IDataObject GeneratePayload(DataConverter dataConverter) => new DataObject();

        public static object GetDataFromObject(object draggedData, string format) => draggedData switch
        {
            IDataObject data => data.GetDataPresent(format) ? data.GetData(format) : null,
            IDictionary dictionary => dictionary.Contains(format) ? dictionary[format] : null,
            _ => null
        };

        public static void SetData(object payload, string format, object value) => (payload as IDataObject)?.SetData(format, value);
    }

    /// <summary>The visual shown under the pointer while dragging.</summary>
    public class DragVisual : ContentControl
    {
        public bool IsDraggingMultipleItems { get; set; }
    }
}

namespace Telerik.Windows.DragDrop.Behaviors
{
    public abstract class DataConverter
    {
        public abstract string[] GetConvertToFormats();
        public abstract object ConvertTo(object data, string format);
    }

    public class DragDropState
    {
        public IEnumerable DraggedItems { get; set; }
        public bool IsSameControl { get; set; }
        public int InsertIndex { get; set; }
        public IList SourceItemsSource { get; set; }
        public IList DestinationItemsSource { get; set; }
        public DragDropEffects Effects { get; set; }
        public DragDropKeyStates KeyStates { get; set; }
    }

    /// <summary>Moves the dragged items from one list box's items to another's (or within one).</summary>
    public class ListBoxDragDropBehavior
    {
        public virtual bool CanStartDrag(DragDropState state) => state.DraggedItems?.Cast<object>().Any() == true;

        public virtual bool CanDrop(DragDropState state) => state.DestinationItemsSource != null && !state.DestinationItemsSource.IsReadOnly;

        public virtual void Drop(DragDropState state)
        {
            int index = Math.Clamp(state.InsertIndex, 0, state.DestinationItemsSource.Count);
            foreach (var item in state.DraggedItems.Cast<object>().ToList())
            {
                if (state.IsSameControl)
                {
                    int old = state.DestinationItemsSource.IndexOf(item);
                    if (old < 0) continue;
                    state.DestinationItemsSource.RemoveAt(old);
                    if (old < index) index--;
                }
                state.DestinationItemsSource.Insert(index++, item);
            }
        }

        public virtual void DragDropCompleted(DragDropState state)
        {
            if (state.IsSameControl || state.SourceItemsSource == null || !state.Effects.HasFlag(DragDropEffects.Move)) return;
            foreach (var item in state.DraggedItems.Cast<object>().ToList())
                state.SourceItemsSource.Remove(item);
        }

        protected virtual bool IsMovingItems(DragDropState state) => state.Effects.HasFlag(DragDropEffects.Move);

        protected virtual void RemoveItems(IList source, IEnumerable items)
        {
            foreach (var item in items.Cast<object>().ToList())
                source.Remove(item);
        }

        /// <summary>Inserts at the index, or at the end when the index is -1 or past the end.</summary>
        protected virtual void InsertItems(IList destination, int index, IEnumerable items)
        {
            index = index < 0 ? destination.Count : Math.Min(index, destination.Count);
            foreach (var item in items.Cast<object>().ToList())
                destination.Insert(index++, item);
        }

        protected virtual IEnumerable CopyDraggedItems(DragDropState state) =>
            state.DraggedItems.Cast<object>().Select(i => i is ICloneable c ? c.Clone() : i).ToList();
    }
}

namespace Telerik.Windows.Controls.DragDrop
{
    /// <summary>Shows a line where the dragged items would be inserted.</summary>
    public class LinearDropVisualProvider
    {
        public virtual FrameworkElement CreateDropVisual() => new Border { Height = 2, Background = System.Windows.Media.Brushes.Black, IsHitTestVisible = false };

        public virtual void VisualizeDropPlaceholderStarted(RadListBoxItem container, Panel panel, object dataItem, FrameworkElement dropVisual)
        {
            if (dropVisual == null || container == null) return;
            var top = container.TranslatePoint(new Point(), panel);
            dropVisual.Margin = new Thickness(0, top.Y, 0, 0);
            dropVisual.VerticalAlignment = VerticalAlignment.Top;
        }
    }
}
