/*
 * Keeps an opaque native pointer in a HandleRef and hands it to native calls through getCPtr,
 * which yields a zero handle when the wrapper is null.
 */
namespace GarveTo {


using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SDI__ScanRectangularAreaImplC {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SDI__ScanRectangularAreaImplC(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SDI__ScanRectangularAreaImplC() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_SDI__ScanRectangularAreaImplC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
