/*
 * Owns one native FPlane through a raw pointer, either built here in freshly allocated storage or
 * adopted from the caller, and deletes it through DeleteNative. The isDisposed flag and the
 * pointer together give the state: Destroy deletes at most once, releasePtr detaches the pointer
 * without deleting it, and IsDisposed reports true after either of these or when no object exists.
 */
using System;
using msclr;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

public sealed partial class FPlaneHandle : IDisposable
{
  public long m_Pin;
  private unsafe valradex.Data.Feature.FPlane* nativePointer;
  private volatile bool isDisposed;

  public unsafe FPlaneHandle(NoInit noInit)
  {
    isDisposed = true;
    nativePointer = null;
  }

  public unsafe FPlaneHandle(valradex.Data.Feature.FPlane* inNativePointer)
  {
    nativePointer = inNativePointer;
    isDisposed = false;
  }

  public unsafe FPlaneHandle()
  {
    isDisposed = false;
    // If ConstructFPlane throws, constructed stays false and the finally block frees the raw
    // storage before the exception leaves; if allocation returns null, the pointer stays null and
    // IsDisposed reports true.
    valradex.Data.Feature.FPlane* memory = (valradex.Data.Feature.FPlane*)Module1.AllocateMemory(160UL);
    bool constructed = false;
    valradex.Data.Feature.FPlane* pointer = null;
    try
      {
        if (memory != null)
          {
            pointer = Module1.ConstructFPlane(memory);
          }
        constructed = true;
      }
    finally
      {
        if (!constructed)
          {
            Module1.FreeStorage(memory);
          }
      }
    nativePointer = pointer;
  }

  private void Destroy()
  {
    if (!isDisposed)
      {
        isDisposed = true;
        DeleteNative();
      }
  }

  public unsafe void releasePtr()
  {
    if (!isDisposed)
      {
        isDisposed = true;
        nativePointer = null;
      }
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsDisposed()
  {
    return isDisposed || nativePointer == null;
  }

  public unsafe valradex.Data.Feature.FPlane* GetPointer()
  {
    return nativePointer;
  }

  protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    if (disposing)
      {
        Destroy();
      }
    else
      {
        DeleteNative();
      }
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
    GC.KeepAlive(this);
  }
}
