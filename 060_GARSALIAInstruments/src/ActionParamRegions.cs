/*
 * Holds an ordered list of scan areas and an accuracy choice for a scan action. The list is filled
 * by AddRegion (which stores a copy), by AddScanInstruction, by SetEqualTo or by deserialization.
 * Scale and TransformAndScale pass straight through to each region. ConvertToNewType swaps any
 * legacy region in the list for its converted form and returns the same instance. Schema version 1
 * added the accuracy field, and the deserializing constructor supplies a default when reading
 * older data.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

[BlurAttribute("ActionParamRegions", 1)]
[DebuggerDisplay("regionsCount: {_regions.Count}")]
public class ActionParamRegions : InstrumentActionParameter, IScanRegionsParameter, ISupportLegacyActionParam
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");
    private List<IScanAreaParameter> _regions = new List<IScanAreaParameter>();
    private IActionParamStringList? _accuracy;

    public override void Serialize(BlurSerializer s)
    {
        // Order must match the deserializing constructor: base data, then regions, then accuracy.
        base.Serialize(s);
        s.WriteObjects(_regions);
        s.Write(_accuracy);
    }

    protected ActionParamRegions(BlurSerializer s) : base(s)
    {
        _regions = s.ReadObjectList<IScanAreaParameter>();
        // Data saved under schema 0 has no accuracy entry, so nothing more is read and the
        // accuracy is set to a "Fast" list instead.
        if (s.GetSavedSchema<ActionParamRegions>(this) < 1)
        {
            _accuracy = ScanningParameters.CreateAccuracyOrSpeed("Fast");
            return;
        }
        _accuracy = (IActionParamStringList)s.ReadObject();
    }

    public ActionParamRegions(string _name) : base(_name)
    {
    }

    public ActionParamRegions(ActionParamRegions source) : base(source)
    {
        SetEqualTo(source);
    }
    
    public void AddRegion(IScanAreaParameter reg)
    {
        // The caller's region is not stored; a new RegionActionParam with the same name takes a
        // copy of its values.
        RegionActionParam newAp = new RegionActionParam(reg.name);
        newAp.SetEqualTo(reg);
        _regions.Add(newAp);
    }

    public bool HasPerimPts()
    {
        // Returns false for an empty list and true as soon as one region reports points to scan.
        return _regions.Any(region => region.hasPtsToScan);
    }
    
    public override bool Equals(object? obj)
    {
        if(base.Equals(obj) == false) { return false; }
        if (obj is not ActionParamRegions o) { return false; }
        // object.Equals lets two null accuracies count as equal without a null dereference.
        if (object.Equals(_accuracy, o._accuracy) == false) { return false; }
        // Regions are compared pairwise in order, so a reordered list is unequal.
        return AreRegionsEqual(o);
    }

    private bool AreRegionsEqual(ActionParamRegions o)
    {
        List<IScanAreaParameter> reg = _regions;
        List<IScanAreaParameter> oreg = o._regions;
        if (reg.Count != oreg.Count) { return false; }
        for(int i = 0; i < reg.Count; i++) 
        {
            IScanAreaParameter r = reg[i];
            IScanAreaParameter o2 = oreg[i];
            if (r.Equals(o2) == false) { return false; }
        }
        return true;
    }

    public override int GetHashCode()
    {
        // Only the base hash is used, so regions and accuracy do not affect it.
        return base.GetHashCode();
    }
    
    public void Scale(UnitsProfile toUnits)
    {
        foreach (IScanAreaParameter s in _regions)
        {
            s.Scale(toUnits);
        }
    }
    
    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        foreach (IScanAreaParameter region in _regions)
        {
            region.TransformAndScale(transformAndScale);
        }
    }
    
    public override void SetEqualTo(IActionParameter input)
    {
        // Without this check, copying onto itself would clear _regions and then loop over the
        // now-empty list, losing every region.
        if(this == input) { return; }
        // Null or another type leaves this object unchanged.
        if(input as ActionParamRegions is not ActionParamRegions regions) { return; }
        base.SetEqualTo(regions);
        // The accuracy is copied, or set to null when the source has none.
        accuracy = regions._accuracy?.MakeCopy();
        _regions.Clear();
        foreach(IScanAreaParameter r in regions._regions)
        {
            _regions.Add(r.MakeCopy());
        }
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("region " + name);
        logger.Debug("has " + _regions.Count.ToString() + " regions");
        // Each region is cast to RegionActionParam, so any other IScanAreaParameter implementation
        // throws InvalidCastException here.
        foreach(RegionActionParam r in _regions)
        {
            r.TraceOut();
        }
    }
    
    public List<IScanAreaParameter> regions
    {
        get => _regions;
        // The setter swaps in the caller's list itself; it does not copy it.
        set => _regions = value;
    }
    
    public IActionParamStringList? accuracy
    {
        get => _accuracy;
        set => _accuracy = value;
    }

    public bool HasThingsToScan => HasPerimPts();
    
    public void AddScanInstruction(IScanInstruction thingToScan)
    {
        // The instruction is cast, so anything that is not an IScanAreaParameter throws
        // InvalidCastException.
        _regions.Add((IScanAreaParameter)thingToScan);
    }

    public void ClearThingsToScan()
    {
        _regions.Clear();
    }

    /// <summary>
    /// Returns a new list each time, so adding to it or removing from it does not change the
    /// regions.
    /// </summary>
    public List<IScanInstruction> ThingsToScan => new List<IScanInstruction>(_regions);
    public IActionParameter ConvertToNewType(UnitsProfile instrumentUnits)
    {
        for (int i = 0; i < _regions.Count; i++)
        {
            // Regions that are not legacy types are left as they are.
            if (_regions[i] is not ISupportLegacyActionParam supportsLegacyActionParam) { continue; }
            _regions[i] = (IScanAreaParameter)supportsLegacyActionParam.ConvertToNewType(instrumentUnits);
        }
        
        // The conversion changes this instance in place, and that same instance is returned.
        return this;
    }
}
