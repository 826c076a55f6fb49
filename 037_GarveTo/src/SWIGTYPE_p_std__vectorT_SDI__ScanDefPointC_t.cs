/*
 * Holds a native pointer as a HandleRef so the bindings can forward it unchanged; getCPtr
 * substitutes a zero handle whenever the wrapper passed in is null.
 */
namespace GarveTo {


using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_SDI__ScanDefPointC_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
