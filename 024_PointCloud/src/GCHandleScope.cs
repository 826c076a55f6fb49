using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Keeps managed objects alive by holding GC handles until disposed.
/// </summary>
internal class GCHandleScope : IDisposable
{
  /// <summary>
  /// Each handle is normal, not pinned: it keeps the object from being collected but does not fix
  /// its address.
  /// </summary>
  private readonly List<GCHandle> m_Handels = new List<GCHandle>();

  /// <summary>
  /// Null entries are skipped; a non-null item that appears twice gets two handles.
  /// </summary>
  public GCHandleScope(IList iObjList)
  {
    foreach (object item in iObjList)
      {
        if (item != null)
          {
            m_Handels.Add(GCHandle.Alloc(item));
          }
      }
  }

  public GCHandleScope(object iObj)
  {
    // Primitive values are skipped because allocating a handle would only hold a boxed copy.
    if (iObj != null && !iObj.GetType().IsPrimitive)
      {
        m_Handels.Add(GCHandle.Alloc(iObj));
      }
  }

  private void FreeHandles()
  {
    foreach (GCHandle handle in m_Handels)
      {
        // The list is cleared afterwards, so calling Dispose twice frees each handle once.
        handle.Free();
      }
    m_Handels.Clear();
  }

  protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
  {
    // The handles are freed only through Dispose; if Dispose is never called, they are never
    // freed.
    if (disposing)
      {
        FreeHandles();
      }
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
}
