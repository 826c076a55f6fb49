/*
 * Holds unmanaged memory created while marshaling and releases it on Dispose. UnicodeStringHolder
 * copies a managed string into a UTF-16 HGlobal block and writes that block's address through the
 * caller's pointer. marshal_context disposes every IDisposable entry in its list, first to last,
 * when it is itself disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
  internal class context_node_base
  {
    public static bool _Needs_Context = true;

    public context_node_base()
    {
    }
  }

  internal class NativeBuffer : context_node_base, IDisposable
  {
    private unsafe sbyte* _ptr;

    private unsafe void ReleaseBuffer()
    {
      Module1.DeleteArray(_ptr);
      GC.KeepAlive(this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      ReleaseBuffer();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  internal class UnicodeStringHolder : context_node_base, IDisposable
  {
    private IntPtr _ip;

    public unsafe UnicodeStringHolder(char** _to_object, string _from_object)
    {
      // For a null string StringToHGlobalUni returns IntPtr.Zero, so the caller receives a null
      // pointer and FreeString later has nothing to free.
      _ip = Marshal.StringToHGlobalUni(_from_object);
      *_to_object = (char*)_ip.ToPointer();
      GC.KeepAlive(this);
    }

    private void FreeString()
    {
      // Resetting _ip to zero after freeing makes a second Dispose a no-op instead of a second
      // free.
      if (_ip != IntPtr.Zero)
        {
          Marshal.FreeHGlobal(_ip);
          _ip = IntPtr.Zero;
        }
      GC.KeepAlive(this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      FreeString();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }

  internal class marshal_context : IDisposable
  {
    internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

    public marshal_context()
    {
    }

    private void DisposeAll()
    {
      foreach (object item in _clean_up_list)
        {
          IDisposable disposable = item as IDisposable;
          // Entries that are not IDisposable are skipped and stay in the list.
          if (disposable != null)
            {
              disposable.Dispose();
            }
        }
      GC.KeepAlive(this);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        {
          DisposeAll();
        }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }
  }
}
