/*
 * A disposable wrapper that exposes a raw native pointer and reports whether it is disposed.
 */
using System;

namespace valradex
{
    public interface IWrapper: IDisposable
    {
        unsafe void* get();
        void releasePtr();
        bool IsDisposed { get; }
    }

}
