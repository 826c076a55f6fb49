/*
 * Holds one world-space point and serves it as the position, reducible point and transform of a
 * physical toy. The point is serialized after the base toy state, read back as a legacy vector for
 * schema 0 files, and moved by TransformToy only when it is valid. Projections run over the
 * measured points in parallel.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur ("PointToyBase", 1)]
	public class PointToyBase : PhysicalToy, IPointReducible, IProjectionTarget
	{
		
		#region Core Behavior
		protected PointToyBase (BlurSerializer s) : base (s) {
			var ver = s.GetSavedSchema<PointToyBase>(this);
			this.Point = ver < 1 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();
		}
		
		public override void Serialize (BlurSerializer s) {
			base.Serialize (s);
			s.Write(this.Point);
		}

		public PointToyBase () 
		{ 
			this.Point = new NVector3 ();
		}

		public PointToyBase( PointToyBase source)
		{
			this.Set (source);
		}
		#endregion

        #region Getters and Setters

        public override string DescriptiveName => Strings.Locator;
		
		public NVector3 Point { get; set; }
		#endregion

		#region Transform Stuff
		public override bool TransformToy (NScalingTransform deltaTransInWorld) {
			// An invalid point is left as it is and reported with false, so callers can tell that
			// nothing was moved.
			if (!this.Point.IsValid()) { return false; }
			this.Point = deltaTransInWorld * Point;
			return true;
		}
		#endregion
		
		public override void SetPhysicalProperties( PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
			if (source is PointToyBase pt) {
				this.Point = pt.Point;
			}
		}
		
		public override NVector3 GetReduciblePoint () {
			return this.Point;
		}

		public override NVector3 GetPosition () {
			return Point;
		}

		public PointGroupToy GetPointGroup () {
			return this.GetFirstInstanceOfTypeInFirstPathToRoot<PointGroupToy> ();	// Keep looking upwards until we find a pointGroup or toplevel
		}

		public override NTransform Transform {
			// The transform carries only the point as a translation, and the setter keeps just the
			// translation, so any rotation that is assigned is dropped.
			get { return new NTransform ( Point); }

			set {
				Point = value.GetTranslation ();
			}
		}

        public override IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, CancellationToken cancelToken = default)
        {
            var results = new PointAndNormal[measuredPts.Count];
            // Each index fills its own slot, which keeps the input order; directions are passed as
            // NVector3f.Invalid.
            Parallel.For(0, measuredPts.Count, i => { results[i] = ProjectPoint(measuredPts[i], NVector3f.Invalid); });
            return results;
        }

        public virtual OffsetHandling OffsetCompensationMethod => OffsetHandling.NotApplicable;

        public override string ToString() => $"{DescriptiveName}: {Name}, {Point}";
    }
}
