// Stand-in for the HOOPS Visualize core (hps_cs): wrappers of strings and arrays that native code hands back.
// The stand-in never allocates such memory; a zero handle reads as empty, anything else as UTF-8/Int64 data.
using System.Reflection;
using System.Runtime.InteropServices;

namespace HPS
{
    /// <summary>A native UTF-8 string; converts to a managed string.</summary>
    public class InternalString : IDisposable
    {
        private IntPtr _ptr;

        public InternalString(IntPtr cPtr, bool cMemoryOwn) { _ptr = cPtr; }

        public override string ToString() => _ptr == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUTF8(_ptr);
        public static implicit operator string(InternalString s) => s?.ToString();
        public void Dispose() { _ptr = IntPtr.Zero; }
    }

    /// <summary>A native array of UTF-8 strings: a count followed by the string pointers.</summary>
    public class UTF8Array : IDisposable
    {
        private IntPtr _ptr;

        public UTF8Array(IntPtr cPtr, bool cMemoryOwn) { _ptr = cPtr; }

        public void ShowArray(out string[] out_array)
        {
            int n = _ptr == IntPtr.Zero ? 0 : Marshal.ReadInt32(_ptr);
            out_array = new string[n];
            for (int i = 0; i < n; i++)
                out_array[i] = Marshal.PtrToStringUTF8(Marshal.ReadIntPtr(_ptr, IntPtr.Size * (i + 1)));
        }

        public void Dispose() { _ptr = IntPtr.Zero; }
    }

    /// <summary>A native array of 64-bit integers: a count followed by the values.</summary>
    public class Int64Array : IDisposable
    {
        private IntPtr _ptr;

        public Int64Array(IntPtr cPtr, bool cMemoryOwn) { _ptr = cPtr; }

        public void ShowArray(out long[] out_array)
        {
            int n = _ptr == IntPtr.Zero ? 0 : Marshal.ReadInt32(_ptr);
            out_array = new long[n];
            if (n > 0)
                Marshal.Copy(_ptr + sizeof(long), out_array, 0, n);
        }

        public void Dispose() { _ptr = IntPtr.Zero; }
    }

    /// <summary>Keys handed to or from native code.</summary>
    public class KeyArray : InternalHPSArray<Key>
    {
        public KeyArray(IntPtr cPtr, bool ownMem) : base(cPtr, ownMem) { }
        public KeyArray(Key[] keys, bool ownMem) : base(IntPtr.Zero, ownMem) { _keys = keys; }

        private readonly Key[] _keys;

        protected override void DeleteArray(HandleRef cptr) { }
        protected override int ShowArrayCount(HandleRef cptr) => _keys?.Length ?? 0;
        protected override IntPtr GetHandle(Key item) => Object.getCPtr(item).Handle;
        protected override void ShowArray(HandleRef cptr, IntPtr[] out_array)
        {
            for (int i = 0; i < out_array.Length; i++)
                out_array[i] = GetHandle(_keys[i]);
        }

        public static void ToCptrArray(Key[] in_array, out IntPtr[] out_array) =>
            out_array = in_array.Select(k => Object.getCPtr(k).Handle).ToArray();
    }
}
