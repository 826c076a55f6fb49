using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology;

[Blur("AlignmentQuickAlign", 1)]
public class AlignmentQuickAlign : AlignmentBehavior
{
    public override string DescriptiveName => Strings.Quick_Alignment;

    #region Serialization

    protected AlignmentQuickAlign(BlurSerializer s) : base(s)
    {
        // Files saved at schema 0 hold an extra bool that is read and dropped to keep the stream
        // aligned.
        if (s.GetSavedSchema(typeof(AlignmentQuickAlign)) < 1)
            _ = s.ReadBool();
    }

    #endregion

    public AlignmentQuickAlign()
    {
        Settings = new AlignmentQuickAlignSettings();
    }

    public AlignmentQuickAlignSettings TypedSettings => (AlignmentQuickAlignSettings)Settings;

    public override void OnVectorGroupOptionEnabled(Alignment align)
    {
        // A non-null but empty error vector set makes no vector group; a null set still lets one
        // be made.
        if (errorVectors != null && !errorVectors.Any())
            return;

        MakeVectorGroupIfNeeded(align);
    }
}

[Blur("AlignmentQuickAlignSettings", 0)]
public class AlignmentQuickAlignSettings : AlignmentSettingsBase
{
    public bool AllowPointNormalNominalsInsteadOfProjection;

    /// <summary>
    /// Write order must match the serializing constructor, after the base fields.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(AllowPointNormalNominalsInsteadOfProjection);
    }

    #region Serialization

    protected AlignmentQuickAlignSettings(BlurSerializer s) : base(s)
    {
        AllowPointNormalNominalsInsteadOfProjection = s.ReadBool();
    }

    #endregion

    public AlignmentQuickAlignSettings()
    {
    }

    public AlignmentQuickAlignSettings(AlignmentQuickAlignSettings source)
    {
        Set(source);
    }

    /// <summary>
    /// Only the base settings are copied; AllowPointNormalNominalsInsteadOfProjection keeps its
    /// default in the copy.
    /// </summary>
    private void Set(AlignmentQuickAlignSettings source)
    {
        base.Set(source);
    }
}
