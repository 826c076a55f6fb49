/*
 * MMultiline wraps a native multiline held by a MultilineHandle and forwards each operation to the
 * matching native function. After each call it keeps the wrapper reachable until the call returns.
 * Comparisons and Transform unwrap their argument through PointCloud.IWrapper.get() inside a
 * GCHandleScope, and IsPlanar maps the native exit code onto MMultilineExitCodePlanar by numeric
 * cast. Convert builds a new native GMultiLine and returns it inside an MGMultiLine.
 */
using System;
using System.Runtime.InteropServices;
using PointCloud.Math.Algebra;
using PointCloud.Data.Line;
namespace PointCloud.Data.Line
{
	public partial class MMultiline : IMMultiline
	{
		readonly MultilineHandle m_Multiline;
		public virtual unsafe IMGMultiLine Convert()
		{
			GMultiLine* converted = Module1.MultilineConvert( getMultiline() );
			GC.KeepAlive( this );
			// Places a new GMultiLine into a 72-byte block. If allocation returns null, the
			// returned MGMultiLine wraps null. If ConstructMultiLine throws, the finally block
			// frees the block before the exception propagates.
			GMultiLine* memory = ( GMultiLine* )Module1.AllocateBlock( 72 );
			GMultiLine* result = null;
			bool constructed = false;
			try
			{
				if( memory != null )
				{
					result = Module1.ConstructMultiLine( memory, converted );
				}
				constructed = true;
			}
			finally
			{
				if( !constructed )
				{
					Module1.FreeStorage( memory );
				}
			}
			return new MGMultiLine( result );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsEqual( IMMultiline iOther )
		{
			// iOther must implement PointCloud.IWrapper or the cast throws; its raw pointer is
			// reinterpreted as a Multiline with no type check, and the scope is disposed even on
			// the return inside the block.
			using( new GCHandleScope( iOther ) )
			{
				Multiline* qiOther = ( Multiline* )( ( PointCloud.IWrapper )iOther ).get();
				bool result = Module1.MultilineIsEqual( getMultiline(), qiOther );
				GC.KeepAlive( this );
				return result;
			}
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsNotEqual( IMMultiline iOther )
		{
			// The answer comes from its own native function rather than from negating IsEqual.
			using( new GCHandleScope( iOther ) )
			{
				Multiline* qiOther = ( Multiline* )( ( PointCloud.IWrapper )iOther ).get();
				bool result = Module1.MultilineIsNotEqual( getMultiline(), qiOther );
				GC.KeepAlive( this );
				return result;
			}
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsShallowCopy( IMMultiline iOther )
		{
			using( new GCHandleScope( iOther ) )
			{
				Multiline* qiOther = ( Multiline* )( ( PointCloud.IWrapper )iOther ).get();
				bool result = Module1.MultilineIsShallowCopy( getMultiline(), qiOther );
				GC.KeepAlive( this );
				return result;
			}
		}
		public virtual unsafe void RemoveFront()
		{
			Module1.MultilineRemoveFront( getMultiline() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void RemoveBack()
		{
			Module1.MultilineRemoveBack( getMultiline() );
			GC.KeepAlive( this );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool RemoveAt( uint iIndex )
		{
			// The unsigned index goes to native code unchanged, and the bool result is the native
			// result.
			bool result = Module1.MultilineRemoveAt( getMultiline(), iIndex );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe void Clear()
		{
			Module1.MultilineClear( getMultiline() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void Reverse()
		{
			Module1.MultilineReverse( getMultiline() );
			GC.KeepAlive( this );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool Transform( IMMatrix3x4 iMatrix )
		{
			using( new GCHandleScope( iMatrix ) )
			{
				Matrix3x4* qiMatrix = ( Matrix3x4* )( ( PointCloud.IWrapper )iMatrix ).get();
				bool result = Module1.MultilineTransform( getMultiline(), qiMatrix );
				GC.KeepAlive( this );
				return result;
			}
		}
		public virtual unsafe uint GetPointCount()
		{
			uint result = Module1.MultilineGetPointCount( getMultiline() );
			GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsEmpty()
		{
			bool result = Module1.MultilineIsEmpty( getMultiline() );
			GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsClosed()
		{
			bool result = Module1.MultilineIsClosed( getMultiline() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe void Close()
		{
			Module1.MultilineClose( getMultiline() );
			GC.KeepAlive( this );
		}
		public virtual unsafe MMultilineExitCodePlanar IsPlanar()
		{
			// The native exit code is cast numerically, so each native value maps onto the managed
			// enum member with the same number.
			PointCloud.Data.Line.Multiline.ExitCodePlanar result = Module1.MultilineIsPlanar( getMultiline() );
			GC.KeepAlive( this );
			return ( MMultilineExitCodePlanar )result;
		}
		public virtual unsafe double GetLength()
		{
			double result = Module1.MultilineGetLength( getMultiline() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe void InvalidateCache()
		{
			Module1.MultilineInvalidateCache( getMultiline() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void* get()
		{
			// Every method passes this pointer on without checking IsDisposed; after Dispose or
			// releasePtr it is null.
			Multiline* result = m_Multiline.get();
			GC.KeepAlive( this );
			return ( void* )result;
		}
		public virtual void releasePtr()
		{
			m_Multiline.releasePtr();
		}
		public virtual unsafe Multiline* getMultiline()
		{
			return ( Multiline* )get();
		}
		public virtual bool IsDisposed
		{
			[return: MarshalAs( UnmanagedType.U1 )]
			get
			{
				bool result = m_Multiline.IsDisposed();
				GC.KeepAlive( this );
				return result;
			}
		}
		public static unsafe MMultiline GcNew( Multiline* pNative )
		{
			return new MMultiline( pNative );
		}
		public void Reserved()
		{
		}
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs( UnmanagedType.U1 )] bool A_0 )
		{
			if( A_0 )
			{
				m_Multiline.Dispose();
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
