/*
 * MMeshHole exposes a native mesh hole to managed code through a MeshHoleHandle. Each query
 * fetches the raw pointer with getMeshHole(), calls the matching native function and keeps the
 * wrapper reachable until that call returns. Disposing the wrapper disposes the handle, while
 * releasePtr hands ownership of the native object away without deleting it.
 */
using System;
using System.Runtime.InteropServices;
using PointCloud.Data.Surface;
namespace PointCloud.Algo.Reconstruction
{
	public partial class MMeshHole : IMMeshHole
	{
		readonly MeshHoleHandle m_MeshHole;
		public virtual unsafe uint Size()
		{
			uint result = Module1.MeshHoleSize( getMeshHole() );
			// KeepAlive holds the wrapper reachable until the native call has returned; without
			// it, the wrapper could count as unreachable as soon as the raw pointer had been read.
			global::System.GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe double Length()
		{
			double result = Module1.MeshHoleLength( getMeshHole() );
			global::System.GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsEmpty()
		{
			bool result = Module1.MeshHoleIsEmpty( getMeshHole() );
			global::System.GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsUnique()
		{
			bool result = Module1.MeshHoleIsUnique( getMeshHole() );
			global::System.GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe void* get()
		{
			MeshHole* result = m_MeshHole.get();
			GC.KeepAlive( this );
			return ( void* )result;
		}
		public virtual void releasePtr()
		{
			m_MeshHole.releasePtr();
		}
		public virtual unsafe MeshHole* getMeshHole()
		{
			return ( MeshHole* )get();
		}
		public virtual bool IsDisposed
		{
			[return: MarshalAs( UnmanagedType.U1 )]
			get
			{
				bool result = m_MeshHole.IsDisposed();
				GC.KeepAlive( this );
				return result;
			}
		}
		public static unsafe MMeshHole GcNew( MeshHole* pNative )
		{
			return new MMeshHole( pNative );
		}
		public void Reserved()
		{
		}
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs( UnmanagedType.U1 )] bool A_0 )
		{
			if( A_0 )
			{
				m_MeshHole.Dispose();
			}
		}
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
			GC.KeepAlive( this );
		}
	}
}
