/*
 * Carries a native pointer for the bindings in a HandleRef, with no other state; getCPtr lets
 * callers pass null, which becomes a zero pointer.
 */
namespace GarveTo {


using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SDI__ScanPointListImplC {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SDI__ScanPointListImplC(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SDI__ScanPointListImplC() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_SDI__ScanPointListImplC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
