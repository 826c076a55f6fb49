using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Behavioral settings for <see cref="FrameWizardBehavior"/>
/// </summary>
[Blur("FrameWizardBehaviorSettings", 1)]
public class FrameWizardBehaviorSettings : ConstructionBehaviorSettings
{
    /// <summary>
    /// The X, Y, and Z coordinates where the origin of the frame will be set. Overrides individual component values.
    /// </summary>
    public NVector3 DesiredOriginValues;

    /// <summary>
    /// Projects a point (a datum point or point between other axes intersecting) to the X axis provided. Uses OriginPrimaryComponent setting
    /// </summary>
    public bool ProjectOriginToPrimaryPlane = false;

    /// <summary>
    /// Necessary to be true to project to nonsensical X planes
    /// </summary>
    public bool OffsetOriginInSecondaryAndTertiaryDirectionForPlaneLinePoint = false;

    /// <summary>
    /// Primary axis maps to Z and secondary to X by default; the constructor sets the same values
    /// again.
    /// </summary>
    public NVector3.Component PrimaryAxisComponent = NVector3.Component.Z;
    public bool PrimaryAxisReversed = false;
    public NVector3.Component SecondaryAxisComponent = NVector3.Component.X;
    public bool SecondaryAxisReversed = false;

    public NAngleVector FrameRotationAngles = new NAngleVector();

    public bool TranslateBeforeRotating = true;

    /// <summary>
    /// How to make the frame
    /// </summary>
    public FrameWizardMethod DesiredMethod;

    /// <summary>
    /// Ctor. Called to create the settings the first time.
    /// </summary>
    public FrameWizardBehaviorSettings()
    {
        // Origin values default to a new vector and the method defaults to FromAxes.
        DesiredOriginValues = new NVector3();

        PrimaryAxisComponent = NVector3.Component.Z;
        SecondaryAxisComponent = NVector3.Component.X;
        DesiredMethod = FrameWizardMethod.FromAxes;
        TranslateBeforeRotating = true;
    }

    /// <summary>
    /// Copy constructor for cloning a settings object. 
    /// Uses Set(FrameWizardBehaviorSettings)
    /// </summary>
    /// <param name="other">Settings to be cloned.</param>
    public FrameWizardBehaviorSettings(FrameWizardBehaviorSettings other) : base(other)
    {
        // Copies every field through one method so cloning and SetFromOther stay in step.
        Set(other);
    }

    /// <summary>
    /// Special deserialization constructor
    /// </summary>
    /// <param name="s">Deserializer object</param>
    /// <seealso cref="Blur"/>
    protected FrameWizardBehaviorSettings(BlurSerializer s) : base(s)
    {
        // Check for updates
        var schema = s.GetSavedSchema<FrameWizardBehaviorSettings>(this);

        // Update
        DesiredOriginValues = schema < 1 ? NVector3.ReadLegacyVector(s) : s.Read<NVector3>();

        // v0 continued
        ProjectOriginToPrimaryPlane = s.ReadBool();
        OffsetOriginInSecondaryAndTertiaryDirectionForPlaneLinePoint = s.ReadBool();

        PrimaryAxisComponent = s.Read<NVector3.Component>();
        PrimaryAxisReversed = s.ReadBool();

        SecondaryAxisComponent = s.Read<NVector3.Component>();
        SecondaryAxisReversed = s.ReadBool();

        // Read back as an object to match the boxed write in Serialize.
        FrameRotationAngles = (NAngleVector)s.ReadObject();

        TranslateBeforeRotating = s.ReadBool();

        DesiredMethod = s.Read<FrameWizardMethod>();
    }

    /// <summary>
    /// Writes the settings to the serializer.
    /// </summary>
    /// <param name="s">Serializer object</param>
    public override void Serialize(BlurSerializer s)
    {
        // The write order must match the read order in the deserialization constructor field for
        // field; adding a field needs a new schema number.
        base.Serialize(s);
        s.Write<NVector3>(DesiredOriginValues);
        s.Write(ProjectOriginToPrimaryPlane);
        s.Write(OffsetOriginInSecondaryAndTertiaryDirectionForPlaneLinePoint);
        s.Write<NVector3.Component>(PrimaryAxisComponent);
        s.Write(PrimaryAxisReversed);
        s.Write<NVector3.Component>(SecondaryAxisComponent);
        s.Write(SecondaryAxisReversed);
        s.Write((object)FrameRotationAngles);
        s.Write(TranslateBeforeRotating);
        s.Write<FrameWizardMethod>(DesiredMethod);
    }

    /// <summary>
    /// Copies the settings from another settings object of the same type.
    /// </summary>
    /// <param name="other">Settings to copy from.</param>
    public override void SetFromOther(ConstructionBehaviorSettings other)
    {
        base.SetFromOther(other);
        // Settings of another type leave the fields of this class unchanged; only the base part is
        // copied.
        if (other is FrameWizardBehaviorSettings typedOther)
        {
            Set(typedOther);
        }
    }

    private void Set(FrameWizardBehaviorSettings other)
    {
        DesiredOriginValues = other.DesiredOriginValues;
        ProjectOriginToPrimaryPlane = other.ProjectOriginToPrimaryPlane;
        OffsetOriginInSecondaryAndTertiaryDirectionForPlaneLinePoint = other.OffsetOriginInSecondaryAndTertiaryDirectionForPlaneLinePoint;
        PrimaryAxisComponent = other.PrimaryAxisComponent;
        PrimaryAxisReversed = other.PrimaryAxisReversed;
        SecondaryAxisComponent = other.SecondaryAxisComponent;
        SecondaryAxisReversed = other.SecondaryAxisReversed;
        // The rotation angles are copied so two settings objects never share one angle vector.
        FrameRotationAngles = other.FrameRotationAngles.MakeCopy();
        TranslateBeforeRotating = other.TranslateBeforeRotating;
        DesiredMethod = other.DesiredMethod;
    }

    /// <summary>
    /// Convenience method for labeling different methods for extracting a datum from inputs
    /// </summary>
    public enum FrameWizardMethod
    {
        /// <summary>
        /// Use Primary and Secondary Axes and Origin to get an average frame
        /// </summary>
        FromAxes = 0,

        /// <summary>
        /// Use a frame directly from a frame construction
        /// </summary>
        FromObject = 1,
        /// <summary>
        /// Use the average frame from one or more frame constructions
        /// </summary>
        AverageFrames = 2,
        LowNumberExtremes = 8,
        RoughFrame = 10
    }
}
