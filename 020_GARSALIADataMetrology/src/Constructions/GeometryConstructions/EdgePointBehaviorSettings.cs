/*
 * Holds the point spacings, slice thickness, noise-filter flag and CAD face path for edge point
 * constructions, and serves as a settings profile with a role and an Id. Setting ProfileRole also
 * reassigns the Id, while Set and the version 4 reader copy or read the Id directly. Serialize and
 * the protected reader walk the fields in one order. When loading older saves, fields they lack
 * are filled from defaults or from a derived role.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Constructions.GeometryConstructions;

[Blur("EdgePointBehaviorSettings", schemaVersion: 4)]
public class EdgePointBehaviorSettings : GeometryConstructionBehaviorSettings, ISettingsProfile
{
    public EdgePointBehaviorSettings()
    {
        PointSpacingD1 = 0.0787402;
        PointSpacingD2 = 0.0393701;
        PointSpacingD3 = 0.011811;
        CloudSliceThickness = 0.2;
        NoiseFilter = false;

        ProfileRole = SettingsProfileRole.AutoIhp;
        RejectOutliers = RejectOutlierSetting.Auto;
    }

    public EdgePointBehaviorSettings(EdgePointBehaviorSettings other)
        : base(other) => Set(other);

    #region Blur

    protected EdgePointBehaviorSettings(BlurSerializer s)
        : base(s)
    {
        // Each later field is read only if the saved version includes it; otherwise it keeps its
        // default, so NoiseFilter stays false and CadPrimaryFaceEntityPath stays null.
        int ver = s.GetSavedSchema<EdgePointBehaviorSettings>(this);

        PointSpacingD1 = s.ReadDouble();
        PointSpacingD2 = s.ReadDouble();
        PointSpacingD3 = s.ReadDouble();

        if (ver >= 1)
        {
            CloudSliceThickness = s.ReadDouble();
        }
        else
        {
            // Saves older than version 1 take the slice thickness of the factory default instance.
            CloudSliceThickness = ((EdgePointBehaviorSettings)_factoryDefaults[0]).CloudSliceThickness;
        }

        if (ver >= 2)
        {
            CadPrimaryFaceEntityPath = s.ReadString();
        }

        if (ver >= 3)
        {
            NoiseFilter = s.ReadBool();
        }

        if (ver >= 4)
        {
            _id = new Guid(s.ReadArray<byte>());
            _profileRole = (SettingsProfileRole)s.ReadInt();
            // Version 4 saves hold both role and Id, so the derivation below is skipped and the
            // saved Id is kept rather than recomputed from the role.
            return;
        }

        // A profile matching the factory defaults within tolerance becomes AutoIhp, anything else
        // CustomNonIhp, and the setter assigns that role's Id.
        ProfileRole = IsProfileEqual(FactoryDefaults[0])
            ? SettingsProfileRole.AutoIhp
            : SettingsProfileRole.CustomNonIhp;
    }

    /// <summary>
    /// The write order must match the version 4 read order in the protected constructor.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(PointSpacingD1);
        s.Write(PointSpacingD2);
        s.Write(PointSpacingD3);
        s.Write(CloudSliceThickness);
        s.Write(CadPrimaryFaceEntityPath);
        s.Write(NoiseFilter);
        s.Write(_id.ToByteArray());
        s.Write(_profileRole);
    }
    #endregion

    public override bool CanMakeOutput(PrescribedChild chk) => false;

    public double PointSpacingD1 { get; set; }

    public double PointSpacingD2 { get; set; }

    public double PointSpacingD3 { get; set; }

    public double CloudSliceThickness { get; set; }

    public string CadPrimaryFaceEntityPath { get; set; }

    public bool NoiseFilter { get; set; }

    #region ISettingsProfile

    private Guid _id;
    public Guid Id => _id;

    private SettingsProfileRole _profileRole;
    public SettingsProfileRole ProfileRole
    {
        get => _profileRole;
        private set
        {
            _profileRole = value;
            _id = SettingsProfiles.RoleId(value);
        }
    }


    private static readonly List<ISettingsProfile> _factoryDefaults = [new EdgePointBehaviorSettings()];
    public IReadOnlyList<ISettingsProfile> FactoryDefaults => _factoryDefaults;

    /// <summary>
    /// The initializer runs after the copy constructor, so the copied role and Id are replaced by
    /// CustomNonIhp and its Id.
    /// </summary>
    public ISettingsProfile CreateCopyForEdit() =>
        new EdgePointBehaviorSettings(this)
        {
            ProfileRole = SettingsProfileRole.CustomNonIhp,
        };

    public void Apply(ISettingsProfile settings)
    {
        if (settings is EdgePointBehaviorSettings other)
        {
            Set(other);
        }
    }

    public override void SetFromOther(ConstructionBehaviorSettings other)
    {
        base.SetFromOther(other);

        if (other is not EdgePointBehaviorSettings source)
        {
            return;
        }

        Set(source);
    }

    /// <summary>
    /// Role and Id go straight into the fields, bypassing the setter, so the Id is taken as is
    /// rather than recomputed from the role.
    /// </summary>
    private void Set(EdgePointBehaviorSettings other)
    {
        _profileRole = other.ProfileRole;
        _id = other._id;

        PointSpacingD1 = other.PointSpacingD1;
        PointSpacingD2 = other.PointSpacingD2;
        PointSpacingD3 = other.PointSpacingD3;
        CloudSliceThickness = other.CloudSliceThickness;
        NoiseFilter = other.NoiseFilter;
    }

    /// <summary>
    /// Role, Id and CadPrimaryFaceEntityPath are not compared; the doubles use a tolerance check
    /// and NoiseFilter must match exactly.
    /// </summary>
    public bool IsProfileEqual(ISettingsProfile value)
    {
        if (value is not EdgePointBehaviorSettings other)
        {
            return false;
        }

        return
            other.PointSpacingD1.IsEqualWithinTolerance(PointSpacingD1) &&
            other.PointSpacingD2.IsEqualWithinTolerance(PointSpacingD2) &&
            other.PointSpacingD3.IsEqualWithinTolerance(PointSpacingD3) &&
            other.CloudSliceThickness.IsEqualWithinTolerance(CloudSliceThickness) &&
            other.NoiseFilter == NoiseFilter;
    }

    public void ApplyActiveProfileFromRepository(ISettingsRepository repository)
    {
        // If the repository returns no profile of this type, Apply leaves every value as it was.
        Apply(repository!.GetActiveProfile<EdgePointBehaviorSettings>());
    }

    #endregion
}
