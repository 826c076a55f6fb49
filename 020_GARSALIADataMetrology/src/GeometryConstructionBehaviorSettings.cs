/*
 * Holds the fitting and extraction settings of a geometry construction: automatic nominal
 * extraction, point limit, outlier rejection, surface filtering and mesh and cloud extraction
 * settings. The copy constructor copies the nested cloud and mesh settings through MakeCopy.
 * Serialization always writes the newest layout, while reading follows the saved schema and fills
 * defaults for fields older files lack.
 */
namespace GARSALIA.Data.Metrology;

using Core;
using GDT;
using Geometry;

[Blur("GeometryConstructionBehaviorSettings", 4)]
public class GeometryConstructionBehaviorSettings : ConstructionBehaviorSettings
{
	public const double DefaultCriticalWavelength = 0.02; //CNC machined surface
	public GeometryConstructionBehaviorSettings()
	{
		AttemptAutoNominalExtract = true;
		MaxPointsToUse = 800;
		RejectOutliers = RejectOutlierSetting.Auto;
		SurfaceFiltering = SurfaceFilterSetting.Off;
		OutlierSigma = 3;
		CriticalWavelength = DefaultCriticalWavelength;
		MeshExtractionSettings = new();
	}

	public GeometryConstructionBehaviorSettings(GeometryConstructionBehaviorSettings other)
		: base(other)
	{
		AttemptAutoNominalExtract = other.AttemptAutoNominalExtract;
		CloudExtractionSettings = other.CloudExtractionSettings?.MakeCopy();
		MaxPointsToUse = other.MaxPointsToUse;
		RejectOutliers = other.RejectOutliers;
		SurfaceFiltering = other.SurfaceFiltering;
		OutlierSigma = other.OutlierSigma;
		CriticalWavelength = other.CriticalWavelength;
		MeshExtractionSettings = other.MeshExtractionSettings.MakeCopy();
	}

	protected GeometryConstructionBehaviorSettings(BlurSerializer s)
		: base(s)
	{
		// Schema 0 kept the point limit and sigma inside a nested fitting settings object. Schema
		// 1 stored a boolean for outlier rejection, which is now skipped, so RejectOutliers stays
		// Auto for both. If that nested object is null, MaxPointsToUse and OutlierSigma stay 0
		// because this constructor does not run the parameterless defaults.
		var schem = s.GetSavedSchema(typeof(GeometryConstructionBehaviorSettings));
		AttemptAutoNominalExtract = s.ReadBool();
		CloudExtractionSettings = (IBaseGeometryConstructionCloudExtractionSettings)s.ReadObject();
		RejectOutliers = RejectOutlierSetting.Auto;
		if (schem == 0)
		{
			var fittingSettings = (GeometryConstructionFitToCloudSettings?)s.ReadObject();
			if (fittingSettings is not null)
			{
				MaxPointsToUse = fittingSettings.MaxPointsToFit;
				OutlierSigma = fittingSettings.OutlierSigmaTolerance;
			}
		}
		else if (schem < 2)
		{
			MaxPointsToUse = s.ReadInt();
			s.ReadBool(); //deprecated member RejectOutliers
			OutlierSigma = s.ReadDouble();
		}
		else
		{
			MaxPointsToUse = s.ReadInt();
			RejectOutliers = s.Read<RejectOutlierSetting>();
			OutlierSigma = s.ReadDouble();
		}

		// Files before schema 3 get default mesh extraction settings. Files before schema 4 get
		// filtering off and the default critical wavelength.
		if (schem < 3)
		{
			MeshExtractionSettings = new GeometryConstructionMeshExtractionSettings();
		}
		else
		{
			MeshExtractionSettings = (GeometryConstructionMeshExtractionSettings)s.ReadObject();
		}

		if (schem >= 4)
		{
			CriticalWavelength = s.ReadDouble();
			SurfaceFiltering = s.Read<SurfaceFilterSetting>();
		}
		else
		{
			SurfaceFiltering = SurfaceFilterSetting.Off;
			CriticalWavelength = DefaultCriticalWavelength;
		}
	}

	/// <summary>
	/// The write order matches the schema 4 branch of the serializer constructor.
	/// </summary>
	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		s.Write(AttemptAutoNominalExtract);
		s.Write(CloudExtractionSettings as object);
		s.Write(MaxPointsToUse);
		s.Write(RejectOutliers);
		s.Write(OutlierSigma);
		s.Write(MeshExtractionSettings as object);
		s.Write(CriticalWavelength);
		s.Write(SurfaceFiltering);
	}

	public bool AttemptAutoNominalExtract { get; set; }
	/// <summary>
	/// CloudExtractionSettings is never set by the parameterless constructor. The copy constructor
	/// leaves it null in the copy if it is null.
	/// </summary>
	public IBaseGeometryConstructionCloudExtractionSettings CloudExtractionSettings { get; init; }
	public int MaxPointsToUse { get; init; }
	public RejectOutlierSetting RejectOutliers { get; set; }
	public SurfaceFilterSetting SurfaceFiltering { get; set; }
	public double OutlierSigma { get; set; }
	public double CriticalWavelength { get; set; }
	public GeometryConstructionMeshExtractionSettings MeshExtractionSettings { get; }
	public enum RejectOutlierSetting
	{
		Auto,
		On,
		Off,
	}

	public enum SurfaceFilterSetting
	{
		/// <summary>
		/// Let the implementation choose an appropriate default. <see cref="DefaultCriticalWavelength"/> for most
		/// </summary>
		Auto,

		Custom,
		Off,
	}
}
