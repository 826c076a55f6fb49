/*
 * Pairs a handle that owns one native FCylinder with the managed MFCylinder feature, which adds no
 * cylinder-specific calls and only supplies the pointer access and disposal that MGFeature
 * requires. GetPointer and getFCylinder both read the handle's pointer, and IsDisposed mirrors the
 * handle. Disposing MFCylinder disposes the base first and the handle in a finally block, so the
 * native cylinder is deleted even if the base disposal throws.
 */
using System;
using msclr;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

public sealed partial class FCylinderHandle : IDisposable
{
  public long m_Pin;
  private unsafe valradex.Data.Feature.FCylinder* nativePointer;
  private volatile bool isDisposed;

  public unsafe FCylinderHandle(NoInit noInit)
  {
    isDisposed = true;
    nativePointer = null;
  }

  public unsafe FCylinderHandle(valradex.Data.Feature.FCylinder* inNativePointer)
  {
    nativePointer = inNativePointer;
    isDisposed = false;
  }

  public unsafe FCylinderHandle()
  {
    isDisposed = false;
    // If ConstructFCylinder throws, the finally block frees the storage because constructed is
    // still false; if allocation returns null, nativePointer stays null and IsDisposed reports
    // true.
    valradex.Data.Feature.FCylinder* memory = (valradex.Data.Feature.FCylinder*)Module1.AllocateMemory(160UL);
    bool constructed = false;
    valradex.Data.Feature.FCylinder* pointer = null;
    try
      {
        if (memory != null)
          {
            pointer = Module1.ConstructFCylinder(memory);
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
  /// Detaches without deleting: the native cylinder stays alive, and because isDisposed is now set,
  /// Destroy will not call DeleteNative for it.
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
    // A handle counts as disposed either by its flag or by having no pointer, so a handle built
    // with NoInit or after a failed allocation reads as disposed.
    return isDisposed || nativePointer == null;
  }

  public unsafe valradex.Data.Feature.FCylinder* GetPointer()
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
  public partial class MFCylinder : MGFeature, IMFCylinder
  {
    private readonly global::FCylinderHandle m_FCylinder;

    #region MGFeature Member
    public override unsafe void* GetPointer()
    {
      FCylinder* result = m_FCylinder.GetPointer();
      // Keeps this object reachable until the pointer has been read from the handle.
      GC.KeepAlive(this);
      return result;
    }

    public override void releasePtr()
    {
      m_FCylinder.releasePtr();
    }
    #endregion

    /// <summary>
    /// Returns the pointer as FCylinder*
    /// </summary>
    public virtual unsafe FCylinder* getFCylinder()
    {
      return (FCylinder*)this.GetPointer();
    }


    public override bool IsDisposed { [return: MarshalAs(UnmanagedType.U1)] get { 
      bool b = m_FCylinder.IsDisposed();
      GC.KeepAlive(this);
      return b;
    }}

    public static unsafe MFCylinder GcNew(FCylinder* pNative)
    {
      return new MFCylinder(pNative);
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
              (m_FCylinder as System.IDisposable).Dispose();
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
