/*
 * Pairs a handle that owns one native FCone with the managed MFCone feature that forwards cone
 * operations to it. The setters and GetAngleDegree pass the pointer from getFCone, which casts
 * GetPointer's result, to native functions and return their results unchanged. Disposal runs the
 * base feature first and disposes the handle in a finally block, so the native cone is deleted
 * even when the base disposal throws, while releasePtr detaches the pointer so the cone is not
 * deleted.
 */
using System;
using msclr;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

public sealed partial class FConeHandle : IDisposable
{
  public long m_Pin;
  private unsafe valradex.Data.Feature.FCone* nativePointer;
  private volatile bool isDisposed;

  /// <summary>
  /// Starts out already disposed with no native object, so Destroy does nothing and IsDisposed
  /// reports true from the start.
  /// </summary>
  public unsafe FConeHandle(NoInit noInit)
  {
    isDisposed = true;
    nativePointer = null;
  }

  public unsafe FConeHandle(valradex.Data.Feature.FCone* inNativePointer)
  {
    nativePointer = inNativePointer;
    isDisposed = false;
  }

  public unsafe FConeHandle()
  {
    isDisposed = false;
    // When ConstructFCone throws, constructed is still false and the finally block returns the
    // storage before the exception leaves the constructor; when the allocation itself yields null,
    // no construction runs and the handle keeps a null pointer.
    valradex.Data.Feature.FCone* memory = (valradex.Data.Feature.FCone*)Module1.AllocateMemory(168UL);
    bool constructed = false;
    valradex.Data.Feature.FCone* pointer = null;
    try
      {
        if (memory != null)
          {
            pointer = Module1.ConstructFCone(memory);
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
    // The flag is set before DeleteNative runs, so a repeated Dispose(true) finds it set and does
    // not delete the cone twice.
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

  public unsafe valradex.Data.Feature.FCone* GetPointer()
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
  public partial class MFCone : MGFeature, IMFCone
  {
    private readonly global::FConeHandle m_FCone;

    /// <summary>
    /// Sets the base radius for the cone.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool SetBaseRadius(double iRadius) 
    {
      // The boolean comes straight from the native setter; this wrapper adds no check of iRadius.
      bool result = global::Module1.SetBaseRadius(getFCone(), iRadius);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Sets the length of the cone.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool SetLength(double iLength) 
    {
      bool result = global::Module1.SetLength(getFCone(), iLength);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Returns the cone angle in dergees.
    /// </summary>
    public virtual unsafe double GetAngleDegree() 
    {
      double result = global::Module1.GetAngleDegree(getFCone());
      GC.KeepAlive(this);
      return result;
    }

    #region MGFeature Member
    public override unsafe void* GetPointer()
    {
      FCone* result = m_FCone.GetPointer();
      GC.KeepAlive(this);
      return result;
    }

    public override void releasePtr()
    {
      m_FCone.releasePtr();
    }
    #endregion

    /// <summary>
    /// Returns the pointer as FCone*
    /// </summary>
    public virtual unsafe FCone* getFCone()
    {
      return (FCone*)this.GetPointer();
    }


    /// <summary>
    /// Reads the handle state, which is true after Dispose, after releasePtr, or when no cone was
    /// ever built.
    /// </summary>
    public override bool IsDisposed { [return: MarshalAs(UnmanagedType.U1)] get { 
      bool b = m_FCone.IsDisposed();
      GC.KeepAlive(this);
      return b;
    }}

    public static unsafe MFCone GcNew(FCone* pNative)
    {
      return new MFCone(pNative);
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
              (m_FCone as System.IDisposable).Dispose();
            }
        } 
      else 
        {
          base.Dispose(false);
        }
    }
    #endregion overrides MGFeature
    #endregion overrides Element
  }
}
