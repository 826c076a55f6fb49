using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Projection
{
	public partial struct ProjectionData
	{
		/// <summary>
		/// The world axis a projection task reports along; <see cref="Undefined"/> means the full distance.
		/// </summary>
		public enum ProjectionDirection
		{
			Undefined,
			X,
			Y,
			Z
		}

		/// <summary>
		/// The PointToy the point to project came from; null for vectors and clouds.
		/// </summary>
		public object ProjectionSourcePoint { get; set; }

		/// <summary>
		/// The entity the result is reported for: the point's GeometryConstruction, else the PointToy itself.
		/// </summary>
		public object ProjectionSourceData { get; set; }

		/// <summary>
		/// Moves the nominal point of the source construction onto the projected point; nominals that moved are
		/// added under a lock to nominalsChanged, so a follow-up batch recomputes them.
		/// </summary>
		public static void SetSourceReferencesThreaded(ProjectionData data, HashSet<Thing> nominalsChanged)
		{
			if (data.ProjectionSourceData is not GeometryConstruction gc || !data.ProjectedPoint.IsValid()
				|| gc.GetNominal() is not PointToy nominal || nominal.Point == data.ProjectedPoint)
				return;
			nominal.Point = data.ProjectedPoint;
			lock (nominalsChanged)
				nominalsChanged.Add(nominal);
		}

		/// <summary>
		/// Direction along which the offsets were worked into the point (e.g. the outward direction CAD returns); zero when none.
		/// </summary>
		public NVector3 Offset { get; set; }

		/// <summary>
		/// The unit normal at <see cref="ProjectedPoint"/>; <see cref="SignedDistance"/> is measured along it.
		/// </summary>
		public readonly NVector3 UnitVector => Normal.Normalize();

		/// <summary>
		/// Signed distance of <see cref="PointToProject"/> from <see cref="ProjectedPoint"/> along the normal, compensated for
		/// the target offsets and the surface offset: the <see cref="SignedDistance"/> the projection worked out.
		/// </summary>
		public readonly double DistanceFromSource => SignedDistance;

		/// <summary>
		/// The source point's deviation along the task's axis, or <see cref="DistanceFromSource"/> for the total mode or no axis.
		/// </summary>
		public readonly double GetAxisValue(ProjectionTask task, ComparisonSettings.ProjectionMode mode)
		{
			NVector3 delta = PointToProject - ProjectedPoint;
			return mode == ProjectionOutput.ProjectionModeOutputType.Total ? DistanceFromSource : task.Axis switch
			{
				ProjectionDirection.X => delta.x,
				ProjectionDirection.Y => delta.y,
				ProjectionDirection.Z => delta.z,
				_ => DistanceFromSource
			};
		}

		/// <summary>
		/// ProjectedPoint - PointToProject, reduced to its component along the task's axis unless the mode is total.
		/// </summary>
		public readonly NVector3 GetDeltaVectorInCartesianSpaceButProjectedToAxisIfNecessary(ProjectionTask task, ComparisonSettings.ProjectionMode mode)
		{
			NVector3 delta = ProjectedPoint - PointToProject;
			if (mode == ProjectionOutput.ProjectionModeOutputType.Total)
				return delta;
			return task.Axis switch
			{
				ProjectionDirection.X => new NVector3(delta.x, 0, 0),
				ProjectionDirection.Y => new NVector3(0, delta.y, 0),
				ProjectionDirection.Z => new NVector3(0, 0, delta.z),
				_ => delta
			};
		}
	}
}
