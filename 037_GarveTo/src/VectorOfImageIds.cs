namespace GarveTo {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Handle to a native vector of image unique ids (the panorama's image sequence). It views the
/// owner's field and never frees it.
/// </summary>
public class VectorOfImageIds {
  private HandleRef swigCPtr;

  internal VectorOfImageIds(IntPtr cPtr, bool cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(VectorOfImageIds obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
