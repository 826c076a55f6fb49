/*
 * Wraps a BoundedPlane geometry as a physical toy, forwarding transform, origin, graphical
 * bounding points, offset handling and normal reversal to that geometry object. Serialization
 * writes the base toy state and then the plane object, and the protected constructor reads them
 * back in that same order. The nominal value is the plane's largest extent, taken from a bounding
 * box over its in-plane XY sets.
 */
using System.Collections.Generic;
using GARSALIA.Geometry;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute("PlaneToy", 0)]
	public class PlaneToy : PhysicalToy, IDirection, IPlanar, IProjectionTarget, INominalValueProvider
	{
		private BoundedPlane boundedPlaneGeom;
		
		#region Core Behavior
		
		public override string DescriptiveName => Strings.Plane;
		
		#endregion
		
		#region Getters and Setters
		public BoundedPlane BoundedPlaneGeom 
		{
			// A null field gives a fresh empty plane that is not stored, so reads never see null,
			// while Serialize still writes the null field itself.
			get { return boundedPlaneGeom ?? new BoundedPlane(); }
			set { boundedPlaneGeom = value; }
		}
		#endregion
		
		#region Serialization

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize (s);
			s.Write ((object)boundedPlaneGeom);
		}
			
		protected PlaneToy(BlurSerializer s) : base (s)
		{
			this.boundedPlaneGeom = (BoundedPlane)s.ReadObject ();
		}
		
		#endregion
		
		public PlaneToy()
        {
            this.BoundedPlaneGeom = new BoundedPlane();
		}

		public PlaneToy( PlaneToy source)
		{
            this.Set (source);
		}

		public override void SetPhysicalProperties( PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
			if( source is PlaneToy a) {
				// Stores a MakeCopy of the source plane rather than the reference, so the two toys
				// do not share one plane object.
				BoundedPlaneGeom = a.BoundedPlaneGeom.MakeCopy();
			}
		}

		public List<NVector3> GetGraphicalBoundingPointsInWorld()
		{
			return BoundedPlaneGeom.GetBoundingPointsInWorld();
		}

		public override GeometryBase GetGeometry()
		{
			return BoundedPlaneGeom;
		}

		public override NVector3 GetReduciblePoint()
        {
			return BoundedPlaneGeom.GetOrigin();
        }

		#region Trans

		public override NTransform Transform
        {
			get { return BoundedPlaneGeom.Transform; }
			set { BoundedPlaneGeom.Transform = value; }
        }

		public override void ReverseNormalDirection()
		{
			BoundedPlaneGeom.ReverseNormalDirection();
		}
		#endregion
		
		#region INominalValueProvider Members
		public double? GetNominalValue () {
			return this.GetPlaneSize ();
		}
		#endregion
		
		#region Helpers
		/// <summary>
		/// Returns null when no bounding box can be built from the in-plane XY sets; otherwise the
		/// largest box dimension, so a 200 by 50 plane gives 200.
		/// </summary>
		private double? GetPlaneSize () {
			if (BoundingBox.CanCreate (this.BoundedPlaneGeom.BoundingXYSetsInPlaneFrame, out var resBox)) {
				return resBox.GetLargestDimension ();
			} else {
				return null;
			}
		}
		#endregion


		#region IProjectionTarget Members

		public OffsetHandling OffsetCompensationMethod => BoundedPlaneGeom.OffsetCompensationMethod;

		#endregion
	}
}
