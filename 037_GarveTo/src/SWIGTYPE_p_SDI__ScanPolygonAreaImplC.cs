/*
 * Wraps a bare native pointer in a HandleRef for passing through the bindings; getCPtr maps a null
 * wrapper to a zero handle instead of failing.
 */
namespace GarveTo {


using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SDI__ScanPolygonAreaImplC {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SDI__ScanPolygonAreaImplC(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SDI__ScanPolygonAreaImplC() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_SDI__ScanPolygonAreaImplC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
