/*
 * Keeps the set of optional outputs (prescribed children) a construction behavior is asked to
 * produce. An output counts only if CanMakeOutput allows it: the base allows PrimaryOutput and
 * PrimaryOutputAlt, and subclasses may widen this. The copy constructor and SetFromOther copy the
 * set into a new one, and schema 0 data, which held a single bool, maps true to PrimaryOutputAlt.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;

namespace GARSALIA.Data.Metrology;

[Blur("ConstructionBehaviorSettings", 1)]
public class ConstructionBehaviorSettings : IBlurSerializable, IOutputSettings
{
    public ConstructionBehaviorSettings()
    {
        _enabledOutputs = [];
    }

    public ConstructionBehaviorSettings(ConstructionBehaviorSettings source)
    {
        _enabledOutputs = [.. source._enabledOutputs];
    }

    #region Serialization

    /// <summary>
    /// Constructor for serialization
    /// </summary>
    protected ConstructionBehaviorSettings(BlurSerializer s)
    {
        var version = s.GetSavedSchema<ConstructionBehaviorSettings>(this);
        if (version < 1)
        {
            _enabledOutputs = [];

            // On old behavior, check if EstimateSCB was allowed or not
            if (s.ReadBool())
            {
                _enabledOutputs.Add(PrescribedChild.PrimaryOutputAlt);
            }
        }
        else
        {
            _enabledOutputs = s.ReadHashSet<PrescribedChild>();
        }
    }

    virtual public void Serialize(BlurSerializer s)
    {
        s.Write(_enabledOutputs);
    }

    virtual public void SetFromOther(ConstructionBehaviorSettings other)
    {
        _enabledOutputs = [.. other._enabledOutputs];
    }

    #endregion Serialization

    #region IOutputSettings

    private HashSet<PrescribedChild> _enabledOutputs;

    public virtual bool CanMakeOutput(PrescribedChild chk) =>
        chk is PrescribedChild.PrimaryOutput
        or PrescribedChild.PrimaryOutputAlt;

    /// <summary>
    /// A stored value that CanMakeOutput rejects still reads as false, e.g. a loaded set holding
    /// some other child.
    /// </summary>
    public bool GetMakeOutput(PrescribedChild chk) =>
        CanMakeOutput(chk)
        && _enabledOutputs.Contains(chk);

    public void SetMakeOutput(bool val, PrescribedChild chk)
    {
        // Requests for outputs that are not allowed are ignored, so the set never gains them here.
        if (!CanMakeOutput(chk)) return;

        if (val)
            _enabledOutputs.Add(chk);
        else
            _enabledOutputs.Remove(chk);
    }

    #endregion IOutputSettings
}
