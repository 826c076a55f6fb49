/*
 * Holds the tunable parameters of preview mesh generation as a settings profile that can be
 * compared, copied, applied and serialized. Three built-in profiles live in a static list, and the
 * parameterless constructor copies the first of them. IsProfileEqual lets code recognise when the
 * current values match a built-in profile. Every property setter ignores an unchanged value and
 * otherwise raises OnSettingsChanged, tagging stitching-overlap changes as Stitching and all
 * others as Meshing. Serialize and the BlurSerializer constructor must keep the same field order,
 * and the reader writes fields directly, so loading raises no events and applies no clamping.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;

namespace GARSALIA.Meshing.Reshaper;

/// <summary>
/// Settings for the preview mesh generation: stripe triangulation tolerances, grid sizes,
/// hole filling, and sampling density. Participating in the GARSALIA settings-profile system
/// so it can be persisted and selected across sessions.
/// </summary>
[Blur("PreviewMeshGeneratorSettings", 2)]
public class PreviewMeshGeneratorSettings : SettingsProfile<PreviewMeshGeneratorSettings>, IPreviewMeshGeneratorSettings
{
    // ??? Fields ???????????????????????????????????????????????????????????????

    private int _initialStitchingOverlap;
    private double _stripeMaxDeviation;
    private double _stripeMaxPointSpacing;
    private double _gridSize;
    private double _holeSize;
    private bool _samplingDensity;
    private double _samplingDensityValue;
    private double _gridMaxAngle;

    /// <summary>
    /// The built-in profiles. Index 0 (Aggressive) is what the parameterless constructor copies, so
    /// reordering this list changes the default. Each entry is built through the private
    /// constructor, so its values pass through the property setters, including the overlap clamp.
    /// </summary>
    private static readonly List<ISettingsProfile> _factoryDefaults =
    [
        new PreviewMeshGeneratorSettings(
            role: SettingsProfileRole.Aggressive,
            initialStitchOverlap: 6,
            iSMaxDev: 0.000984,
            iSMaxPSpace: 0.11811,
            iSampleDensity: true,
            iSamplingDensityVal: 0.00787,
            iGridSize: 0.00787,
            iHoleSize: 0.11811,
            iGridMaxAngle: 0.5,
            iMode: PreviewMeshFinalizeMode.NearestNeighbour),

        new PreviewMeshGeneratorSettings(
            role: SettingsProfileRole.High,
            initialStitchOverlap: 10,
            iSMaxDev: 0.000591,
            iSMaxPSpace: 0.059055,
            iSampleDensity: true,
            iSamplingDensityVal: 0.003937,
            iGridSize: 0.003937,
            iHoleSize: 0.059055,
            iGridMaxAngle: 0.5,
            iMode: PreviewMeshFinalizeMode.Volume),

        new PreviewMeshGeneratorSettings(
            role: SettingsProfileRole.Low,
            initialStitchOverlap: 2,
            iSMaxDev: 0.001969,
            iSMaxPSpace: 0.19685,
            iSampleDensity: true,
            iSamplingDensityVal: 0.019685,
            iGridSize: 0.019685,
            iHoleSize: 0.19685,
            iGridMaxAngle: 0.5,
            iMode: PreviewMeshFinalizeMode.EvenOddFill)
    ];

    /// <summary>Raised whenever one of the settings changes.</summary>
    public event EventHandler OnSettingsChanged;

    // ??? Properties ???????????????????????????????????????????????????????????

    /// <inheritdoc/>
    public int InitialStitchingOverlap
    {
        get => _initialStitchingOverlap;
        set
        {
            if (_initialStitchingOverlap == value) return;
            // The clamp into 1..10 runs after the equality check, so a request of 12 stores 10 and
            // a request of -3 stores 1. The check compares the unclamped request against the
            // stored value.
            _initialStitchingOverlap = Math.Min(10, Math.Max(1, value));
            // The Stitching influence, unlike the Meshing tag used by every other setter, lets
            // subscribers tell overlap changes apart from meshing changes.
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Stitching));
        }
    }

    /// <inheritdoc/>
    public bool SamplingDensity
    {
        get => _samplingDensity;
        set
        {
            // Booleans compare exactly, so only a real flip raises the event.
            if (_samplingDensity == value) return;
            _samplingDensity = value;
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Meshing));
        }
    }

    /// <inheritdoc/>
    public double SamplingDensityValue
    {
        get => _samplingDensityValue;
        set
        {
            // Values equal within the IsEqualWithinTolerance tolerance count as unchanged, so tiny
            // floating-point differences raise no event. The other double setters follow the same
            // pattern.
            if (_samplingDensityValue.IsEqualWithinTolerance(value)) return;
            _samplingDensityValue = value;
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Meshing));
        }
    }

    /// <inheritdoc/>
    public double StripeMaxDeviation
    {
        get => _stripeMaxDeviation;
        set
        {
            if (_stripeMaxDeviation.IsEqualWithinTolerance(value)) return;
            _stripeMaxDeviation = value;
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Meshing));
        }
    }

    /// <inheritdoc/>
    public double StripeMaxPointSpacing
    {
        get => _stripeMaxPointSpacing;
        set
        {
            if (_stripeMaxPointSpacing.IsEqualWithinTolerance(value)) return;
            _stripeMaxPointSpacing = value;
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Meshing));
        }
    }

    /// <inheritdoc/>
    public double GridSize
    {
        get => _gridSize;
        set
        {
            if (_gridSize.IsEqualWithinTolerance(value)) return;
            _gridSize = value;
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Meshing));
        }
    }

    /// <inheritdoc/>
    public double HoleSize
    {
        get => _holeSize;
        set
        {
            if (_holeSize.IsEqualWithinTolerance(value)) return;
            _holeSize = value;
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Meshing));
        }
    }

    /// <inheritdoc/>
    public double GridMaxAngle
    {
        get => _gridMaxAngle;
        set
        {
            if (_gridMaxAngle.IsEqualWithinTolerance(value)) return;
            _gridMaxAngle = value;
            OnSettingsChanged?.Invoke(this, new PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence.Meshing));
        }
    }

    // ??? Settings-profile members ?????????????????????????????????????????????

    /// <inheritdoc/>
    public override IReadOnlyList<ISettingsProfile> FactoryDefaults => _factoryDefaults;

    // ??? Constructors ?????????????????????????????????????????????????????????

    /// <summary>Initializes a new instance with factory-default values.</summary>
    public PreviewMeshGeneratorSettings() : base((PreviewMeshGeneratorSettings)_factoryDefaults[0]) { }

    /// <summary>
    /// Used only to build the factory defaults. It assigns through the setters rather than the
    /// fields, so each value is handled the same way as a later edit. No handler can be attached
    /// yet, so the raised events reach no one.
    /// </summary>
    private PreviewMeshGeneratorSettings(
        SettingsProfileRole role,
        int initialStitchOverlap,
        in double iSMaxDev, in double iSMaxPSpace, in bool iSampleDensity,
        in double iSamplingDensityVal, in double iGridSize, in double iHoleSize,
        in double iGridMaxAngle, PreviewMeshFinalizeMode iMode)
        : base(role)
    {
        StripeMaxDeviation = iSMaxDev;
        StripeMaxPointSpacing = iSMaxPSpace;
        SamplingDensity = iSampleDensity;
        SamplingDensityValue = iSamplingDensityVal;
        GridSize = iGridSize;
        HoleSize = iHoleSize;
        GridMaxAngle = iGridMaxAngle;
        // The overlap is set last, in the same order Apply uses.
        InitialStitchingOverlap = initialStitchOverlap;
    }

    /// <summary>Initializes a copy of <paramref name="other"/>.</summary>
    public PreviewMeshGeneratorSettings(PreviewMeshGeneratorSettings other) : base(other) { }

    // ??? Serialization ????????????????????????????????????????????????????????

    /// <summary>Reads settings previously written by <see cref="Serialize"/>.</summary>
    protected PreviewMeshGeneratorSettings(BlurSerializer s) : base(s)
    {
        // The schema version of the stored data, used below to skip a field and to recover the
        // role for the oldest format.
        int w = s.GetSavedSchema(typeof(PreviewMeshGeneratorSettings));

        // Reads straight into the fields in the order Serialize writes them, so no event fires and
        // the overlap is not clamped. Changing either sequence on its own misreads every later
        // value.
        _initialStitchingOverlap = s.ReadInt();
        _stripeMaxDeviation = s.ReadDouble();
        _stripeMaxPointSpacing = s.ReadDouble();
        _samplingDensity = s.ReadBool();
        _samplingDensityValue = s.ReadDouble();
        _gridSize = s.ReadDouble();
        _holeSize = s.ReadDouble();
        _gridMaxAngle = s.ReadDouble();

        // Data with a schema below 2 holds one more int after the grid angle. It is read and
        // discarded so the stream stays aligned for whatever follows.
        if (w < 2) _ = s.ReadInt();

        // Oldest schema: derive the profile role by matching the factory defaults.
        if (w < 1)
        {
            // The first built-in profile whose eight values match wins. For example, stored values
            // equal to the High entry give role High, and values matching no entry fall through to
            // Custom.
            foreach (var profile in FactoryDefaults)
            {
                if (IsProfileEqual(profile))
                {
                    ProfileRole = profile.ProfileRole;
                    return;
                }
            }
            ProfileRole = SettingsProfileRole.Custom;
        }
    }

    /// <inheritdoc/>
    public override void Serialize(BlurSerializer s)
    {
        // Base data goes first because the reading constructor calls base(s) before it reads these
        // fields.
        base.Serialize(s);
        // Written through the getters in the exact order the reading constructor expects. No
        // trailing int is written here.
        s.Write(InitialStitchingOverlap);
        s.Write(StripeMaxDeviation);
        s.Write(StripeMaxPointSpacing);
        s.Write(SamplingDensity);
        s.Write(SamplingDensityValue);
        s.Write(GridSize);
        s.Write(HoleSize);
        s.Write(GridMaxAngle);
    }

    // ??? SettingsProfile overrides ????????????????????????????????????????????

    /// <inheritdoc/>
    public override bool IsProfileEqual(ISettingsProfile value)
    {
        // Null and any other profile type are never equal, since the type pattern fails for both.
        if (value is not PreviewMeshGeneratorSettings settings) return false;

        // The role is not compared, only the eight values. Ints and bools must match exactly, and
        // doubles must match within tolerance.
        return settings.InitialStitchingOverlap == InitialStitchingOverlap
            && settings.StripeMaxDeviation.IsEqualWithinTolerance(StripeMaxDeviation)
            && settings.StripeMaxPointSpacing.IsEqualWithinTolerance(StripeMaxPointSpacing)
            && settings.SamplingDensity == SamplingDensity
            && settings.SamplingDensityValue.IsEqualWithinTolerance(SamplingDensityValue)
            && settings.GridSize.IsEqualWithinTolerance(GridSize)
            && settings.HoleSize.IsEqualWithinTolerance(HoleSize)
            && settings.GridMaxAngle.IsEqualWithinTolerance(GridMaxAngle);
    }

    /// <inheritdoc/>
    public override void Apply(ISettingsProfile settings)
    {
        // Base state is applied even when the argument is a different profile type, in which case
        // the values below stay as they were.
        base.Apply(settings);

        if (settings is not PreviewMeshGeneratorSettings previewMeshSettings) return;

        // Assigned through the setters, so each value that actually changes raises its own
        // OnSettingsChanged. A full apply can raise up to eight events, and the overlap is clamped
        // on the way in.
        StripeMaxDeviation = previewMeshSettings.StripeMaxDeviation;
        StripeMaxPointSpacing = previewMeshSettings.StripeMaxPointSpacing;
        SamplingDensity = previewMeshSettings.SamplingDensity;
        SamplingDensityValue = previewMeshSettings.SamplingDensityValue;
        GridSize = previewMeshSettings.GridSize;
        HoleSize = previewMeshSettings.HoleSize;
        GridMaxAngle = previewMeshSettings.GridMaxAngle;
        // Set last, so its Stitching event arrives after any Meshing events from the lines above.
        InitialStitchingOverlap = previewMeshSettings.InitialStitchingOverlap;
    }
}
