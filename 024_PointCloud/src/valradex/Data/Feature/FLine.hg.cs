/*
 * Pairs a handle that owns one native FLine with the managed MFLine feature that forwards line
 * calls to it. Init takes a managed multiline, fetches its native pointer through the
 * PointCloud.IWrapper interface, and passes it with the line's own pointer to QInit while a
 * GCHandleScope holds the multiline alive. Disposing MFLine runs the base disposal first and then
 * disposes the handle in a finally block, so the native line is deleted even if the base disposal
 * throws.
 */
using System;
using msclr;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

public sealed partial class FLineHandle : IDisposable
{
  public long m_Pin;
  private unsafe valradex.Data.Feature.FLine* nativePointer;
  private volatile bool isDisposed;

  public unsafe FLineHandle(NoInit noInit)
  {
    isDisposed = true;
    nativePointer = null;
  }

  public unsafe FLineHandle(valradex.Data.Feature.FLine* inNativePointer)
  {
    nativePointer = inNativePointer;
    isDisposed = false;
  }

  public unsafe FLineHandle()
  {
    isDisposed = false;
    // A throwing ConstructFLine leaves constructed false, so the storage is freed before the
    // exception propagates; a null allocation leaves the handle without a native line.
    valradex.Data.Feature.FLine* memory = (valradex.Data.Feature.FLine*)Module1.AllocateMemory(152UL);
    bool constructed = false;
    valradex.Data.Feature.FLine* pointer = null;
    try
      {
        if (memory != null)
          {
            pointer = Module1.ConstructFLine(memory);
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
        // Setting the flag here also stops Destroy from deleting the line later, so the native
        // object outlives this handle.
        isDisposed = true;
        nativePointer = null;
      }
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public unsafe bool IsDisposed()
  {
    return isDisposed || nativePointer == null;
  }

  public unsafe valradex.Data.Feature.FLine* GetPointer()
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

namespace valradex.Data.Feature
{
  public partial class MFLine : MGFeature, IMFLine
  {
    private readonly global::FLineHandle m_FLine;

    /// <summary>
    /// Inits the line with one multiline. 
    /// This implies that in further operations, only lines contained in the multiline are valid.
    /// </summary>
    public virtual unsafe void Init(valradex.Data.Line.IMMultiline iMultiLine) 
    {
      // GCHandleScope ignores a null argument, so a null multiline takes no handle and then fails
      // with a NullReferenceException on the get call below.
      GCHandleScope scope = new GCHandleScope((object)iMultiLine);
      try
        {                             
          // The cast throws InvalidCastException when the multiline object does not implement
          // PointCloud.IWrapper.
          valradex.Data.Line.Multiline* multiline = (valradex.Data.Line.Multiline*)((PointCloud.IWrapper)iMultiLine).get();
          global::Module1.QInit(getFLine(), multiline);
        }
      finally
        {
          // Freeing the handles in finally releases the multiline even when QInit throws.
          scope.Dispose();
        }
      GC.KeepAlive(this);            
    }
    #region MGFeature Member
    public override unsafe void* GetPointer()
    {
      FLine* result = m_FLine.GetPointer();
      GC.KeepAlive(this);
      return result;
    }

    public override void releasePtr()
    {
      m_FLine.releasePtr();
    }
    #endregion

    /// <summary>
    /// Returns the pointer as FLine*
    /// </summary>
    public virtual unsafe FLine* getFLine()
    {
      return (FLine*)this.GetPointer();
    }


    public override bool IsDisposed { [return: MarshalAs(UnmanagedType.U1)] get { 
      bool b = m_FLine.IsDisposed();
      GC.KeepAlive(this);
      return b;
    }}

    public static unsafe MFLine GcNew(FLine* pNative)
    {
      return new MFLine(pNative);
    }

    public void NoOp()
    {
    }

    #region overrides Feature
    #region overrides MGFeature
    protected override void Dispose(
      [MarshalAs(UnmanagedType.U1)] 
      bool disposing) 
    {
      if (disposing) 
        {
          try
            {      
              base.Dispose(true);
            }
          finally
            {
              (m_FLine as System.IDisposable).Dispose();
            }
        } 
      else 
        {
          // On the finalizer path the handle is not disposed here, since other managed objects may
          // already have been finalized.
          base.Dispose(false);
        }
    }
    #endregion overrides MGFeature
    #endregion overrides Element
  }
}
