/*
 * Pairs a handle that owns one native FCircle with the managed MFCircle feature that forwards
 * circle operations to it. MFCircle reaches the native object through GetPointer, which reads the
 * handle's pointer, and getFCircle casts that pointer for the native calls. Disposing MFCircle
 * disposes the base feature first and the handle in a finally block, so the native circle is
 * deleted even if the base disposal throws.
 */
using System;
using msclr;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

public sealed partial class FCircleHandle : IDisposable
{
  public long m_Pin;
  private unsafe valradex.Data.Feature.FCircle* nativePointer;
  private volatile bool isDisposed;

  public unsafe FCircleHandle(NoInit noInit)
  {
    isDisposed = true;
    nativePointer = null;
  }

  public unsafe FCircleHandle(valradex.Data.Feature.FCircle* inNativePointer)
  {
    nativePointer = inNativePointer;
    isDisposed = false;
  }

  public unsafe FCircleHandle()
  {
    isDisposed = false;
    // A failed ConstructFCircle leaves constructed false, so the finally block frees the storage
    // and the exception propagates; a null allocation leaves the handle with a null pointer, which
    // IsDisposed treats as disposed.
    valradex.Data.Feature.FCircle* memory = (valradex.Data.Feature.FCircle*)Module1.AllocateMemory(160UL);
    bool constructed = false;
    valradex.Data.Feature.FCircle* pointer = null;
    try
      {
        if (memory != null)
          {
            pointer = Module1.ConstructFCircle(memory);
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

  /// <summary>
  /// The native circle is left alive, and later disposal skips DeleteNative because isDisposed is
  /// already set.
  /// </summary>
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

  public unsafe valradex.Data.Feature.FCircle* GetPointer()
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
  public partial class MFCircle : MGFeature, IMFCircle
  {
    private readonly global::FCircleHandle m_FCircle;

    /// <summary>
    /// Set the radius
    /// </summary>
    public virtual unsafe void SetRadius(double iRadius) 
    {
      global::Module1.SetRadius(getFCircle(), iRadius);
      // Keeps this object reachable until the native call returns, so it cannot be collected while
      // native code still works on its circle.
      GC.KeepAlive(this);
    }


    /// <summary>
    /// Get the circumference of the circle. 
    /// </summary>
    /// <returns>the circumference.</returns>
    public virtual unsafe double GetCircumference() 
    {
      double result = global::Module1.GetCircumference(getFCircle());
      GC.KeepAlive(this);
      return result;
    }


    #region MGFeature Member
    public override unsafe void* GetPointer()
    {
      FCircle* result = m_FCircle.GetPointer();
      GC.KeepAlive(this);
      return result;
    }

    public override void releasePtr()
    {
      m_FCircle.releasePtr();
    }
    #endregion

    /// <summary>
    /// Returns the pointer as FCircle*
    /// </summary>
    public virtual unsafe FCircle* getFCircle()
    {
      return (FCircle*)this.GetPointer();
    }


    /// <summary>
    /// Reports true after Dispose, after releasePtr, or when the handle never got a native circle.
    /// </summary>
    public override bool IsDisposed { [return: MarshalAs(UnmanagedType.U1)] get { 
      bool b = m_FCircle.IsDisposed();
      GC.KeepAlive(this);
      return b;
    }}

    public static unsafe MFCircle GcNew(FCircle* pNative)
    {
      return new MFCircle(pNative);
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
              (m_FCircle as System.IDisposable).Dispose();
            }
        } 
      else 
        {
          // On the finalizer path only the base is disposed and the handle is left alone, since
          // other managed objects may already be finalized at that point.
          base.Dispose(false);
        }
    }
    #endregion overrides MGFeature
    #endregion overrides Element
  }
}
