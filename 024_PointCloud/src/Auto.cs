/*
 * Three sealed handle classes each hold one raw pointer to a native object: a mesh hole, a
 * multiline or a point cloud. A volatile flag tracks whether the handle still owns that object.
 * Disposing the handle deletes the object through DeleteNativePointer. releasePtr gives ownership
 * up and nulls the pointer without deleting anything, leaving the object to whoever else holds it.
 * IsDisposed() is true after disposal or release, and also whenever the pointer is null.
 * MeshHoleHandle can also allocate and construct its own native object, and it can take a new
 * pointer with setPointer.
 */
using System;
using System.Runtime.InteropServices;

public sealed class MeshHoleHandle : IDisposable
{
	public long m_Pin;
	unsafe PointCloud.Algo.Reconstruction.MeshHole* nativePointer;
	/// <summary>
	/// True once the handle no longer owns a native object; the NoInit constructor starts it true,
	/// while the pointer constructors and setPointer set it false.
	/// </summary>
	volatile bool isDisposed;
	/// <summary>
	/// Builds a handle that owns nothing, so IsDisposed() reports true and disposing it deletes
	/// nothing.
	/// </summary>
	public unsafe MeshHoleHandle( NoInit A_0 )
	{
		isDisposed = true;
		nativePointer = null;
	}
	void DisposeNativePointer()
	{
		// The flag is set before deleting, so a second call through this guarded path skips the
		// deletion.
		if( !isDisposed )
		{
			isDisposed = true;
			DeleteNativePointer();
		}
	}
	/// <summary>
	/// Destroys the object and frees its block with the same 16 bytes the parameterless constructor
	/// allocates. It then nulls the field so later calls find nothing to delete. It does not look
	/// at isDisposed itself.
	/// </summary>
	unsafe void DeleteNativePointer()
	{
		PointCloud.Algo.Reconstruction.MeshHole* pointer = nativePointer;
		if( pointer != null )
		{
			Module1.DestroyMeshHole( pointer );
			Module1.delete( ( void* )pointer, 16 );
		}
		nativePointer = null;
	}
	/// <summary>
	/// Gives up ownership without destroying or freeing the native object; get() returns null
	/// afterwards.
	/// </summary>
	public unsafe void releasePtr()
	{
		if( !isDisposed )
		{
			isDisposed = true;
			nativePointer = null;
		}
	}
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool IsDisposed()
	{
		return isDisposed || nativePointer == null;
	}
	public unsafe PointCloud.Algo.Reconstruction.MeshHole* get()
	{
		return nativePointer;
	}
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected void Dispose ( [MarshalAs( UnmanagedType.U1 )] bool iDispose )
	{
		// true takes the guarded path that checks isDisposed; false deletes whatever pointer is
		// still held, whatever the flag says.
		if( iDispose )
		{
			DisposeNativePointer();
		}
		else
		{
			DeleteNativePointer();
		}
	}
	public void Dispose()
	{
		Dispose( true );
		GC.SuppressFinalize( this );
		GC.KeepAlive( this );
	}
	public unsafe MeshHoleHandle( PointCloud.Algo.Reconstruction.MeshHole* inNativePointer )
	{
		nativePointer = inNativePointer;
		isDisposed = false;
	}
	public unsafe MeshHoleHandle()
	{
		isDisposed = false;
		// If allocation returns null, nothing is constructed and the handle holds null, so
		// IsDisposed() reports true even though the flag is false.
		PointCloud.Algo.Reconstruction.MeshHole* memory = ( PointCloud.Algo.Reconstruction.MeshHole* )Module1.@new( 16 );
		PointCloud.Algo.Reconstruction.MeshHole* constructed = null;
		bool succeeded = false;
		try
		{
			if( memory != null )
			{
				constructed = Module1.ConstructMeshHole( memory );
			}
			succeeded = true;
		}
		finally
		{
			// Runs only when ConstructMeshHole threw: the raw block is freed and the exception
			// propagates, so no half-built handle escapes.
			if( !succeeded )
			{
				Module1.delete( ( void* )memory, 16 );
			}
		}
		nativePointer = constructed;
	}
	/// <summary>
	/// The current object is destroyed and freed only while the handle still owns it; a released or
	/// disposed handle simply takes the new pointer. Either way the handle then owns iPointer and
	/// counts as live.
	/// </summary>
	public unsafe void setPointer( PointCloud.Algo.Reconstruction.MeshHole* iPointer )
	{
		if( !isDisposed )
		{
			PointCloud.Algo.Reconstruction.MeshHole* pointer = nativePointer;
			if( pointer != null )
			{
				Module1.DestroyMeshHole( pointer );
				Module1.delete( ( void* )pointer, 16 );
			}
		}
		nativePointer = iPointer;
		isDisposed = false;
	}
}
public sealed partial class MultilineHandle : IDisposable
{
	public long m_Pin;
	unsafe PointCloud.Data.Line.Multiline* nativePointer;
	volatile bool isDisposed;
	public unsafe MultilineHandle( NoInit A_0 )
	{
		isDisposed = true;
		nativePointer = null;
	}
	void DisposeNativePointer()
	{
		if( !isDisposed )
		{
			isDisposed = true;
			DeleteNativePointer();
		}
	}
	public unsafe void releasePtr()
	{
		if( !isDisposed )
		{
			isDisposed = true;
			nativePointer = null;
		}
	}
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool IsDisposed()
	{
		return isDisposed || nativePointer == null;
	}
	public unsafe PointCloud.Data.Line.Multiline* get()
	{
		return nativePointer;
	}
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected void Dispose ( [MarshalAs( UnmanagedType.U1 )] bool iDispose )
	{
		if( iDispose )
		{
			DisposeNativePointer();
		}
		else
		{
			DeleteNativePointer();
		}
	}
	public void Dispose()
	{
		Dispose( true );
		GC.SuppressFinalize( this );
		GC.KeepAlive( this );
	}
	public unsafe MultilineHandle( PointCloud.Data.Line.Multiline* inNativePointer )
	{
		nativePointer = inNativePointer;
		isDisposed = false;
	}
}
public sealed partial class PointCloudHandle : IDisposable
{
	public long m_Pin;
	unsafe PointCloud.Data.Cloud.PointCloud* nativePointer;
	volatile bool isDisposed;
	public unsafe PointCloudHandle( NoInit A_0 )
	{
		isDisposed = true;
		nativePointer = null;
	}
	void DisposeNativePointer()
	{
		if( !isDisposed )
		{
			isDisposed = true;
			DeleteNativePointer();
		}
	}
	public unsafe void releasePtr()
	{
		if( !isDisposed )
		{
			isDisposed = true;
			nativePointer = null;
		}
	}
	[return: MarshalAs( UnmanagedType.U1 )]
	public unsafe bool IsDisposed()
	{
		return isDisposed || nativePointer == null;
	}
	public unsafe PointCloud.Data.Cloud.PointCloud* get()
	{
		return nativePointer;
	}
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected void Dispose ( [MarshalAs( UnmanagedType.U1 )] bool iDispose )
	{
		if( iDispose )
		{
			DisposeNativePointer();
		}
		else
		{
			DeleteNativePointer();
		}
	}
	public void Dispose()
	{
		Dispose( true );
		GC.SuppressFinalize( this );
		GC.KeepAlive( this );
	}
	public unsafe PointCloudHandle( PointCloud.Data.Cloud.PointCloud* inNativePointer )
	{
		nativePointer = inNativePointer;
		isDisposed = false;
	}
}
