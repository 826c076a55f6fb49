/*
 * MMesh forwards mesh queries and edits to native functions, passing the pointer held by its
 * NativeMeshHandle: transform, normals, selection, space tree, counts, measures and topology
 * checks. After each native call it keeps the wrapper reachable until the call returns. Wrapper
 * arguments are unwrapped through PointCloud.IWrapper.get() inside a GCHandleScope, and enums
 * cross the boundary by numeric cast in both directions. Convert builds a new native GPolyhedron
 * and returns it inside an MGPolyhedron. Disposal and release go straight to the handle.
 */
using System;
using System.Runtime.InteropServices;
using PointCloud.Math.Algebra;
namespace PointCloud.Data.Surface
{
	public partial class MMesh : IMMesh
	{
		/// <summary>
		/// The only state: the handle whose pointer every method hands to native code.
		/// </summary>
		readonly NativeMeshHandle m_Mesh;
		public virtual unsafe IMGPolyhedron Convert()
		{
			GPolyhedron* converted = Module1.MeshConvert( getMesh() );
			GC.KeepAlive( this );
			// Places a new GPolyhedron into a 280-byte block. If allocation returns null, the
			// returned MGPolyhedron wraps null. If ConstructPolyhedron throws, the finally block
			// frees the block before the exception propagates.
			GPolyhedron* memory = ( GPolyhedron* )Module1.AllocateBlock( 280 );
			GPolyhedron* result = null;
			bool constructed = false;
			try
			{
				if( memory != null )
				{
					result = Module1.ConstructPolyhedron( memory, converted, true );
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
			return new MGPolyhedron( result );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsShallowCopy( IMMesh iOther )
		{
			// iOther must implement PointCloud.IWrapper or the cast throws InvalidCastException;
			// the scope is disposed when the block exits, including through the return.
			using( new GCHandleScope( iOther ) )
			{
				Mesh* qiOther = ( Mesh* )( ( PointCloud.IWrapper )iOther ).get();
				bool result = Module1.MeshIsShallowCopy( getMesh(), qiOther );
				GC.KeepAlive( this );
				return result;
			}
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool Transform( IMMatrix3x4 iMatrix )
		{
			using( new GCHandleScope( iMatrix ) )
			{
				// The matrix wrapper's raw pointer is reinterpreted as a Matrix3x4 without a type
				// check; the bool result is the native result.
				Matrix3x4* qiMatrix = ( Matrix3x4* )( ( PointCloud.IWrapper )iMatrix ).get();
				bool result = Module1.MeshTransform( getMesh(), qiMatrix );
				GC.KeepAlive( this );
				return result;
			}
		}
		public virtual unsafe void FlipTriangleRotation( [MarshalAs( UnmanagedType.U1 )] bool iUpdateCompressedNormal, [MarshalAs( UnmanagedType.U1 )] bool iMarkScanningDirection )
		{
			bool qiUpdateCompressedNormal = iUpdateCompressedNormal;
			bool qiMarkScanningDirection = iMarkScanningDirection;
			// Both flags are passed to native code unchanged.
			Module1.MeshFlipTriangleRotation( getMesh(), qiUpdateCompressedNormal, qiMarkScanningDirection );
			GC.KeepAlive( this );
		}
		public virtual unsafe void UpdateNormals()
		{
			Module1.MeshUpdateNormals( getMesh() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void SelectAllTriangles()
		{
			Module1.MeshSelectAllTriangles( getMesh() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void SelectAllVertices()
		{
			Module1.MeshSelectAllVertices( getMesh() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void UnselectAllTriangles()
		{
			Module1.MeshUnselectAllTriangles( getMesh() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void UnselectAllVertices()
		{
			Module1.MeshUnselectAllVertices( getMesh() );
			GC.KeepAlive( this );
		}
		public virtual unsafe void CreateSpaceTree( MMeshSpaceTreeWaitMode iWaitMode )
		{
			// A numeric enum cast, so undefined values pass through unchecked. Unlike the point
			// cloud wrapper, deleting and querying the space tree below also take a wait mode.
			PointCloud.Data.Surface.Mesh.SpaceTreeWaitMode qiWaitMode = ( PointCloud.Data.Surface.Mesh.SpaceTreeWaitMode )iWaitMode;
			Module1.MeshCreateSpaceTree( getMesh(), qiWaitMode );
			GC.KeepAlive( this );
		}
		public virtual unsafe void DeleteSpaceTree( MMeshSpaceTreeWaitMode iWaitMode )
		{
			PointCloud.Data.Surface.Mesh.SpaceTreeWaitMode qiWaitMode = ( PointCloud.Data.Surface.Mesh.SpaceTreeWaitMode )iWaitMode;
			Module1.MeshDeleteSpaceTree( getMesh(), qiWaitMode );
			GC.KeepAlive( this );
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool HasSpaceTree( MMeshSpaceTreeWaitMode iWaitMode )
		{
			PointCloud.Data.Surface.Mesh.SpaceTreeWaitMode qiWaitMode = ( PointCloud.Data.Surface.Mesh.SpaceTreeWaitMode )iWaitMode;
			bool result = Module1.MeshHasSpaceTree( getMesh(), qiWaitMode );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe uint GetTriangleCount()
		{
			uint result = Module1.MeshGetTriangleCount( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe uint GetVertexCount()
		{
			uint result = Module1.MeshGetVertexCount( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsEmpty()
		{
			bool result = Module1.MeshIsEmpty( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe uint CountSelectedTriangles()
		{
			uint result = Module1.MeshCountSelectedTriangles( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe uint CountSelectedVertices()
		{
			uint result = Module1.MeshCountSelectedVertices( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe double ComputeVolume()
		{
			double result = Module1.MeshComputeVolume( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe double ComputeSurface()
		{
			double result = Module1.MeshComputeSurface( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe double ComputeMaxDimension()
		{
			double result = Module1.MeshComputeMaxDimension( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe double ComputeAverageEdgeLength( [MarshalAs( UnmanagedType.U1 )] bool iFreeEdges )
		{
			bool qiFreeEdges = iFreeEdges;
			double result = Module1.MeshComputeAverageEdgeLength( getMesh(), qiFreeEdges );
			GC.KeepAlive( this );
			return result;
		}
		[return: MarshalAs( UnmanagedType.U1 )]
		public virtual unsafe bool IsClosed()
		{
			bool result = Module1.MeshIsClosed( getMesh() );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe uint CountPieces( [MarshalAs( UnmanagedType.U1 )] bool iForceUpdate )
		{
			bool qiForceUpdate = iForceUpdate;
			// iForceUpdate is passed to native code unchanged; the count is the native result.
			uint result = Module1.MeshCountPieces( getMesh(), qiForceUpdate );
			GC.KeepAlive( this );
			return result;
		}
		public virtual unsafe MMeshExitCodeManifold IsManifold()
		{
			// The native exit code is cast numerically onto MMeshExitCodeManifold.
			PointCloud.Data.Surface.Mesh.ExitCodeManifold result = Module1.MeshIsManifold( getMesh() );
			GC.KeepAlive( this );
			return ( MMeshExitCodeManifold )result;
		}
		public virtual unsafe void* get()
		{
			// Every method passes this pointer on without checking IsDisposed; after Dispose or
			// releasePtr it is null.
			Mesh* result = m_Mesh.get();
			GC.KeepAlive( this );
			return ( void* )result;
		}
		public virtual void releasePtr()
		{
			m_Mesh.releasePtr();
		}
		public virtual unsafe Mesh* getMesh()
		{
			return ( Mesh* )get();
		}
		public virtual bool IsDisposed
		{
			[return: MarshalAs( UnmanagedType.U1 )]
			get
			{
				bool result = m_Mesh.IsDisposed();
				GC.KeepAlive( this );
				return result;
			}
		}
		public static unsafe MMesh GcNew( Mesh* pNative )
		{
			return new MMesh( pNative );
		}
		public void Reserved()
		{
		}
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose( [MarshalAs( UnmanagedType.U1 )] bool A_0 )
		{
			if( A_0 )
			{
				m_Mesh.Dispose();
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
