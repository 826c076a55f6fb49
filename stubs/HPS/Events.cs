// Stand-in for the HOOPS Visualize core (hps_cs): the event classes (no event source behind them).

namespace HPS
{
    /// <summary>
    /// Each event class here has only the two constructors that hand a handle to Event. The
    /// library's events also carry their data and accessors, such as the location and buttons of a
    /// mouse event or the message of an error event. None of that exists in this stub.
    /// </summary>
    public class CameraChangedEvent : Event
    {
        internal CameraChangedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public CameraChangedEvent() { }
    }

    public class CanvasDeletedEvent : Event
    {
        internal CanvasDeletedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public CanvasDeletedEvent() { }
    }

    public class CaptureActivationEvent : Event
    {
        internal CaptureActivationEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public CaptureActivationEvent() { }
    }

    public class ComponentHiddenEvent : Event
    {
        internal ComponentHiddenEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ComponentHiddenEvent() { }
    }

    public class ComponentHighlightEvent : Event
    {
        internal ComponentHighlightEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ComponentHighlightEvent() { }
    }

    public class ComponentIsolatedEvent : Event
    {
        internal ComponentIsolatedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ComponentIsolatedEvent() { }
    }

    public class ComponentResetEvent : Event
    {
        internal ComponentResetEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ComponentResetEvent() { }
    }

    public class ComponentShownEvent : Event
    {
        internal ComponentShownEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ComponentShownEvent() { }
    }

    public class ErrorEvent : Event
    {
        internal ErrorEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ErrorEvent() { }
    }

    public class FilterActivationEvent : Event
    {
        internal FilterActivationEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public FilterActivationEvent() { }
    }

    public class FocusLostEvent : Event
    {
        internal FocusLostEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public FocusLostEvent() { }
    }

    public class HideKeyboardEvent : Event
    {
        internal HideKeyboardEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public HideKeyboardEvent() { }
    }

    public class HighlightEvent : Event
    {
        internal HighlightEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public HighlightEvent() { }
    }

    public class ImportStatusEvent : Event
    {
        internal ImportStatusEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ImportStatusEvent() { }
    }

    public class InformationEvent : Event
    {
        internal InformationEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public InformationEvent() { }
    }

    public class InputEvent : Event
    {
        internal InputEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public InputEvent() { }
    }

    public class KeyboardEvent : Event
    {
        internal KeyboardEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public KeyboardEvent() { }
    }

    public class LayoutDeletedEvent : Event
    {
        internal LayoutDeletedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public LayoutDeletedEvent() { }
    }

    public class LayoutDetachedEvent : Event
    {
        internal LayoutDetachedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public LayoutDetachedEvent() { }
    }

    public class ModelDeletedEvent : Event
    {
        internal ModelDeletedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ModelDeletedEvent() { }
    }

    public class ModelDetachedEvent : Event
    {
        internal ModelDetachedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ModelDetachedEvent() { }
    }

    public class MouseEvent : Event
    {
        internal MouseEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public MouseEvent() { }
    }

    public class ShowKeyboardEvent : Event
    {
        internal ShowKeyboardEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ShowKeyboardEvent() { }
    }

    public class SmoothTransitionCompleteEvent : Event
    {
        internal SmoothTransitionCompleteEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public SmoothTransitionCompleteEvent() { }
    }

    public class StandAloneWindowEvent : Event
    {
        internal StandAloneWindowEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public StandAloneWindowEvent() { }
    }

    public class TextInputEvent : Event
    {
        internal TextInputEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public TextInputEvent() { }
    }

    public class TimerTickEvent : Event
    {
        internal TimerTickEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public TimerTickEvent() { }
    }

    public class TouchEvent : Event
    {
        internal TouchEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public TouchEvent() { }
    }

    public class UpdateCompletedEvent : Event
    {
        internal UpdateCompletedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public UpdateCompletedEvent() { }
    }

    public class ViewDeletedEvent : Event
    {
        internal ViewDeletedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ViewDeletedEvent() { }
    }

    public class ViewDetachedEvent : Event
    {
        internal ViewDetachedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ViewDetachedEvent() { }
    }

    public class WarningEvent : Event
    {
        internal WarningEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public WarningEvent() { }
    }

    /// <summary>
    /// Stream here only nests its two events. The library's Stream class also holds the option kits
    /// and the File calls for reading and writing HSF data, and this stub has none of them.
    /// </summary>
    public class Stream
    {
        public class ExportStartedEvent : Event
        {
            internal ExportStartedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public ExportStartedEvent() { }
        }

        public class ImportCompletedEvent : Event
        {
            internal ImportCompletedEvent(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
            public ImportCompletedEvent() { }
        }
    }
}
