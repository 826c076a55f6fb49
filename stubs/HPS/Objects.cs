// Stand-in for the HOOPS Visualize core (hps_cs): keys, kits, the Canvas/View/Model/Component tree and events.
// The wrappers hold handles only; anything that would draw, query or load throws Native.Absent.
using System.Reflection;
using System.Runtime.InteropServices;

namespace HPS
{
    public class Key : Object
    {
        internal Key(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Key() { }
    }

    public class SegmentKey : Key
    {
        internal SegmentKey(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public SegmentKey() { }
    }

    public class WindowKey : SegmentKey
    {
        internal WindowKey(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public WindowKey() { }
    }

    public class ShellKey : Key
    {
        internal ShellKey(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ShellKey() { }
    }

    /// <summary>A path of keys from a leaf up to a window.</summary>
    public class KeyPath : Object
    {
        internal KeyPath(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public KeyPath() { }
    }

    public class MatrixKit : Kit
    {
        internal MatrixKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public MatrixKit() { }
    }

    public class HighlightOptionsKit : Kit
    {
        internal HighlightOptionsKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public HighlightOptionsKit() { }
    }

    public class Canvas : Sprocket
    {
        internal Canvas(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Canvas() { }
    }

    public class View : Sprocket
    {
        internal View(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public View() { }
    }

    public class Model : Sprocket
    {
        internal Model(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Model() { }
    }

    public class Capture : Component
    {
        internal Capture(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Capture() { }
    }

    /// <summary>A named value attached to a component.</summary>
    public class Metadata : Object
    {
        internal Metadata(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Metadata() { }
    }

    public class StringMetadata : Metadata
    {
        internal StringMetadata(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public StringMetadata(Metadata in_that) : base(getCPtr(in_that).Handle, false) { }
        public string GetValue() => throw Native.Absent("StringMetadata.GetValue");
    }

    /// <summary>A node of the CAD model tree.</summary>
    public class Component : Sprocket
    {
        internal Component(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Component() { }

        public Metadata GetMetadata(string in_name) => throw Native.Absent("Component.GetMetadata(" + in_name + ")");
        /// <summary>Removes the component from its model; nothing was loaded, so only the wrapper is released.</summary>
        public void Delete() => Reset();

        public enum ComponentType
        {
            None,
            GenericMask,
            ExchangeComponentMask,
            ExchangeModelFile,
            ExchangeProductOccurrence,
            ExchangePartDefinition,
            ExchangeView,
            ExchangeRepresentationItemMask,
            ExchangeTopologyMask,
            ExchangePMIMask,
            ParasolidComponentMask,
            DWGComponentMask,
        }
    }

    /// <summary>The root component of an imported CAD file.</summary>
    public class CADModel : Component
    {
        internal CADModel(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public CADModel() { }
    }

    /// <summary>A path of components from a leaf to the CAD model.</summary>
    public class ComponentPath : Object
    {
        internal ComponentPath(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public ComponentPath() { }
    }

    /// <summary>Base of the events; director subclasses are found again through a handle cache.</summary>
    public class Event : Object
    {
        internal Event(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Event() { }

        public delegate void DtorDelegate(IntPtr cPtr);

        private static readonly Dictionary<IntPtr, Event> cachedObjects = new Dictionary<IntPtr, Event>();

        public virtual Event Clone() => new Event(IntPtr.Zero, false);
        public virtual string ClassName() => GetType().FullName;
        public virtual bool Drop(Event in_that_event) => false;
        public virtual IntPtr Freshen() => IntPtr.Zero;
        protected virtual bool IsUserDerived() => false;
        protected virtual bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes) => false;

        protected static Event FindCachedObject(IntPtr cPtr)
        {
            lock (cachedObjects)
                return cachedObjects.TryGetValue(cPtr, out Event e) ? e : null;
        }

        protected static void StoreCachedObject(Event obj)
        {
            lock (cachedObjects)
                cachedObjects[getCPtr(obj).Handle] = obj;
        }

        /// <summary>The cached wrapper of a native event, or a new wrapper of it.</summary>
        protected static Event NewCachedObject(IntPtr cPtr, bool cMemoryOwn) => FindCachedObject(cPtr) ?? new Event(cPtr, cMemoryOwn);

        protected static void RemoveCachedObject(IntPtr cPtr)
        {
            lock (cachedObjects)
                cachedObjects.Remove(cPtr);
        }

        [MonoPInvokeCallback(typeof(DtorDelegate))]
        public static void DtorCallback(IntPtr cPtr) => RemoveCachedObject(cPtr);
    }

    /// <summary>Base of the arrays of wrappers handed over by native code.</summary>
    public abstract class InternalHPSArray<T> : IDisposable
    {
        protected HandleRef cptr;
        protected bool cMemOwn;

        protected InternalHPSArray(IntPtr cPtr, bool ownMem)
        {
            cptr = new HandleRef(this, cPtr);
            cMemOwn = ownMem;
        }

        protected abstract void DeleteArray(HandleRef cptr);
        protected abstract int ShowArrayCount(HandleRef cptr);
        protected abstract IntPtr GetHandle(T item);
        protected abstract void ShowArray(HandleRef cptr, IntPtr[] out_array);

        /// <summary>Wraps each native item in a non-owning T built by its (IntPtr, bool) constructor.</summary>
        public void ShowArray(out T[] out_array)
        {
            IntPtr[] handles = new IntPtr[ShowArrayCount(cptr)];
            ShowArray(cptr, handles);
            out_array = handles.Select(h => (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, new object[] { h, false }, null)).ToArray();
        }

        public void Dispose()
        {
            if (cptr.Handle != IntPtr.Zero && cMemOwn)
                DeleteArray(cptr);
            cptr = new HandleRef(null, IntPtr.Zero);
            cMemOwn = false;
        }
    }
}
