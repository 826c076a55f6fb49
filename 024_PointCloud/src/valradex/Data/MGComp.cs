using System;
using System.Runtime.InteropServices;

namespace valradex.Data
{
  /// <summary>
  /// Base class for composite elements.
  /// It incorporates basic stuff like the handling of native pointers used by the c-interface model.
  /// </summary>
  public abstract class MGComp : valradex.Data.IMGComp , IDisposable
  {
    #region IMGComp Member

    /// <summary>
    /// Get the corresponding native pointer
    /// </summary>
    public abstract  unsafe void* GetPointer();

    /// <summary>
    /// True once the native pointer has been released or was never set; callers should check this
    /// before calling through the pointer.
    /// </summary>
    public abstract bool IsDisposed { get; }

    #endregion

    /// <summary>
    /// Drops the native pointer without freeing it, so ownership stays with whoever owns the native
    /// object.
    /// </summary>
    public abstract void releasePtr();

    /// <summary>
    /// (Unsafe) Get a native pointer to a certain composite element object.
    /// </summary>
    public unsafe GComp* getGComp()
    {
      // Plain reinterpretation of the pointer with no type check; it is null once the pointer is
      // released.
      return (GComp*)this.GetPointer();
    }


    protected MGComp(NoInit noInit) : base()
    {
    }

    protected MGComp() : base()
    {
    }

    #region overrides IDisposable

    /// <summary>
    /// Does nothing here; derived wrappers free their native objects in their own overrides.
    /// </summary>
    protected virtual void Dispose(
      [MarshalAs(UnmanagedType.U1)] 
      bool disposing) 
    {
    }

    // Clients call Dispose() when they are done with the object.
    public void Dispose() 
    {
      // true means dispose
      this.Dispose(true);
      // Take yourself off the finalize queue
      // to prevent finalization code for this object
      // from executing a second time.
      GC.SuppressFinalize(this);
    }
    #endregion overrides IDisposable
  }
}
