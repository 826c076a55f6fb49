/*
 * Extends the base point toy with an optional normal, target offsets, a probing-direction override
 * and an approach direction, which start out invalid or default. A valid normal makes the toy a
 * planar point measurement: offset handling becomes spine reference, proximity checks subtract the
 * target offset, and guidance rays are flattened into the plane. The directions are saved after
 * the base point in a fixed order and rotated together with the point on transforms. They are
 * exposed through virtual getters that a target subclass overrides to derive them from
 * observations.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Core;
using System.Threading;
using System.Threading.Tasks;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute ("PointToy", 3)]
	public partial class PointToy : PointToyBase, IDirection
	{
		private TargetOffsets				_offsets;

	
		#region Core Behavior
		public NVector3 Normal { get; set; } = NVector3.Invalid;
		private NVector3 probingDirection = NVector3.Invalid; // this is an override for the target's
		private NVector3 _approachDirection = NVector3.Invalid;

		public PointToy () { }
	
		public override void Serialize(BlurSerializer s) 
		{
			base.Serialize(s);
			s.Write(this.Normal);
			// Writes the offsets field itself rather than GetTargetOffsets, so a subclass that
			// reports offsets from elsewhere still saves this field.
			s.Write(this._offsets);

			s.Write(this.probingDirection);
			s.Write(this._approachDirection);
		}
		
		protected PointToy(BlurSerializer s) : base (s) 
		{
			// Reads must follow Serialize's order: normal, offsets, probing direction, approach
			// direction. For example, a schema 2 file reads a plain vector normal and
			// TargetOffsets but no approach direction, which stays Invalid.
			var ver = s.GetSavedSchema<PointToy>(this);
			this.Normal = ver < 1 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();
			if (ver < 2) {
				var offsetsObsoleted = (TargetOffsetsObsoleted)s.ReadObject();
				// A null stored object becomes default offsets.
				this._offsets = offsetsObsoleted != null ? new TargetOffsets (offsetsObsoleted.Offset, offsetsObsoleted.OffsetRadial) : default;
			} else {
				this._offsets = s.Read<TargetOffsets>();
			}
			this.probingDirection = ver < 1 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();
			if (ver >= 3) {
				this._approachDirection = s.Read<NVector3> ();
			}
		}

		public PointToy( PointToy source)
		{
			this.Set (source);
		}

		#endregion

		#region Getters and Setters

		public override string DescriptiveName => Strings.Point;

		public override GeometryBase GetGeometry()
		{
			return new PointGeometry(this.Point, this.Normal);
		}

        #endregion

        #region Getters/Setters

        public override NVector3 GetDirection()
        {
	        return Normal;
        }

        public override void ReverseDirection()
        {
	        if (Normal.IsValid())
	        {
		        Normal = Normal.Reverse();
	        }
        }
        #endregion

        public override void SetPhysicalProperties(PhysicalToy source)
        {
	        base.SetPhysicalProperties(source);
            if ( source is PointToy pt) {
				this.Normal = pt.Normal;
				this._offsets = pt._offsets;
				this.ProbingDirection = pt.ProbingDirection;
			}
        }

        #region Transform Stuff

        public override bool TransformToy (NScalingTransform deltaTransInWorld) {
			bool hadPointToTransform = base.TransformToy (deltaTransInWorld);
			if (Normal.IsValid()) {
				// MultiplyRot applies only the rotational part, and renormalizing keeps the
				// direction unit length under a scaling transform; directions are rotated even
				// when the base returned false.
				Normal = deltaTransInWorld.MultiplyRot (Normal).Normalize ();
			}

			if (probingDirection.IsValid()) {
				probingDirection = deltaTransInWorld.MultiplyRot( probingDirection ).Normalize ();
			}

			if (_approachDirection.IsValid()) {
				_approachDirection = deltaTransInWorld.MultiplyRot( _approachDirection ).Normalize ();
			}
			return hadPointToTransform;
		}
        #endregion
        #region IOffsetableTarget Members

		public double GetTargetOffset()
		{
            return this.GetTargetOffsets().Offset;
		}

		public double GetTargetOffsetRadial()
		{
            return this.GetTargetOffsets().OffsetRadial;
		}

		public virtual TargetOffsets GetTargetOffsets()
		{
			return _offsets;
		}
		
		public virtual bool SetTargetOffsets( TargetOffsets offsets)
		{
			this._offsets = offsets;
			return true;
		}

		public NVector3 ProbingDirection
		{
			// The getter is private; other code reads through the virtual GetProbingDirection,
			// which TargetToy overrides.
			private get { return probingDirection; }
			set { probingDirection = value; }
		}

		public virtual NVector3 GetProbingDirection()
		{
			return ProbingDirection;
		}

		public void SetApproachDirection(NVector3 dir)
		{
			this._approachDirection = dir;
		}

		public virtual NVector3 GetApproachDirection()
		{
			return this._approachDirection;
		}

		public virtual NVector3 GetInstrumentDirection()
		{
			return NVector3.Invalid;
		}
        #endregion

        public override IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, CancellationToken cancelToken = default)
        {
	        var results = new PointAndNormal[measuredPts.Count];
	        // Each index writes only its own array slot, so results keep the input order without
	        // locking; every point is projected with NVector3f.Invalid as its direction.
	        Parallel.For(0, measuredPts.Count, i => { results[i] = ProjectPoint(measuredPts[i], NVector3f.Invalid); });
	        return results;
        }

        public override double? GetProximityToFeature(TargetToy target, bool useRadialOffset)
		{
			var distance = this.Point.Distance( target.Point);
			double offset = useRadialOffset ? target.GetTargetOffsetRadial() : target.GetTargetOffset();
			// Example: a 5.0 distance with a 0.5 offset gives 4.5 when the normal is valid, and
			// 5.0 when it is not.
			if ( this.Normal.IsValid() ) {	// ...then this is a planar point measurement.
				distance -= offset;
			}
			return distance;
		}

		//Returns a ray starting at tgtPt, ending at the nominal position of this Toy.
		public override Ray GetGuidanceVectorToNominal(TargetToy tgt) {
			Ray vec;
			if (this.Normal.IsValid ()) {
				// Make a transform out of the normal
				NTransform normalTrans = new NTransform ();
				// Only the component along the normal is removed: with normal (0,0,1), the target
				// at the origin and the nominal at (3,4,2), the ray is (3,4,0), across the plane.
				normalTrans.SetOriginAndZAxis (tgt.Point, this.Normal);
				// Transform the nominal point to that coordinate system
				NVector3 tipToTarget = this.Point.MapPointFromWorld (normalTrans);
				// Clear the Z component
				tipToTarget = tipToTarget.ZeroZComponent ();
				// Take it back out of that coordinate system
				NVector3 destFromTip = tipToTarget.MapPointToWorld (normalTrans);
				// Return a ray from the tgtPt to that point
				vec = new Ray (tgt.Point, destFromTip - tgt.Point);
			} else {
				vec = new Ray (tgt.Point, this.Point - tgt.Point);	// Results in a zero-length vector
			}
			return vec;
		}

        public override OffsetHandling OffsetCompensationMethod => 
	        Normal.IsValid() ? OffsetHandling.SpineReference : OffsetHandling.NotApplicable;

        public override string ToString () { return $"{this.DescriptiveName}: {this.Name}, {this.Point}"; }
	}
}
