/*
 * Collects scan-line parameters and an optional accuracy choice into one serializable parameter
 * that also acts as a scan instruction set. Serialization writes the base state, then the line
 * list, then the accuracy. The reading constructor checks the saved schema version to decide
 * whether accuracy was stored, and data saved before version 1 defaults to "Fast". Entries can be
 * added as a copy (AddPolyLines), built from raw point sets (AddThingToScan), or stored as the
 * given object (AddScanInstruction). ConvertToNewType swaps legacy entries in place and returns
 * the same instance.
 */
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

[DebuggerDisplay($"polyLinesCount: {{{nameof(_polyLinesCol)}.Count}}")]
[Blur("ActionParamPolyLinesCollection", 1)]
public class ActionParamPolyLinesCollection
    : InstrumentActionParameter, IPolyLinesCollectionParameter, IScanInstructionSet, ISupportLegacyActionParam
{
    /// <summary>
    /// List order is significant for both Equals and serialization.
    /// </summary>
    private List<IScanLinesParameter> _polyLinesCol = new List<IScanLinesParameter>();
    /// <summary>
    /// This may be null. Equals and SetEqualTo both handle a null value.
    /// </summary>
    private IActionParamStringList? _accuracy;

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteObjects(_polyLinesCol);
        s.Write(_accuracy);
    }

    protected ActionParamPolyLinesCollection(BlurSerializer s) : base(s)
    {
        _polyLinesCol = s.ReadObjectList<IScanLinesParameter>();
        // A saved schema below 1 means the accuracy was never written, so nothing is read for it
        // and "Fast" is used instead.
        if (s.GetSavedSchema<ActionParamPolyLinesCollection>(this) < 1)
            _accuracy = ScanningParameters.CreateAccuracyOrSpeed("Fast");
        else
            _accuracy = (IActionParamStringList)s.ReadObject();
    }

    public ActionParamPolyLinesCollection(string _name) : base(_name)
    {
    }

    public ActionParamPolyLinesCollection(ActionParamPolyLinesCollection source) : base(source)
    {
        SetEqualTo(source);
    }

    public void AddPolyLines(IScanLinesParameter pLinesIn)
    {
        // A new PolyLinesActionParam takes the input's name and copies its contents, so the list
        // holds a separate object rather than pLinesIn itself.
        var polyLine = new PolyLinesActionParam(pLinesIn.name);
        polyLine.SetEqualTo(pLinesIn);
        _polyLinesCol.Add(polyLine);
    }

    /// <summary>
    /// This returns true when at least one entry has points to scan. It returns false for an empty
    /// collection.
    /// </summary>
    public bool HasPLinePts() => _polyLinesCol.Any(pl => pl.hasPtsToScan);

    public override bool Equals(object? obj)
    {
        if (!base.Equals(obj))
            return false;
        var other = obj as ActionParamPolyLinesCollection;
        if (other == null)
            return false;

        // The static object.Equals treats two null accuracies as equal and one null accuracy as
        // unequal.
        if (!Equals(_accuracy, other._accuracy))
            return false;

        return ArePolyLinesEqual(other);
    }

    private bool ArePolyLinesEqual(ActionParamPolyLinesCollection o)
    {
        List<IScanLinesParameter> thisPts = _polyLinesCol;
        List<IScanLinesParameter> otherPts = o._polyLinesCol;
        if (thisPts.Count != otherPts.Count)
            return false;

        for (var i = 0; i < thisPts.Count; i++)
        {
            IScanLinesParameter thisPt = thisPts[i];
            IScanLinesParameter otherPt = otherPts[i];
            if (!thisPt.Equals(otherPt))
                return false;
        }

        return true;
    }

    public override int GetHashCode()
    {
        // Neither the lines nor the accuracy are hashed, so instances that differ only in these
        // get the same hash.
        return base.GetHashCode();
    }

    public void Scale(UnitsProfile toUnits)
    {
        foreach (IScanLinesParameter p in polyLinesCol) p.Scale(toUnits);
    }

    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        foreach (IScanLinesParameter p in polyLinesCol) p.TransformAndScale(transformAndScale);
    }

    public override void SetEqualTo(IActionParameter? input)
    {
        // Without this guard, self-assignment would hit Clear below on the very list it then
        // iterates, and every line would be lost.
        if (this == input)
            return;
        ActionParamPolyLinesCollection? polyLinesCollection = input as ActionParamPolyLinesCollection;
        if (polyLinesCollection == null)
            return;

        base.SetEqualTo(polyLinesCollection);

        // The null-conditional call keeps a null accuracy null instead of throwing.
        _accuracy = polyLinesCollection._accuracy?.MakeCopy();

        _polyLinesCol.Clear();
        foreach (IScanLinesParameter item in polyLinesCollection._polyLinesCol)
            _polyLinesCol.Add(item.MakeCopy());
    }

    public override void TraceOut()
    {
        base.TraceOut();
        // Each entry must be a PolyLinesActionParam for this cast to succeed.
        foreach (IScanLinesParameter p in _polyLinesCol) ((PolyLinesActionParam)p).TraceOut();
    }

    public List<IScanLinesParameter> polyLinesCol
    {
        get => _polyLinesCol;
        // The setter adopts the caller's list reference without copying it.
        set => _polyLinesCol = value;
    }

    public IActionParamStringList? accuracy
    {
        get => _accuracy;
        set => _accuracy = value;
    }

    public bool HasThingsToScan => HasPLinePts();
    public void AddScanInstruction(IScanInstruction thingToScan)
    {
        // The instruction is stored as given, without a copy. It must implement
        // IScanLinesParameter or the cast throws InvalidCastException.
        polyLinesCol.Add((IScanLinesParameter)thingToScan);
    }

    public void ClearThingsToScan()
    {
        polyLinesCol.Clear();
    }
    /// <summary>
    /// This is a new list, so adding to it does not change the collection. The entries themselves
    /// are shared.
    /// </summary>
    public List<IScanInstruction> ThingsToScan => new List<IScanInstruction>(polyLinesCol);
    public void AddThingToScan(List<List<NVector3>> pointSets)
    {
        var polyLine = CreateNewPolyLines(pointSets);
        polyLinesCol.Add(polyLine);
    }

    /// <summary>
    /// Example: the point sets [[a, b], [c]] produce one PolyLinesActionParam holding two lines,
    /// the first with points a and b and the second with point c. An empty inner set still adds a
    /// line with no points.
    /// </summary>
    public static PolyLinesActionParam CreateNewPolyLines(List<List<NVector3>> pointSets)
    {
        var polyLine = new PolyLinesActionParam("");
        foreach (var pointSet in pointSets)
        {
            var line = new ActionParamPolyLine("");
            foreach (var point in pointSet)
            {
                line.AddPt(point);
            }
            polyLine.AddPolyLine(line);
        }

        return polyLine;
    }

    public IActionParameter ConvertToNewType(UnitsProfile instrumentUnits)
    {
        // An index loop is used so that each legacy entry can be replaced at its own position.
        for(var i = 0; i < _polyLinesCol.Count; i++)
        
        {
            if (_polyLinesCol[i] is ISupportLegacyActionParam convertableActionParam)
            {

                // The converted result is cast back to IScanLinesParameter and overwrites the old
                // entry.
                _polyLinesCol[i] = (IScanLinesParameter)convertableActionParam.ConvertToNewType(instrumentUnits);
            }
        }
        
        // The same instance is returned after it has been changed in place.
        return this;
    }
}
