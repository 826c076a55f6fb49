// For MarshalAs
using System.Runtime.InteropServices;

namespace valradex.Data.Feature
{
  /// <summary>
  ///    <para>   Providing geometrical elements for CAD operation. 
  ///    </para>
  /// </summary>    
  public abstract class MGFeature : valradex.Data.MGComp, IMGFeature
  {
    #region MGComp Member

    public abstract override unsafe void* GetPointer();
    public abstract override void releasePtr();
    public abstract override bool IsDisposed { [return: MarshalAs(UnmanagedType.U1)] get; }
    #endregion

    /// <summary>
    /// Return whether or not the native pointer refers already to a instantiated FGeom
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool IsInitialized()
    {
      // Asks native code about the pointer, so the result depends on what it does with a released,
      // null pointer.
      return global::Module1.IsFeature((GFeature*)GetPointer());
    } 

    public unsafe GFeature* getGFeature()
    {
      return (GFeature*)this.GetPointer();
    }

    /// <summary>
    /// Creates the managed wrapper for a native feature through native code, which picks the
    /// concrete wrapper type.
    /// </summary>
    public static unsafe MGFeature GcNew(GFeature* pNative)
    {
      return global::Module1.GcNewHelper(pNative);
    }

    #region overrides MGComp
    protected override void Dispose(
      [MarshalAs(UnmanagedType.U1)] 
      bool disposing) 
    {
      // Both branches only forward to the base, which does nothing; derived classes do the real
      // cleanup.
      if (disposing) 
        {
          base.Dispose(true);
        } 
      else 
        {
          base.Dispose(false);
        }
    }
    #endregion overrides MGComp
  }
}
