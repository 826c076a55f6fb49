using System;

namespace HPS.sprk_hca
{
  /// <summary>
  /// Turns a core wrapper whose native object is of a more derived type into a wrapper of that
  /// type, matching on the native type the object reports.
  /// </summary>
  internal class HPSInternalTypeCast {
    /// <summary>
    /// The new wrapper takes over the native object, so obj gives up its ownership. When the type
    /// is not one handled here, obj itself comes back.
    /// </summary>
    public static HPS.Object castObject(HPS.Object obj) {
      HPS.Type type = obj.Type();
      if (type == obj.ObjectType()) {
        return obj;
      }
      switch (type) {
        case HPS.Type.Model: return new Model(HPS.Object.getCPtr(obj, true).Handle, true);
        case HPS.Type.View: return new View(HPS.Object.getCPtr(obj, true).Handle, true);
        case HPS.Type.Canvas: return new Canvas(HPS.Object.getCPtr(obj, true).Handle, true);
        default: return obj;
      }
    }
  }
}
