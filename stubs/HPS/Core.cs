// Stand-in for the HOOPS Visualize core (hps_cs): the SWIG wrapper base classes, value types and exceptions.
// No renderer or CAD library is behind it: a wrapper holds a handle, and every call that would need the
// native library throws HPS.IOException with IOResult.UnableToLoadLibraries (see Native.Absent).
using System.Runtime.InteropServices;

namespace HPS
{
    /// <summary>Raises the error the native library would report when it cannot be loaded.</summary>
    internal static class Native
    {
        internal static IOException Absent(string what) =>
            new IOException(what + ": the HOOPS library (hps_core) is not available", IOResult.UnableToLoadLibraries);
    }

    /// <summary>Base of every wrapper of a native object.</summary>
    public class Object : IDisposable
    {
        protected HandleRef cptr;
        protected bool cMemOwn;

        internal Object(IntPtr cPtr, bool cMemoryOwn)
        {
            cMemOwn = cMemoryOwn;
            cptr = new HandleRef(this, cPtr);
        }

        public Object() : this(IntPtr.Zero, false) { }

        internal void rebind(IntPtr in_cptr, bool cMemoryOwn)
        {
            if (cptr.Handle != IntPtr.Zero && cMemOwn)
                deleteCptr();
            cMemOwn = cMemoryOwn;
            cptr = new HandleRef(this, in_cptr);
        }

        internal static HandleRef getCPtr(Object obj, bool takeCMemoryOwn = false)
        {
            if (obj == null)
                return new HandleRef(null, IntPtr.Zero);
            if (takeCMemoryOwn)
                obj.cMemOwn = false;
            return obj.cptr;
        }

        /// <summary>Nothing native was allocated by the stand-in, so there is nothing to free.</summary>
        protected internal virtual void deleteCptr() { }

        ~Object() { Dispose(); }

        public virtual void Dispose()
        {
            lock (this)
            {
                if (cptr.Handle != IntPtr.Zero && cMemOwn)
                {
                    cMemOwn = false;
                    deleteCptr();
                }
                cptr = new HandleRef(null, IntPtr.Zero);
                GC.SuppressFinalize(this);
            }
        }

        public virtual Type ObjectType() => cptr.Handle == IntPtr.Zero ? HPS.Type.None : HPS.Type.Object;
        public Type Type() => ObjectType();
        /// <summary>Releases the native object and leaves this wrapper empty.</summary>
        public virtual void Reset() => rebind(IntPtr.Zero, false);
        public virtual bool Empty() => cptr.Handle == IntPtr.Zero;
        public virtual bool Equals(Object obj) => obj is not null && (ReferenceEquals(this, obj) || (cptr.Handle != IntPtr.Zero && obj.cptr.Handle == cptr.Handle));
        protected internal virtual IntPtr GetNonDirectorClassID() => GetClassID();
        public IntPtr GetClassID() => GetType().TypeHandle.Value;
        public IntPtr GetInstanceID() => cptr.Handle;
    }

    /// <summary>Base of the sprocket (extension) objects.</summary>
    public class Sprocket : Object
    {
        internal Sprocket(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Sprocket() { }
        protected virtual bool IsUserDerived() => false;
        protected virtual bool DerivedClassHasMethod(string methodName, System.Type[] methodTypes) => false;
    }

    /// <summary>Base of the option kits.</summary>
    public class Kit : Object
    {
        internal Kit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public Kit() { }
    }

    /// <summary>Base of the sprocket option kits.</summary>
    public class SprocketKit : Kit
    {
        internal SprocketKit(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public SprocketKit() { }
    }

    /// <summary>Status of an asynchronous load or save.</summary>
    public class IONotifier : Object
    {
        internal IONotifier(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
        public IONotifier() { }
        public virtual IOResult Status() => IOResult.UnableToLoadLibraries;
        public IOResult Status(out float out_percent_complete)
        {
            out_percent_complete = 0;
            return Status();
        }
        public void Wait() { }
        public void Cancel() { }
    }

    /// <summary>Marks a static method that native code calls back (Mono AOT).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(System.Type t) { DelegateType = t; }
        public System.Type DelegateType { get; }
    }
}
