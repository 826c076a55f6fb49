using System;
using System.Runtime.CompilerServices;
using GARSALIA.Data.Framework;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;


namespace GARSALIA.Data.Metrology.Projection
{
	/// <summary>
	/// Implements a ProjectionData structure to reflect the results of projecting PointToyVector or CloudValue points on a <see cref="GARSALIABaseObject"/> object.
	/// This structure is essentially self-contained.  Portions of it are set at the projection task level (e.g. <see cref="ProjectionSourceIndex"/> and portions
	/// are set at a point level <see cref="ProjectedPoint"/>,<see cref="Normal"/> and <see cref="SignedDistance"/>.  Lastly, there are some very task specific
	/// data in the Info field which helps decipher what the projection source was.
	/// </summary>
	public partial struct ProjectionData
	{
		#region Private fields
		/// <summary>
		/// Bits 0 to 3 mark the source, bits 4 to 6 hold projection flags, and bits 7 and up hold
		/// the projection target index.
		/// </summary>
		private const uint SourceIsPointToy = 1U << 0;
		private const uint SourceIsCloud = 1U << 1;
		private const uint SourceIsCloudDataset = 1U << 2;
		private const uint SourceIsVector = 1U << 3;

		/// <summary>
		/// Reset keeps only these source bits and clears the flags and the target index.
		/// </summary>
		private const uint ResetMask = SourceIsPointToy | SourceIsCloud | SourceIsCloudDataset | SourceIsVector;

		private const uint EdgeProjection = 1U << 4;
		private const uint RadialOffsetWasUsed = 1U << 5;
		private const uint ZeroOffsetWasUsed = 1U << 6;
		
		//Remaining bits (ie 1<<7 +, are used to store the Projection target index)
		#endregion

		/// <summary>
		/// Public constructor for a projection data object; initializes the default distance to double.MaxValue
		/// </summary>
		/// <param name="ptToProject"></param>
		/// <param name="dirToProjectPartToInst"></param>
		/// <param name="projectionSourceIndex"></param>
		/// <param name="planarIndex"></param>
		/// <param name="radialIndex"></param>
		/// <param name="cldIndex"></param>
		public ProjectionData(NVector3 ptToProject, NVector3f dirToProjectPartToInst,
			int projectionSourceIndex, byte planarIndex, byte radialIndex, int cldIndex = -1)
		{
			// Info starts at zero, so a projection target index read before it is set returns 0.
			Info = 0;
			ProjectionSourceIndex = projectionSourceIndex;
			IndexInCloud = cldIndex;
			PointToProject = ptToProject;
			DirToProjectPartToInst = dirToProjectPartToInst;
			PlanarOffsetIndex = planarIndex;
			RadialOffsetIndex = radialIndex;
			//initialize to invalid
			ProjectedPoint = NVector3.Invalid;
			Normal = NVector3.Invalid;
			// MaxValue stands for no projection result until a distance is computed.
			SignedDistance = double.MaxValue;
		}

		#region Public interface

		/// <summary>
		/// If the <see cref="PointToProject"/> came from a PointToy, this will be an index into the PointToys;
		/// else it will be an index into the TargetList within the projection task
		/// </summary>
		public int ProjectionSourceIndex { get; set; }
		
		/// <summary>
		/// If the <see cref="PointToProject"/> came from a CloudValue, this will contain the index of the point in the cloud;
		/// else it will be a -1
		/// </summary>
		public int IndexInCloud { get; set; }
		
		/// <summary>
		/// The point in the PointToy that was used to trigger this projection
		/// </summary>
		public NVector3 PointToProject { get; set; }
		
		/// <summary>
		/// The direction of the projection - this may come from the point normal, the Point Toy direction.
		/// It it comes from a PointCloud, it will be a NVector3f.Invalid
		/// </summary>
		public NVector3f DirToProjectPartToInst { get; set; }
		
		/// <summary>
		/// provides access to the <see cref="IPointOffsets"/> that may have been used as an offset before any projection action
		/// </summary>
		public byte PlanarOffsetIndex { get; set; }
		
		/// <summary>
		/// provides access to the <see cref="IRadialOffsetTable"/> that may have been used as an offset before any projection action
		/// </summary>
		public byte RadialOffsetIndex { get; set; }

		/// <summary>
		/// This is the result of any projection code.  It could be InvalidData if the projection could not find a solution
		/// </summary>
		public NVector3 ProjectedPoint { get; set; }
		
		/// <summary>
		/// Some best fit methods also compute the normal direction of a result.  For projections, this must not be NVector3.Invalid
		/// </summary>
		public NVector3 Normal { get; set; }
		
		/// <summary>
		/// A signed distance from the <see cref="PointToProject"/> to the <see cref="ProjectedPoint"/>
		/// </summary>
		public double SignedDistance { get; set; }

		/// <summary>
		/// For projection where <see cref="Normal"/> is provided, reports based on some dot product calculations
		/// and some local curvature comparison if the projected point was on edge of geometry or not.
		/// </summary>
		[PureAttribute] [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsEdgeProjection() => (Info & EdgeProjection) != 0;

		/// <summary>
		/// The point participating in the projection came from a PointToy
		/// </summary>
		[PureAttribute] [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsFromPointToy() => (Info & SourceIsPointToy) != 0;

		/// <summary>
		/// The point participating in the projection was part of a measured cloud - though this cloud may have it's cloud data unavailable
		/// </summary>
		[PureAttribute]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsFromCloud()=>(Info & SourceIsCloud)!= 0;

		/// <summary>
		/// The point participating in the projection was part of a measured cloud whose datasets are hydrated.
		/// </summary>
		[PureAttribute]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsFromCloudDataset() => (Info & SourceIsCloudDataset)!= 0;

		/// <summary>
		/// The point comes from a PointToy or is a projection of the nominal, 3d position of a measured point without post processing
		/// </summary>
		[PureAttribute]
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool IsFromVector() => (Info & SourceIsVector) != 0;

		/// <summary>
		/// Projection tasks were given planner and radial offset tables, was Zero Offset table in use to produce this point?
		/// </summary>
		[PureAttribute] [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public readonly bool IsZeroOffset() => (Info & ZeroOffsetWasUsed) != 0;

		/// <summary>
		/// Projection tasks were given planner and radial offset tables, was one of the radial offset tables used to produce this point?
		/// </summary>
		[PureAttribute] [MethodImpl(MethodImplOptions.AggressiveInlining)]
		public readonly bool UsedRadialOffset() => (Info & RadialOffsetWasUsed) != 0;

		/// <summary>
		/// The point comes from a PointToy or is a projection of the nominal, 3d position of a measured point without post processing
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void SetSourceIsPointToy() => Info |= SourceIsPointToy;

		/// <summary>
		/// This is filter a subset from the @<see cref="PointToProject"/> and it's CloudValue owner and only considers those points with Tracking::IsCaptured == true.
		/// Only the part normals can be used in best fits (e.g. use PointCloud::RealPartNormalList when running best fit code)
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void SetSourceIsCloud() => Info |= SourceIsCloud;

		/// <summary>
		/// This is the full set from the @<see cref="PointToProject"/> and it's CloudValue owner minus the Group::DeleteFlag points.
		/// The calculated normals (like PointCloud::FindingNormalList) can be used in best fits (e.g. use PointCloud::RealPartNormalList when running best fit code)
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void SetSourceIsCloudDataset() => Info |= SourceIsCloudDataset;

		/// <summary>
		/// The point mentioned in @<see cref="PointToProject"/> came from a PointToy or a PointToyVector.  Used to identify details regarding a PointToy which fell outside a 
		/// stability modifier
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void SetSourceIsVector() => Info |= SourceIsVector;

		/// <summary>
		/// If both an index of the PlanarOffset and the RadialOffset are 0's then we should consider the ZeroOffset as having being used to relax the projection.
		/// We should be using the first radial/planar offsets by this rule.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void TurnOnZeroOffset() => Info |= ZeroOffsetWasUsed;
		/// <summary>
		/// Both normal and radial offsets are used in the Projection code, so this is a general method to determine if both were used.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void TurnOnRadialOffset() => Info |= RadialOffsetWasUsed;

		/// <summary>
		/// Marks that the projected point landed on a geometry edge.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void TurnOnEdgeProjection() => Info |= EdgeProjection;
		
		/// <summary>
		/// Clears the edge and offset flags and the target index while keeping where the point came
		/// from.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Reset() => Info &= ResetMask;

		/// <summary>
		/// Gets a projection target index. Asumes it has been previously set.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		[PureAttribute]
		public  int GetProjectionTargetIndex() => (int) (Info >> 7);

		/// <summary>
		/// OR only adds bits, so setting an index twice without Reset merges the two values; the
		/// shift also drops the top 7 bits of idx.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void SetProjectionTargetIndex(int idx)=> Info |= (uint) (idx << 7);

		/// <summary>
		/// In schema 2, double ended "MaximumPointCount" and Tracking.IsCaptured data bit present 
		/// in ProjectionSourceIndex now had to be clipped from 62 to 61 bits so as to make room
		/// for a enum ProjectionType occupying 3 bit
		/// </summary>
		[Obsolete]
		public void UpdateToSchema2Format()
		{
			// Shifts every bit from bit 3 upward by one place and keeps bits 0 to 2, leaving bit 3
			// clear; for example Info 0b1010 becomes 0b10010.
			var left = (Info & (~(uint) 7)) << 1;
			var right = Info & 7;
			Info = left | right;
		}

		/// <summary>
		/// Reconstructs this object from the old serialized data to maintain backwards compatibility
		/// </summary>
		[Obsolete]
		public static ProjectionData GetFromProjectionTaskSchema2(ProjectionData_FromProjectionTaskSchema2 old)
		{
			// Old data carry no projection direction, so it is set to Invalid.
			return new ProjectionData()
			{
				Info = old.Info,
				ProjectionSourceIndex = old.ProjectionSourceIndex,
				IndexInCloud = old.IndexInCloud,
				PointToProject = old.PointToProject,
				DirToProjectPartToInst = NVector3f.Invalid,
				PlanarOffsetIndex = old.PlanarOffsetIndex,
				RadialOffsetIndex = old.RadialOffsetIndex,
				ProjectedPoint = old.ProjectedPoint,
				Normal = old.Normal,
				SignedDistance = old.SignedDistance
			};
		}

		#endregion Public interface

		/// <summary>
		/// Packed source flags, projection flags and target index; see the bit layout at the top of
		/// the struct.
		/// </summary>
		uint Info;
	}
}
