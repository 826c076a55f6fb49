/*
 * Holds an opaque native pointer inside a HandleRef so the bindings can pass it to native calls;
 * getCPtr turns a null wrapper into a zero handle.
 */
namespace GarveTo {


using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SDI__ScanDomeAreaImplC {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SDI__ScanDomeAreaImplC(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SDI__ScanDomeAreaImplC() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_SDI__ScanDomeAreaImplC obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
