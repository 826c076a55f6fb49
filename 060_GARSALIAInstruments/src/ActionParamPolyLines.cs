/*
 * Reads a legacy poly-line scan setting from stored data so it can be turned into a
 * PolyLinesActionParam. The only working path is the deserializing constructor, which fills the
 * private fields, followed by ConvertToNewType. Serialize and SetEqualTo log an error and throw
 * InvalidOperationException, so this type cannot be written back or overwritten. The public
 * interface properties are auto-properties that are not linked to the private fields.
 */
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

[Obsolete]
[BlurAttribute("ActionParamPolyLines")]
public class ActionParamPolyLines : InstrumentActionParameter, ISupportLegacyActionParam, IScanLinesParameter
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ActionParamPolyLines");
    
    private List<ActionParamPolyLine> _lines = new List<ActionParamPolyLine>();
    private ActionParamDoubleWithRange? _lineWidth;
    private ActionParamDoubleWithRange? _ptToPt;
    private eLineScanMode _lineScanMode;
    private ActionParamDoubleWithRange? _lineToLine;
    private ActionParamBool? _getsScanned;
    
    /// <summary>
    /// This method is used to convert the param to the new type. IE deserialize -- replace with new type -- send data into the new type.
    /// </summary>
    public IActionParameter ConvertToNewType(UnitsProfile instrumentUnits)
    {
        // Each ranged value is converted with its own stored units profile, not with the
        // instrumentUnits argument.
        IActionParameter lineWidth = _lineWidth.ConvertToNewType(_lineWidth.GetUnitsProfile());
        IActionParameter ptToPt = _ptToPt.ConvertToNewType(_ptToPt.GetUnitsProfile());
        IActionParameter lineToLine = _lineToLine.ConvertToNewType(_lineToLine.GetUnitsProfile());
        var t =  new PolyLinesActionParam(name)
        {
            lines = new List<IPolyLineParameter>(_lines),
            lineWidth = (IRangedDoubleWithUnits)lineWidth,
            ptToPt = (IRangedDoubleWithUnits)ptToPt,
            lineToLine = (IRangedDoubleWithUnits)lineToLine,
            getsScanned = _getsScanned
        };
        // After the initializer has set the listed members, the new object takes the remaining
        // state from this legacy one.
        t.SetFromLegacy(this);
        return t;
    }


    protected ActionParamPolyLines(BlurSerializer s) : base(s)
    {
        // The read order is fixed by the stored data: ptToPt, lineToLine, scan mode enum,
        // lineWidth, lines, getsScanned.
        _ptToPt = (ActionParamDoubleWithRange)s.ReadObject();
        _lineToLine = (ActionParamDoubleWithRange)s.ReadObject();
        _lineScanMode = s.Read<eLineScanMode>();
        _lineWidth = (ActionParamDoubleWithRange)s.ReadObject();
        _lines = s.ReadObjectList<ActionParamPolyLine>();
        _getsScanned = (ActionParamBool)s.ReadObject();
    }

    /// <summary>
    /// These members satisfy the interfaces only; they are separate from the private fields read
    /// above, and ConvertToNewType uses only those fields.
    /// </summary>
    public IRangedDoubleWithUnits ptToPt { get; set; }
    public IRangedDoubleWithUnits lineToLine { get; set; }
    public IActionParamBool getsScanned { get; set; }
    public bool hasPtsToScan { get; }
    public ScanType scanType { get; }
    public IHavePtsParameter AddPerimeterToScan(Perimeter perim)
    {
        throw new NotImplementedException();
    }

    public IHavePtsParameter AddPointsToScan(List<NVector3> pts)
    {
        throw new NotImplementedException();
    }

    public List<IPolyLineParameter> lines { get; set; }
    public IRangedDoubleWithUnits lineWidth { get; set; }
    public IActionParamStringList lineScanModes { get; }
    public eLineScanMode lineScanMode { get; set; }
    
    public override void Serialize(BlurSerializer s)
    {
        // Writing this type always ends in an exception, so stored data keeps only the newer type
        // once it is saved again.
        ShouldNotUseLegacyType();
    }

    public override bool Equals(object? obj)
    {
        if(base.Equals(obj) == false) { return false; }
        if (obj is not ActionParamPolyLines o) { return false; }
        if (_ptToPt.Equals(o._ptToPt) == false) { return false; }
        if (_lineToLine.Equals(o._lineToLine) == false) { return false; }
        if (_lineScanMode != o._lineScanMode) { return false; }
        if (_lineWidth.Equals(o._lineWidth) == false) { return false; }
        if (_getsScanned.Equals(o._getsScanned) == false) { return false; }
        // SequenceEqual compares the lines pairwise in order using each line's Equals.
        if (_lines.SequenceEqual(o._lines) == false) { return false; }
        return true;
    }
    
    public override int GetHashCode()
    {
        // Only the base hash is used, so objects that differ only in the legacy fields get the
        // same hash.
        return base.GetHashCode();
    }
    
    public void Scale(UnitsProfile toUnits)
    {
        throw new NotImplementedException();
    }

    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        throw new NotImplementedException();
    }

    public override void SetEqualTo(IActionParameter input)
    {  
        ShouldNotUseLegacyType();
    }
    
    /// <summary>
    /// Logs before throwing so the misuse is recorded even if a caller catches the exception.
    /// </summary>
    private void ShouldNotUseLegacyType()
    {
        logger.Error("Object no longer used..");
        throw new InvalidOperationException("Object no longer used..");
    }
}
