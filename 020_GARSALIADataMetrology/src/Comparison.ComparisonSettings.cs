/*
 * Holds the settings for a comparison evaluation: a set tolerance, point and vector limits,
 * cloud-to-cloud options, a surface offset, the kind of output to make and the projection
 * direction. Serialize writes the fields in a fixed order, and the serializer constructor reads
 * them back in that order, reading each later field only when the saved schema is new enough, so
 * older streams still load. Set copies settings from another instance and updates an existing
 * tolerance object in place. SetupTolerances fills the tolerance from defaults only when none is
 * present. The output methods map DesiredOutput onto PrescribedChild roles.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
	[Blur("ComparisonSettings", version: 5)]
	public class ComparisonSettings : IBlurSerializable, ISurfaceOffset,
		ISetupTolerances, IToleranceProvider<ISetToleranceDeviation>, IOutputSettings
	{
		public enum OutputMode
		{
			None,
			VectorGroup,
			Cloud,
			Mesh
		}

		public enum ProjectionMode
		{
			ProjectToReference,
			ProjectToActuals
		}

		/// <summary>
		/// Null until SetupTolerances, Set or the serializer constructor supplies one.
		/// </summary>
		private SetToleranceDeviation Tolerance;

		#region tolerance settings
		public double MeshMaxEdgeLength { get; set; } = 0.3;
		#endregion

		#region evaluation settings
		public int MaxPointCount { get; set; } = 500000;
		public int MaxVectorCount { get; set; } = 1500;
		#endregion

		#region cloud-cloud evaluation settings
		public bool IgnoreEdgeProjections { get; set; } = true;
		public bool RejectOutliers { get; set; }
		public double OutlierRejectionTolerance { get; set; } = 0.1;
		public bool UseX { get; set; } = true;
		public bool UseY { get; set; } = true;
		public bool UseZ { get; set; } = true;
		public double SurfaceOffset { get; set; }
		public bool DesiredOutputSetByUser { get; set; }
		public bool ReverseErrors { get; set; }
		#endregion

		public OutputMode DesiredOutput { get; set; }

		public ProjectionMode DesiredProjectionMode { get; set; }

		/// <summary>
		/// The write order must match the read order in the serializer constructor; fields added
		/// after the first schema are at the end, in the same order as the schema checks there.
		/// </summary>
		public void Serialize(BlurSerializer s)
		{
			s.Write(Tolerance);
			s.Write(MeshMaxEdgeLength);
			s.Write(MaxPointCount);
			s.Write(MaxVectorCount);
			s.Write(IgnoreEdgeProjections);
			s.Write(RejectOutliers);
			s.Write(OutlierRejectionTolerance);
			s.Write(UseX);
			s.Write(UseY);
			s.Write(UseZ);
			s.Write(DesiredOutput);
			s.Write(SurfaceOffset);
			s.Write(ReverseErrors);
			s.Write(DesiredProjectionMode);
			s.Write(DesiredOutputSetByUser);
		}

		protected ComparisonSettings(BlurSerializer s)
		{
			// For example, a stream saved at schema 3 reads SurfaceOffset and ReverseErrors.
			// DesiredProjectionMode then stays at ProjectToReference, and DesiredOutputSetByUser
			// is set to true.
			int schema = s.GetSavedSchema<ComparisonSettings>(this);

			if (schema < 1)
			{
				// Streams older than schema 1 carry an extra leading double. It is read and
				// discarded so the following reads stay aligned.
				s.ReadDouble(); //old description of CloudCloudTolerance (default CloudTolerance)
			}
			Tolerance = (SetToleranceDeviation)s.ReadObject();
			MeshMaxEdgeLength = s.ReadDouble();
			MaxPointCount = s.ReadInt();
			MaxVectorCount = s.ReadInt();
			IgnoreEdgeProjections = s.ReadBool();
			RejectOutliers = s.ReadBool();
			OutlierRejectionTolerance = s.ReadDouble();
			UseX = s.ReadBool();
			UseY = s.ReadBool();
			UseZ = s.ReadBool();
			DesiredOutput = s.Read<OutputMode>();

			if (schema >= 2)
			{
				SurfaceOffset = s.ReadDouble();
			}

			if (schema >= 3)
			{
				ReverseErrors = s.ReadBool();
			}

			if (schema >= 4)
			{
				DesiredProjectionMode = s.Read<ProjectionMode>();
			}

			if (schema >= 5)
			{
				DesiredOutputSetByUser = s.ReadBool();
			}
			else
			{
				// Streams older than schema 5 don't record this flag, so they are treated as if
				// the user chose the output.
				DesiredOutputSetByUser = true;
			}
		}
		public ComparisonSettings()
		{
		}

		public ComparisonSettings(ComparisonSettings source)
		{
			Set(source);
		}

		public void Set(ComparisonSettings source)
		{
			// An existing tolerance is updated in place, so an ISetToleranceDeviation returned
			// earlier by GetTolerance keeps reflecting the copied values. A new copy is made only
			// when none exists yet.
			if (Tolerance == null)
			{
				Tolerance = source.Tolerance == null ? null : new SetToleranceDeviation(source.Tolerance);
			}
			else
			{
				Tolerance.Set(source.Tolerance);
			}

			DesiredOutput = source.DesiredOutput;

			MeshMaxEdgeLength = source.MeshMaxEdgeLength;
			MaxPointCount = source.MaxPointCount;
			MaxVectorCount = source.MaxVectorCount;
			IgnoreEdgeProjections = source.IgnoreEdgeProjections;
			RejectOutliers = source.RejectOutliers;
			OutlierRejectionTolerance = source.OutlierRejectionTolerance;
			UseX = source.UseX;
			UseY = source.UseY;
			UseZ = source.UseZ;
			ReverseErrors = source.ReverseErrors;
			DesiredProjectionMode = source.DesiredProjectionMode;
			DesiredOutputSetByUser = source.DesiredOutputSetByUser;
		}

		/// <summary>
		/// Only fills a missing tolerance, from the default feature-fit tolerance. A tolerance
		/// already set by Set or by deserialization is kept.
		/// </summary>
		public void SetupTolerances(IDefaultTolerances defaultTolerances)
		{
			if (Tolerance != null)
			{
				return;
			}

			Tolerance = new SetToleranceDeviation(defaultTolerances.FeatureFit);
		}

		public ISetToleranceDeviation GetTolerance()
		{
			return Tolerance;
		}

		/// <summary>
		/// Accepts the three output roles whatever DesiredOutput currently is.
		/// </summary>
		public bool CanMakeOutput(PrescribedChild role)
		{
			return role == PrescribedChild.Vectors ||
				role == PrescribedChild.Cloud ||
				role == PrescribedChild.Mesh;
		}

		/// <summary>
		/// True only for the role matching DesiredOutput. For example, Cloud gives true for
		/// PrescribedChild.Cloud and false for Vectors and Mesh, while OutputMode.None matches only
		/// PrescribedChild.None.
		/// </summary>
		public bool GetMakeOutput(PrescribedChild role)
		{
			PrescribedChild current = PrescribedChild.None;

			if (DesiredOutput == OutputMode.VectorGroup)
			{
				current = PrescribedChild.Vectors;
			}
			else if (DesiredOutput == OutputMode.Cloud)
			{
				current = PrescribedChild.Cloud;
			}
			else if (DesiredOutput == OutputMode.Mesh)
			{
				current = PrescribedChild.Mesh;
			}

			return current == role;
		}

		public void SetMakeOutput(bool value, PrescribedChild role)
		{
		}
	}
}
