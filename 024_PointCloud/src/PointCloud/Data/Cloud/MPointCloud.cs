/*
 * MPointCloud forwards each point cloud operation to a native function, passing the pointer held
 * by its PointCloudHandle. Arguments that are themselves wrappers are unwrapped through
 * PointCloud.IWrapper.get() inside a GCHandleScope. Enums are cast numerically to their native
 * counterparts. Convert builds a new native GCloud in freshly allocated storage and returns it
 * inside an MGCloud. Dispose and releasePtr pass straight through to the handle.
 */
using System;
using System.Runtime.InteropServices;
using PointCloud.Math.Algebra;
using PointCloud.Data.Cloud;
namespace PointCloud.Data.Cloud
{
	public partial class MPointCloud : IMPointCloud
	{
		readonly PointCloudHandle m_PointCloud;
		public virtual unsafe IMGCloud Convert()
		{
			// The converted pointer is only handed to ConstructCloud below; KeepAlive comes right
			// after the one call that uses this wrapper's pointer.
			GCloud* converted = Module1.PointCloudConvert( getPointCloud() );
			GC.KeepAlive( this );
			// Places a new GCloud into a 400-byte block. If allocation returns null, no
			// construction runs and the returned MGCloud wraps a null pointer. If ConstructCloud
			// throws, the finally block frees the storage before the exception propagates.
			GCloud* memory = ( GCloud* )Module1.AllocateBlock( 400 );
			GCloud* result = null;
			bool constructed = false;
			try
			{
				if( memory != null )
				{
					result = Module1.ConstructCloud( memory, converted, false );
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
			return new MGCloud( result );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsShallowCopy( IMPointCloud iOther )
		{
			// The scope is disposed when the block exits, including through the return inside it.
			// iOther must implement PointCloud.IWrapper or the cast throws InvalidCastException. A
			// null iOther never reaches the native call.
			using( new GCHandleScope( iOther ) )
			{
				PointCloud* qiOther = ( PointCloud* )( ( global::PointCloud.IWrapper )iOther ).get();
				bool result = Module1.PointCloudIsShallowCopy( getPointCloud(), qiOther );
				GC.KeepAlive( this );
				return result;
			}
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool Compact()
		{
			bool result = Module1.PointCloudCompact( getPointCloud() );
			GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool Transform( IMMatrix3x4 iMatrix )
		{
			using( new GCHandleScope( iMatrix ) )
			{
				Matrix3x4* qiMatrix = ( Matrix3x4* )( ( global::PointCloud.IWrapper )iMatrix ).get();
				bool result = Module1.PointCloudTransform( getPointCloud(), qiMatrix );
				GC.KeepAlive( this );
				return result;
			}
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsEmpty()
		{
			bool result = Module1.PointCloudIsEmpty( getPointCloud() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe double ComputeMaxDimension()
		{
			double result = Module1.PointCloudComputeMaxDimension( getPointCloud() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe void CreateSpaceTree( MPointCloudSpaceTreeWaitMode iWaitMode )
		{
			// A plain numeric enum cast: any value of iWaitMode, defined or not, reaches native
			// code unchanged.
			PointCloud.SpaceTreeWaitMode qiWaitMode = ( PointCloud.SpaceTreeWaitMode )iWaitMode;
			Module1.PointCloudCreateSpaceTree( getPointCloud(), qiWaitMode );
			GC.KeepAlive( this );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool HasSpaceTree()
		{
			bool result = Module1.PointCloudHasSpaceTree( getPointCloud() );
			GC.KeepAlive( this );
			return result;
		}
		/// <summary>
		/// All three arguments are passed through unchanged.
		/// </summary>
		public virtual unsafe void CreateDensitySpaceTree( double iDensity, [MarshalAs( UnmanagedType.U1 )] bool iKeepOnePoint, [MarshalAs( UnmanagedType.U1 )] bool iCenterOfTheGrid )
		{
			double qiDensity = iDensity;
			bool qiKeepOnePoint = iKeepOnePoint;
			bool qiCenterOfTheGrid = iCenterOfTheGrid;
			Module1.PointCloudCreateDensitySpaceTree( getPointCloud(), qiDensity, qiKeepOnePoint, qiCenterOfTheGrid );
			GC.KeepAlive( this );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool HasDensitySpaceTree()
		{
			bool result = Module1.PointCloudHasDensitySpaceTree( getPointCloud() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe void DeleteSpaceTree()
		{
			Module1.PointCloudDeleteSpaceTree( getPointCloud() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void UnshareAllData()
		{
			Module1.PointCloudUnshareAllData( getPointCloud() );
			GC.KeepAlive( this );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsScanningDirectionDefinedOnAllPoints()
		{
			bool result = Module1.PointCloudIsScanningDirectionDefinedOnAllPoints( getPointCloud() );
			GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsScanningPositionDefinedOnAllPoints()
		{
			bool result = Module1.PointCloudIsScanningPositionDefinedOnAllPoints( getPointCloud() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe void* get()
		{
			// Every method reaches native code through this pointer without checking IsDisposed,
			// so the wrapper must not be used after Dispose or releasePtr, when the pointer is
			// null.
			PointCloud* result = m_PointCloud.get();
			GC.KeepAlive( this );
			return ( void* )result;
		}
		public virtual void releasePtr()
		{
			m_PointCloud.releasePtr();
		}
		public virtual unsafe PointCloud* getPointCloud()
		{
			return ( PointCloud* )get();
		}
		public virtual bool IsDisposed
		{
			[return: MarshalAs( UnmanagedType.U1 )]
			get
			{
				bool result = m_PointCloud.IsDisposed();
				GC.KeepAlive( this );
				return result;
			}
		}
		public static unsafe MPointCloud GcNew( PointCloud* pNative )
		{
			return new MPointCloud( pNative );
		}
		public void Reserved()
		{
		}
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs( UnmanagedType.U1 )] bool A_0 )
		{
			if( A_0 )
			{
				m_PointCloud.Dispose();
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
