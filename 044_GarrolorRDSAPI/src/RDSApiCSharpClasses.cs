/*
 * Wraps native display, script and device structures in managed classes, each split into an
 * abstract handle that owns an unmanaged pointer and a concrete class that holds plain managed
 * fields. Values cross between the two sides through the abstract FromManaged and ToManaged pair.
 * As the collection overrides show, FromManaged writes managed data into the native side. Each
 * collection converts every element first and then adds that element's native pointer to a native
 * container. All handles release their pointer through the same dispose pattern, and GC.KeepAlive
 * keeps the object reachable until the native call returns. A static helper turns native return
 * codes into text, and a serializable exception type describes a C++ module that fails to load.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
namespace Garrolor.RDS_API
{
public abstract partial class ShapeEllipseHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 /// <summary>
 /// Native ellipse owned by this handle. Null means there is nothing to free, and both release
 /// paths check for that before deleting.
 /// </summary>
 protected unsafe Garrolor.Rds.Api.Display.ShapeEllipse* m_Instance;
 /// <summary>
 /// Derived classes implement both directions. FromManaged pushes managed values into m_Instance,
 /// as the collection classes below rely on.
 /// </summary>
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 /// <summary>
 /// Always returns 0. It is a fixed tag for this type and is not read from the native object.
 /// </summary>
 public Byte GetEllipseKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Explicit-disposal path. It copies the pointer to a local and frees it only when non-null.
 /// KeepAlive(this) then holds the object until delete has returned, so the runtime cannot finalize
 /// it while the native call still uses its pointer.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.Display.ShapeEllipse* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 13ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Used when the disposing flag is false. The body matches DestroyInstance, so both routes free
 /// the native ellipse the same way.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.Display.ShapeEllipse* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 13ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Returns the raw pointer without giving up ownership. The handle still frees it on dispose, so
 /// callers must not keep using it after that.
 /// </summary>
 public unsafe Garrolor.Rds.Api.Display.ShapeEllipse* GetInstance()
 {
  return m_Instance;
 }

 /// <summary>
 /// Forwards to the two-argument overload, passing 0 as the second argument.
 /// </summary>
 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 /// <summary>
 /// A true flag, as Dispose() passes, takes the destroy path, and false takes the finalize path. On
 /// .NET Framework the attribute lets corrupted-state exceptions such as access violations reach
 /// handlers in this method. U1 marshals the flag as one byte.
 /// </summary>
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 /// <summary>
 /// Releases native memory first, then tells the runtime not to run a registered finalizer. That
 /// finalizer would otherwise repeat the release. KeepAlive holds the object until both steps are
 /// done.
 /// </summary>
 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.Display
{
public partial class ShapeEllipse : ShapeEllipseHandle
{
 public Boolean Visible;
 public WidgetPosition UpperLeftPoint;
 public WidgetSize Size;
 public WidgetColor Color;
 public Boolean Filled;
 /// <summary>
 /// Visible is set to false explicitly, so a newly built ellipse stays hidden until a caller turns
 /// it on.
 /// </summary>
 public ShapeEllipse() : base()
 {
  Visible = false;
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class ShapeLineHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 /// <summary>
 /// Native line owned by this handle. Null means there is nothing to free.
 /// </summary>
 protected unsafe Garrolor.Rds.Api.Display.ShapeLine* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 /// <summary>
 /// Constant tag of 0 for this type.
 /// </summary>
 public Byte GetLineKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Frees the native line only when it exists. KeepAlive(this) prevents collection until the call
 /// has finished.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.Display.ShapeLine* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 12ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Same release as DestroyInstance, chosen when Dispose runs with a false flag.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.Display.ShapeLine* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 12ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Exposes the owned pointer, for example for a native container. It stays valid only until this
 /// handle is disposed.
 /// </summary>
 public unsafe Garrolor.Rds.Api.Display.ShapeLine* GetInstance()
 {
  return m_Instance;
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 /// <summary>
 /// The flag picks the destroy path for explicit disposal and the finalize path otherwise.
 /// </summary>
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 /// <summary>
 /// Dispose, then suppress finalization so the native line is not released a second time.
 /// </summary>
 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.Display
{
public partial class ShapeLine : ShapeLineHandle
{
 public Boolean Visible;
 public WidgetPosition Point1;
 public WidgetPosition Point2;
 public WidgetColor Color;
 /// <summary>
 /// New lines start hidden.
 /// </summary>
 public ShapeLine() : base()
 {
  Visible = false;
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class ShapeRectangleHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 /// <summary>
 /// Native rectangle owned by this handle, freed on dispose when non-null.
 /// </summary>
 protected unsafe Garrolor.Rds.Api.Display.ShapeRectangle* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetRectangleKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Releases the rectangle if present and keeps this object alive across the native call.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.Display.ShapeRectangle* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 13ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Mirror of DestroyInstance for the non-disposing route.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.Display.ShapeRectangle* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 13ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Raw pointer for native calls. Ownership stays with the handle.
 /// </summary>
 public unsafe Garrolor.Rds.Api.Display.ShapeRectangle* GetInstance()
 {
  return m_Instance;
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  // True comes from Dispose(); false selects the finalize path.
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.Display
{
public partial class ShapeRectangle : ShapeRectangleHandle
{
 public Boolean Visible;
 public WidgetPosition UpperLeftPoint;
 public WidgetSize Size;
 public WidgetColor Color;
 public Boolean Filled;
 /// <summary>
 /// Like the other shapes, a new rectangle is hidden until Visible is set.
 /// </summary>
 public ShapeRectangle() : base()
 {
  Visible = false;
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class ScreenContentHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe Garrolor.Rds.Api.Display.ScreenContent* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetScreenContentKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Release happens in two steps. DestroyScreenContent runs on the instance first, and only then is
 /// the block itself deleted. Reversing the order would pass freed memory to the destroy call.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.Display.ScreenContent* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyScreenContent(instance);
   NativeMethods.delete(instance, 128ul);
  }
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Same two-step release as DestroyInstance, for the finalize route.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.Display.ScreenContent* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyScreenContent(instance);
   NativeMethods.delete(instance, 128ul);
  }
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.Display
{
public partial class ScreenContent : ScreenContentHandle
{
 /// <summary>
 /// There is one list per widget kind. Push appends only to the list that matches the argument
 /// type, so each list keeps insertion order.
 /// </summary>
 public List<ImageWidget> Images;
 public List<TextWidget> Texts;
 public List<ShapeEllipse> Ellipses;
 public List<ShapeRectangle> Rectangles;
 public List<ShapeLine> Lines;
 /// <summary>
 /// If any list allocation throws, constructed stays false. The finally block then calls
 /// base.Dispose(true), so the native instance is released before the exception leaves the
 /// constructor. On success the flag skips that cleanup.
 /// </summary>
 public ScreenContent() : base()
 {
  Boolean constructed = false;
  try
  {
   Images = new List<ImageWidget>();
   Texts = new List<TextWidget>();
   Ellipses = new List<ShapeEllipse>();
   Rectangles = new List<ShapeRectangle>();
   Lines = new List<ShapeLine>();
   constructed = true;
  }
  finally
  { if (!constructed) base.Dispose(true); } 
 }

 /// <summary>
 /// The overload is chosen by the argument's static type. A null argument is stored as a null
 /// entry, because List.Add accepts null for reference types.
 /// </summary>
 public void Push(ShapeLine line)
 {
  Lines.Add(line);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Appends to Rectangles only. The other lists are untouched.
 /// </summary>
 public void Push(ShapeRectangle rectangle)
 {
  Rectangles.Add(rectangle);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Appends to Ellipses. KeepAlive holds the content object until the add completes.
 /// </summary>
 public void Push(ShapeEllipse ellipse)
 {
  Ellipses.Add(ellipse);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Adds a text widget to Texts in call order.
 /// </summary>
 public void Push(TextWidget text)
 {
  Texts.Add(text);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Adds an image widget to Images in call order.
 /// </summary>
 public void Push(ImageWidget image)
 {
  Images.Add(image);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class CapabilitiesHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe Garrolor.Rds.Api.Display.Capabilities* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetCapabilitiesKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// DestroyCapabilities takes the std.CapabilitiesNative view of the same pointer, which is why the
 /// cast is there. It must run before the block is deleted.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.Display.Capabilities* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyCapabilities((std.CapabilitiesNative*)instance);
   NativeMethods.delete(instance, 64ul);
  }
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Identical two-step release, used when the disposing flag is false.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.Display.Capabilities* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyCapabilities((std.CapabilitiesNative*)instance);
   NativeMethods.delete(instance, 64ul);
  }
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.Display
{
public partial class Capabilities : CapabilitiesHandle
{
 public List<eCapabilities> CapabilityList;
 public WidgetSize ScreenSize;
 public Int32 MaxWidget;
 public Int32 MaxText;
 public Int32 MaxImage;
 public Int32 MaxShape;
 public Int32 PreloadClusterSizeBytes;
 public Int32 PreloadClusterMaxNumber;
 public Int32 PreloadMaxSizeBytes;
 /// <summary>
 /// The constructor assigns nothing. CapabilityList therefore starts null, and every Int32 limit
 /// starts at 0 until filled.
 /// </summary>
 public Capabilities() : base()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class PreloadHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe Garrolor.Rds.Api.Display.Preload* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetPreloadKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Released with DeletePreload and an argument of 1, instead of the delete call the shape handles
 /// use.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.Display.Preload* instance = m_Instance;
  if (instance != null) NativeMethods.DeletePreload(instance, 1u);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Same DeletePreload call for the finalize route.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.Display.Preload* instance = m_Instance;
  if (instance != null) NativeMethods.DeletePreload(instance, 1u);
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.Display
{
public partial class Preload : PreloadHandle
{
 public String SlotName;
 public String ImagesPath;
 /// <summary>
 /// SlotName and ImagesPath start null until assigned.
 /// </summary>
 public Preload() : base()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class ScriptParamsHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe Garrolor.Rds.Api.DcScript.ScriptParams* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetScriptParamsKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Frees the native parameters through DeleteScriptParams with an argument of 1, only when the
 /// pointer is non-null.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.DcScript.ScriptParams* instance = m_Instance;
  if (instance != null) NativeMethods.DeleteScriptParams(instance, 1u);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Finalize-route copy of DestroyInstance.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.DcScript.ScriptParams* instance = m_Instance;
  if (instance != null) NativeMethods.DeleteScriptParams(instance, 1u);
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.DcScript
{
public partial class ScriptParams : ScriptParamsHandle
{
 public eScriptId ScriptId;
 public Dictionary<eParamKey, Single> Params;
 /// <summary>
 /// Params starts null, so callers must create the dictionary before adding key and value pairs.
 /// </summary>
 public ScriptParams() : base()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class CalibrationDetailsHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe Garrolor.Rds.Api.DcScript.CalibrationDetails* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetCalibrationDetailsKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Exposes the owned pointer to native code. It stays valid until this handle is disposed.
 /// </summary>
 public unsafe Garrolor.Rds.Api.DcScript.CalibrationDetails* GetInstance()
 {
  return m_Instance;
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 /// <summary>
 /// The flag chooses between two separate helpers, one for explicit disposal and one for
 /// finalization.
 /// </summary>
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) bjo(); else bjp();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.DcScript
{
public partial class CalibrationDetails : CalibrationDetailsHandle
{
 public Dictionary<eResultDetail, Double> Details;
 /// <summary>
 /// Details starts null until a dictionary is assigned.
 /// </summary>
 public CalibrationDetails() : base()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class ScriptResultHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe Garrolor.Rds.Api.DcScript.ScriptResult* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetScriptResultKind()
 {
  return (Byte)0;
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 /// <summary>
 /// As in the other handles, true and false route to two different release helpers.
 /// </summary>
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) bjr(); else bjs();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.DcScript
{
public partial class ScriptResult : ScriptResultHandle
{
 /// <summary>
 /// Maps each result type to a CalibrationDetails handle. The dictionary is null after
 /// construction.
 /// </summary>
 public Dictionary<eResultType, CalibrationDetails> Values;
 public eResultTrafficLight TrafficLight;
 public ScriptResult() : base()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class WrtlBoxHandle : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe Garrolor.Rds.Api.Wrtl.sWrtlBox* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetWrtlBoxKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Frees the native box when present and keeps this object reachable across the call.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  Garrolor.Rds.Api.Wrtl.sWrtlBox* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 16ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Same release for the non-disposing route.
 /// </summary>
 private unsafe void FinalizeInstance()
 {
  Garrolor.Rds.Api.Wrtl.sWrtlBox* instance = m_Instance;
  if (instance != null) NativeMethods.delete(instance, 16ul);
  System.GC.KeepAlive(this);
 }

 /// <summary>
 /// Used by WrtlBoxCollection.FromManaged to hand each box's native instance to the native
 /// container.
 /// </summary>
 public unsafe Garrolor.Rds.Api.Wrtl.sWrtlBox* GetInstance()
 {
  return m_Instance;
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API.Wrtl
{
public partial class WrtlBox : WrtlBoxHandle
{
 public Boolean IsConnected;
 public eRadioChannel RadioChannel;
 public eProbeChannel ProbeChannel;
 public WrtlBox() : base()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class ScanningProfileBuffer : IZSharpSerialization, IDisposable
{
 public Byte Version;
 /// <summary>
 /// Points at a native container of profiles, not a single item. DestroyScanningProfiles runs on it
 /// before the block is deleted.
 /// </summary>
 protected unsafe std.ScanningProfileNative* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetScanningProfileKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Container teardown happens before deletion, for the same ordering reason as the screen content
 /// handle.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  std.ScanningProfileNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyScanningProfiles(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 private unsafe void FinalizeInstance()
 {
  std.ScanningProfileNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyScanningProfiles(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
/// <summary>
/// Pairs the native container with a managed Data list. GetData returns that same list reference
/// without copying, so edits made through it appear in the next FromManaged.
/// </summary>
public abstract class ScanningProfileCollectionBase : ScanningProfileBuffer, IGetData<sRDSScanningProfile>
{
 public List<sRDSScanningProfile> Data;
 public virtual List<sRDSScanningProfile> GetData()
 {
  return Data;
 }

 public ScanningProfileCollectionBase()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public partial class ScanningProfileCollection : ScanningProfileCollectionBase
{
 /// <summary>
 /// Reserves room for Data.Count entries once. Then, for each element, it first runs that element's
 /// FromManaged and only afterwards adds its native instance, so the container receives current
 /// values. For example, three profiles give one reserve of 3 and three convert-then-add pairs in
 /// list order. An empty list reserves 0 and adds nothing, and a null Data throws at Data.Count.
 /// </summary>
 protected override unsafe void FromManaged()
 {
  Int32 index;
  Int32 count;
  count = Data.Count;
  NativeMethods.ReserveScanningProfiles(m_Instance, (UInt64)count);
  for (index = 0; index < count; index = index + 1)
  {
   Data[index].FromManaged();
   NativeMethods.AddScanningProfile(m_Instance, Data[index].GetInstance());
  }
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class TransformationBuffer : IZSharpSerialization, IDisposable
{
 public Byte Version;
 /// <summary>
 /// Native transformation container, torn down with DestroyTransformations before the block is
 /// deleted.
 /// </summary>
 protected unsafe std.TransformationNative* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetTransformationKind()
 {
  return (Byte)0;
 }

 private unsafe void DestroyInstance()
 {
  std.TransformationNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyTransformations(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 private unsafe void FinalizeInstance()
 {
  std.TransformationNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyTransformations(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
/// <summary>
/// Keeps the managed transformation list that FromManaged copies into the native container. GetData
/// returns it without copying.
/// </summary>
public abstract class RdsTransformationCollectionBase : TransformationBuffer, IGetData<sRDSTransformation>
{
 public List<sRDSTransformation> Data;
 public virtual List<sRDSTransformation> GetData()
 {
  return Data;
 }

 public RdsTransformationCollectionBase()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public partial class RDSTransformationCollection : RdsTransformationCollectionBase
{
 /// <summary>
 /// Same reserve, then convert-and-add loop as the scanning profiles. With two items, the reserve
 /// is 2, then item 0 is converted and added, then item 1.
 /// </summary>
 protected override unsafe void FromManaged()
 {
  Int32 index;
  Int32 count;
  count = Data.Count;
  NativeMethods.ReserveTransformations(m_Instance, (UInt64)count);
  for (index = 0; index < count; index = index + 1)
  {
   Data[index].FromManaged();
   NativeMethods.AddTransformation(m_Instance, Data[index].GetInstance());
  }
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class TrackerTargetBuffer : IZSharpSerialization, IDisposable
{
 public Byte Version;
 /// <summary>
 /// Native tracker target container. It is destroyed before the block is deleted.
 /// </summary>
 protected unsafe std.TrackerTargetNative* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetTrackerTargetKind()
 {
  return (Byte)0;
 }

 private unsafe void DestroyInstance()
 {
  std.TrackerTargetNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyTrackerTargets(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 private unsafe void FinalizeInstance()
 {
  std.TrackerTargetNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyTrackerTargets(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
/// <summary>
/// Managed source list for the native tracker target container, returned as-is by GetData.
/// </summary>
public abstract class TrackerTargetCollectionBase : TrackerTargetBuffer, IGetData<sRDSTrackerTarget>
{
 public List<sRDSTrackerTarget> Data;
 public virtual List<sRDSTrackerTarget> GetData()
 {
  return Data;
 }

 public TrackerTargetCollectionBase()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public partial class TrackerTargetCollection : TrackerTargetCollectionBase
{
 /// <summary>
 /// Reserves Data.Count slots, then converts each target before adding its pointer, in list order.
 /// </summary>
 protected override unsafe void FromManaged()
 {
  Int32 index;
  Int32 count;
  count = Data.Count;
  NativeMethods.ReserveTrackerTargets(m_Instance, (UInt64)count);
  for (index = 0; index < count; index = index + 1)
  {
   Data[index].FromManaged();
   NativeMethods.AddTrackerTarget(m_Instance, Data[index].GetInstance());
  }
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class AvailableProbeBuffer : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe std.AvailableProbeNative* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 /// <summary>
 /// Unlike the other handles in this document, this tag is 1.
 /// </summary>
 public Byte GetAvailableProbeKind()
 {
  return (Byte)1;
 }
 /// <summary>
 /// Destroys the probe container contents before deleting the block.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  std.AvailableProbeNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyAvailableProbes(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 private unsafe void FinalizeInstance()
 {
  std.AvailableProbeNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyAvailableProbes(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
/// <summary>
/// The probe list that FromManaged pushes into native storage. GetData exposes the live list.
/// </summary>
public abstract class GarrolorAvailableProbeCollectionBase : AvailableProbeBuffer, IGetData<sRDSGarrolorAvailableProbe>
{
 public List<sRDSGarrolorAvailableProbe> Data;
 public virtual List<sRDSGarrolorAvailableProbe> GetData()
 {
  return Data;
 }

 public GarrolorAvailableProbeCollectionBase()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public partial class GarrolorAvailableProbeCollection : GarrolorAvailableProbeCollectionBase
{
 /// <summary>
 /// Each probe is converted before its instance is added, so the native container gets up-to-date
 /// values. A count of 0 adds nothing.
 /// </summary>
 protected override unsafe void FromManaged()
 {
  Int32 index;
  Int32 count;
  count = Data.Count;
  NativeMethods.ReserveAvailableProbes(m_Instance, (UInt64)count);
  for (index = 0; index < count; index = index + 1)
  {
   Data[index].FromManaged();
   NativeMethods.AddAvailableProbe(m_Instance, Data[index].GetInstance());
  }
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API
{
public abstract partial class WrtlBoxBuffer : IZSharpSerialization, IDisposable
{
 public Byte Version;
 protected unsafe std.WrtlBoxNative* m_Instance;
 protected abstract void ToManaged();
 protected abstract void FromManaged();
 public Byte GetWrtlBoxBufferKind()
 {
  return (Byte)0;
 }

 /// <summary>
 /// Runs DestroyWrtlBoxes on the container, then deletes it, only when the pointer is non-null.
 /// </summary>
 private unsafe void DestroyInstance()
 {
  std.WrtlBoxNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyWrtlBoxes(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 private unsafe void FinalizeInstance()
 {
  std.WrtlBoxNative* instance = m_Instance;
  if (instance != null)
  {
   NativeMethods.DestroyWrtlBoxes(instance);
   NativeMethods.delete(instance, 24ul);
  }
  System.GC.KeepAlive(this);
 }

 public virtual void Deserialize(Byte[] data)
 {
  Deserialize(data, 0);
 }
 [HandleProcessCorruptedStateExceptions]
 protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
 {
  if (disposing) DestroyInstance(); else FinalizeInstance();
 }

 public void Dispose()
 {
  Dispose(true);
  System.GC.SuppressFinalize(this);
  System.GC.KeepAlive(this);
 }

}
/// <summary>
/// Elements are WrtlBox handles. Each GetInstance therefore returns a pointer still owned by that
/// element.
/// </summary>
public abstract class WrtlBoxCollectionBase : WrtlBoxBuffer, IGetData<Garrolor.RDS_API.Wrtl.WrtlBox>
{
 public List<Garrolor.RDS_API.Wrtl.WrtlBox> Data;
 public virtual List<Garrolor.RDS_API.Wrtl.WrtlBox> GetData()
 {
  return Data;
 }

 public WrtlBoxCollectionBase()
 {
 }

}
}
namespace Garrolor.RDS_API.Wrtl
{
public partial class WrtlBoxCollection : WrtlBoxCollectionBase
{
 /// <summary>
 /// Reserves Data.Count entries, then for each box runs FromManaged and adds the pointer from its
 /// GetInstance, preserving list order.
 /// </summary>
 protected override unsafe void FromManaged()
 {
  Int32 index;
  Int32 count;
  count = Data.Count;
  NativeMethods.ReserveWrtlBoxes(m_Instance, (UInt64)count);
  for (index = 0; index < count; index = index + 1)
  {
   Data[index].FromManaged();
   NativeMethods.AddWrtlBox(m_Instance, Data[index].GetInstance());
  }
  System.GC.KeepAlive(this);
 }

}
}
namespace Garrolor.RDS_API
{
/// <summary>
/// Holds no state. Only a public parameterless constructor is declared here.
/// </summary>
public class ZSharpSerializer
{
 public ZSharpSerializer()
 {
 }

}
}
namespace Garrolor.RDS_API
{
public class Tools
{
 /// <summary>
 /// Casts the managed code to the native enum by its numeric value. It then copies the returned
 /// null-terminated native text into a new managed string, so the result no longer depends on the
 /// native buffer.
 /// </summary>
 public static unsafe String GetRDSAPIErrorDescription(eRDSReturnCode code)
 {
  return new String(NativeMethods.GetErrorDescription((Garrolor.Rds.Api.eRDSReturnCode)code));
 }

public Tools() : base()
 {
 }

}
}
namespace b
{
/// <summary>
/// Marked serializable so it can be serialized. The protected constructor rebuilds it from
/// SerializationInfo.
/// </summary>
[Serializable]
internal class ModuleLoadException : Exception
{
 /// <summary>
 /// Fixed text for a failure raised while an earlier load failure was being handled. It ends with a
 /// newline.
 /// </summary>
 public const String Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
 protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
 {
 }

 /// <summary>
 /// Keeps the original failure as the inner exception, so the cause is not lost.
 /// </summary>
 public ModuleLoadException(String message, Exception innerException) : base(message, innerException)
 {
 }

 public ModuleLoadException(String message) : base(message)
 {
 }

}
}
